/*
 * Finds the scene's global 2D light and tweens its intensity or colour. Each setter can be awaited
 * until its tween finishes.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightController : MonoBehaviour
{
    public Light2D globalLight;

    public void Init()
    {
        SetupLight();
    }

    public void SetupLight()
    {
        // Takes the first Light2D of Global type. Init must run before the setters, because they
        // all read globalLight.
        globalLight = FindObjectsByType<Light2D>(FindObjectsSortMode.None).FirstOrDefault(l => l.lightType == Light2D.LightType.Global);
    }

    public async UniTask SetLight(float intensity)
    {
        await DOTween.To(() => globalLight.intensity, x => globalLight.intensity = x, intensity, .25f).AsyncWaitForCompletion();
    }

    public async UniTask RestoreLight()
    {
        // Tweens intensity back to 1 over the same 0.25 seconds that SetLight uses.
        await DOTween.To(() => globalLight.intensity, x => globalLight.intensity = x, 1, .25f).AsyncWaitForCompletion();
    }

    public async UniTask SetColor(Color color)
    {
        await DOTween.To(() => globalLight.color, x => globalLight.color = x, color, .75f).AsyncWaitForCompletion();
    }
}
