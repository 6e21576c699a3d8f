/*
 * Button driven by pointer events. It plays a sound and animates the scale of its first child on
 * hover, exit and click, then forwards clicks to OnClick.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GenericButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField] public UnityEvent OnClick;
    public void OnPointerEnter(PointerEventData eventData)
    {
        R.Audio.MouseInButton.PlayAsSoundRandomPitch(.17f);
        
        // Hover dips the child to 0.7 and then settles it at 0.8, so 0.8 is the hovered resting
        // size. Exit returns it to 1.
        DOTween
            .Sequence()
            .Append(GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.one * 0.7f, 0.1f).SetEase(Ease.OutBack))
            .Append(GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.one * 0.8f, 0.2f).SetEase(Ease.OutBack));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.one, 0.3f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        R.Audio.part.PlayAsSoundRandomPitch(.15f);
        DOTween
            .Sequence()
            .Append(GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.one * 0.55f, 0.1f))
            .Append(GetComponent<RectTransform>().GetChild(0).DOScale(Vector3.one * 0.8f, 0.1f));
        // The event fires at once, without waiting for the press animation.
        OnClick.Invoke();
    }

    public void OnDestroy()
    {
        // Kills the tweens targeting the child transform so none of them outlive this object.
        DOTween.Kill(GetComponent<RectTransform>().GetChild(0));
    }
}
