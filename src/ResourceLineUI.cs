/*
 * Shows one resource, floored to a whole number, every frame. For red flowers it also shows the
 * per-run maximum.
 */
using System;
using TMPro;
using UnityEngine;

public class ResourceLineUI : MonoBehaviour
{
    public ResourceType myType;
    [SerializeField] private TMP_Text text;

    void Start()
    {
        // A text set in the inspector wins; otherwise the first TMP_Text among the children is
        // used.
        if (text == null)
            text = gameObject.GetComponentInChildren<TMP_Text>();
        
    }

    void Update()
    {
        if (myType == ResourceType.RedFlower)
                text.text = $"{MathF.Floor(G.GameState.GetResource(myType))} / {G.GameState.metaData.maxRedFlowersPerRun}";
        else
            text.text = $"{MathF.Floor(G.GameState.GetResource(myType))}";
    }
}
