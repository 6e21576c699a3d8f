/*
 * Tracks the juice fed into the bunny and raises its hunger stage each time the stored juice
 * reaches the stage cost. It also unlocks a prestige that turns stages into meat. AddJuice pays
 * the per-click cost from the shared resources and passes it to UpdateJuiceHere, which checks the
 * threshold and refreshes the slider and label. The stage and the stored juice live in
 * G.GameState.resState, so Start can rebuild the bar and the prestige button from them.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BunnyBar : MonoBehaviour
{
    [Header("UI")]
    public Slider progressBar;

    [Header("Prestige")]
    public GameObject buttonStartPrestige;
    public TMP_Text textFeedNeed;
    public TMP_Text meatCounter;
    public TMP_Text feedCount;


    private int _startJuiceCost = 160;
    private float _incremental = 2.5f;
    private bool _inPrestige;

    private void Start()
    {
        UpdateSlider();
        if (G.GameState.resState.hungryStage >= 2)
        {
            UnlockPrestigeButton();
        }
    }

    void Update()
    {
        feedCount.text = "Трата сока за клик: " + GetFeedCount();
    }

    /// <summary>
    /// At most one stage is gained per call, and any excess over the cost stays in the bar toward
    /// the next stage.
    /// </summary>
    private void UpdateJuiceHere(int count)
    {
        G.GameState.resState.juiceInBunny += count;

        if (G.GameState.resState.juiceInBunny >= GetCurrentJuiceCost())
        {
            G.GameState.resState.juiceInBunny -= GetCurrentJuiceCost();
            G.GameState.resState.hungryStage++;
            if (G.GameState.resState.hungryStage >= 2)
            {
                UnlockPrestigeButton();
            }
        }

        UpdateSlider();
    }
    /// <summary>
    /// The cost is 160 × 2.5^stage, rounded down to a multiple of 4: stage 1 gives 400, and stage 4
    /// gives 6250, which becomes 6248.
    /// </summary>
    private int GetCurrentJuiceCost()
    {
        var result = _startJuiceCost * Mathf.Pow(_incremental, G.GameState.resState.hungryStage);

        return (int)result - ((int)result % 4);
    }
    /// <summary>
    /// This is a quarter of the stage cost. Because the cost is a multiple of 4 the division is
    /// exact, so four clicks fill a stage from empty, for example 40 juice per click at stage 0.
    /// </summary>
    private int GetFeedCount()
    {
        return GetCurrentJuiceCost() / 4;
    }

    private void UnlockPrestigeButton()
    {
        buttonStartPrestige.SetActive(true);
        meatCounter.transform.parent.parent.gameObject.SetActive(true);
        meatCounter.text = GetMeatCountPerPrestige(G.GameState.resState.hungryStage).ToString();

    }

    /// <summary>
    /// Meat is 2.2^(stage−2), truncated: stage 2 gives 1, stage 3 gives 2, and stage 4 gives 4.
    /// </summary>
    private int GetMeatCountPerPrestige(int pres)
    {
        var result = Mathf.Pow(2.2f, pres-2);
        return (int)(result);
    }

    public void AddJuice()
    {
        Cost cost = new()
        {
            juiceCost = GetFeedCount()
        };

        if (cost.PayableCost())
        {
            cost.PayCost();
            UpdateJuiceHere(cost.juiceCost);
        }
    }

    private void UpdateSlider()
    {
        string addString = "";

        if (G.GameState.resState.hungryStage < 2)
        {
            addString = " (До престижа: " + (2 - G.GameState.resState.hungryStage) + ")";
        }
        textFeedNeed.text = G.GameState.resState.juiceInBunny + " / " + GetCurrentJuiceCost() + addString;
        progressBar.value = (float)G.GameState.resState.juiceInBunny / GetCurrentJuiceCost();
    }

    /// <summary>
    /// Meat is granted first. A 200 ms pause and a 0.5 s camera zoom-in to size 0.1 follow, and
    /// then the MetaPanel scene load starts without being awaited.
    /// </summary>
    public async void DoGoPrestige()
    {
        // One prestige per scene: clicks during the delay and zoom pay no more meat.
        if (_inPrestige) return;
        _inPrestige = true;
        G.GAO.PushFunnelEvent("FirstGoToMeta");

        G.GameState.AddResource(ResourceType.Meat, GetMeatCountPerPrestige(G.GameState.resState.hungryStage));

        await UniTask.Delay(200);
        R.Audio.Eating.PlayAsSound();

        await DOTween.To(() => G.Main.Camera.Camera.orthographicSize, x => G.Main.Camera.Camera.orthographicSize = (float)x, 0.1, 0.5f).AsyncWaitForCompletion().AsUniTask();

        G.SceneLoader.Load("MetaPanel", 2).Forget();
    }
}
