/*
 * Animates the panel's first child in from zero scale when the panel is enabled. On close it
 * shrinks the child and then deactivates the panel. inAnim stays true while either animation runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class UIPanelScaler : MonoBehaviour
{
    public bool inAnim = false;
    async UniTask OnEnable()
    {
        inAnim = true;
        R.Audio.PanelIn.PlayAsSound();
        var panel = GetComponent<RectTransform>().GetChild(0);
        panel.localScale = Vector3.zero;
        await UniTask.Delay(50);
        await panel.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutElastic, 1.1f, .5f).AsyncWaitForCompletion();
        inAnim = false;
    }

    public void Close()
    {
        CloseAnim();
    }

    public async void CloseAnim()
    {
        inAnim = true;
        await GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack, .7f).AsyncWaitForCompletion();
        // After the shrink, a 75 ms pause runs before inAnim clears and the object deactivates.
        await UniTask.Delay(75);
        inAnim = false;
        // The panel may have been destroyed during the close.
        if (this == null) return;
        gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        // Kills the child's tweens so that none keep running after the panel is destroyed
        // mid-animation.
        DOTween.Kill(GetComponent<RectTransform>().GetChild(0));
    }
}
