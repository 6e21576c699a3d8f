/*
 * Writes a LocString's text for the active language into the attached TMP text. It then forces an
 * immediate layout rebuild so the layout updates at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITextSetter : MonoBehaviour
{
    public LocString text;
    TMP_Text _tmp;
    public void Start()
    {
        Init(text);
    }

    public void Init(LocString s)
    {
        text = s;
        _tmp = GetComponent<TMP_Text>();
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_tmp == null)
        {
            _tmp = GetComponent<TMP_Text>();
        }
        _tmp.SetText(text.ToString());
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
