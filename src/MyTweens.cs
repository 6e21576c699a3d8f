/*
 * DOTween helpers that return tweens as awaitable UniTasks.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public static class MyTweens
{
    /// <summary>
    /// Scales to the target with OutBack easing, whose overshoot can push scale below zero. Any
    /// negative axis during an update resets the whole scale to zero.
    /// </summary>
    public static async UniTask DOSScaleSaveBounce(this Transform source, Vector3 resultPos, float time)
    {
       await source.DOScale(resultPos, time).SetEase(Ease.OutBack).OnUpdate(() =>
        {
            var scale = source.localScale;
            
            if (scale.x < 0f || scale.y < 0f || scale.z < 0f)
                source.localScale = Vector3.zero;
            
        }).AsyncWaitForCompletion().AsUniTask();
    }

    public static async UniTask DoChangeMaterialFloat(this Material material, string name, float value, float time)
    {
        await DOTween.To(() => material.GetFloat(name), (x) => material.SetFloat(name, x), value, time).AsyncWaitForCompletion().AsUniTask();
    }

    /// <summary>
    /// Same material float tween as DoChangeMaterialFloat, but returned for the caller to control
    /// instead of awaited.
    /// </summary>
    public static Tween DoChangeMaterialFloatTween(this Material material, string name, float value, float time)
    {
        return DOTween.To(() => material.GetFloat(name), (x) => material.SetFloat(name, x), value, time);
    }
}
