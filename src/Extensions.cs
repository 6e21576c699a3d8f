/*
 * Static DOTween helpers for UI feedback. One makes an object pop in from zero scale. The other
 * spawns a short-lived floating copy of a text label.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Extensions
{

    public static void ShowUp(GameObject obj)
    {
        var scaleTarget = obj.transform.localScale;
        obj.transform.localScale = Vector3.zero;
        // The elastic ease, with amplitude 1.1 and period 0.5, overshoots past the saved scale
        // before it settles on it after 0.75 seconds.
        obj.transform.DOScale(scaleTarget, 0.75f).SetEase(Ease.OutElastic, 1.1f,.5f);
    }

    /// <summary>
    /// A copy of the text, beside it, rises and is then destroyed.
    /// </summary>
    public static async UniTask ShowTextPopup(this TMP_Text text, string value, Color color)
    {
        var popup = Object.Instantiate(text.gameObject, text.transform.position + Vector3.right * 0.5f, Quaternion.identity);
        // Passing true keeps the offset world position while moving the copy into the original
        // label's parent.
        popup.transform.SetParent(text.transform.parent, true);
        var label = popup.GetComponent<TMP_Text>();
        label.text = value;
        label.color = color;
        var t = popup.transform;
        await DOTween.To(() => t.position, x => t.position = x, t.position + Vector3.up, 0.8f).AsyncWaitForCompletion().AsUniTask();
        Object.Destroy(popup);
    }
}
