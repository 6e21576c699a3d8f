using UnityEngine;

/// <summary>
/// Holds the language code ("en" or "ru") that LocString reads as a field name.
/// </summary>
public class LocSystem : MonoBehaviour, IService
{
    public string language = "en";

    public void Init()
    {
        language = CMS.GetConfig<ConfigMain>().rewriteLocWithRus ? "ru" : "en";
    }

    public void SetLanguage(string lang)
    {
        language = lang;
        UpdateTexts();
    }

    public void UpdateTexts()
    {
        foreach (var setter in FindObjectsByType<UITextSetter>(FindObjectsSortMode.None))
            setter.UpdateUI();
    }
}
