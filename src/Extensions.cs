using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Extensions
{

    /// <summary>
    /// Grows from zero back to the object's current scale, so set the final scale before calling.
    /// </summary>
    public static void ShowUp(GameObject obj)
    {
        var scaleTarget = obj.transform.localScale;
        obj.transform.localScale = Vector3.zero;
        obj.transform.DOScale(scaleTarget, 0.75f).SetEase(Ease.OutElastic, 1.1f,.5f);
    }
}
