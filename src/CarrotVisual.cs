/*
 * Plays a plant's visual feedback: the spawn scale-in, sprite swaps with a punch, hit flashes, the
 * fading health bar and the death shrink. The growth and health systems call into it. The hit
 * color switches from the watering color to the normal one once the plant is ready. Tweens are
 * kept in fields so that a new effect can stop the previous one before it resets the scale.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarrotVisual : MonoBehaviour
{
    public Slider bar;
    public Color WaterHitColor;
    public Color normalHitColor;

    public SpriteRenderer Visual;
    private Tween _transformTween;
    private Tween _materialTween;

    private Sequence fadeSequence;

    public void Init(Sprite sprite)
    {
        Visual.sprite = sprite;
        // The material is copied so that the shader parameters set here affect only this plant.
        Visual.material = new Material(Visual.material);
        Visual.material.SetColor("_HitEffectColor", WaterHitColor);

        Visual.transform.localScale = Vector3.zero;
        MyTweens.DOSScaleSaveBounce(Visual.transform, Vector3.one, 0.5f).Forget();
    }

    public void SetHitColor()
    {
        Visual.material.SetColor("_HitEffectColor", normalHitColor);
    }

    public void ChangeVisual(Sprite s)
    {
        Visual.sprite = s;

        // Kill(false) stops the old punch without completing it. The scale is then reset before
        // the new punch, so punches do not stack.
        _transformTween.Kill(false);
        Visual.transform.localScale = Vector3.one;
        _transformTween = Visual.transform.DOPunchScale(Vector3.one * 0.2f, 0.4f, 10, 1).SetEase(Ease.InOutBack);
    }

    public void StartHitShaderEffect()
    {
        // Kill(true) jumps the previous flash and punch to their end before they are restarted.
        _materialTween?.Kill(true);
        Visual.material.SetFloat("_HitEffectBlend", 1);
        _materialTween = MyTweens.DoChangeMaterialFloatTween(Visual.material, "_HitEffectBlend", 0, 0.5f);

        _transformTween?.Kill(true);
        Visual.transform.localScale = Vector3.one;
        _transformTween = Visual.transform.DOPunchScale(Vector3.one * -0.2f, 0.3f, 10, 1).SetEase(Ease.InOutBack);
    }

    /// <summary>
    /// Shows the bar at full opacity, then fades it over 0.5 s after 1.5 s. Each new hit restarts
    /// this timer.
    /// </summary>
    public void StartFade()
    {
        bar.GetComponent<CanvasGroup>().alpha = 1;

        if (fadeSequence != null && fadeSequence.IsActive())
            fadeSequence.Kill();

        fadeSequence = DOTween.Sequence();

        fadeSequence
            .AppendInterval(1.5f)
            .Append(bar.GetComponent<CanvasGroup>().DOFade(0, 0.5f))
            .OnComplete(() =>
            {
                fadeSequence = null;
            });
    }

    public void MakeHitEffect(float fraction)
    {
        StartFade();
        StartHitShaderEffect();
        bar.value = fraction;
    }

    /// <summary>
    /// The animation lasts 500 ms in all, with the pickup sound at 100 ms. If the token is
    /// cancelled, the delay throws, so the caller's code after the await does not run.
    /// </summary>
    public async UniTask StartDieAnimation(System.Threading.CancellationToken token)
    {
        Visual.material.SetFloat("_HitEffectBlend", 1);
        Visual.transform.DOKill(false);
        bar.GetComponent<CanvasGroup>().alpha = 0;

        MyTweens.DOSScaleSaveBounce(Visual.transform, Vector3.zero, 0.4f);

        await UniTask.Delay(100, cancellationToken: token);
        R.Audio.PlantGetted.PlayAsSoundRandomPitch(0.1f);
        await UniTask.Delay(400, cancellationToken: token);

    }
    void OnDestroy()
    {
        fadeSequence?.Kill();
        Visual.transform.DOKill();
    }
}
