/*
 * Drives a looping fish-eye distortion on this sprite's material every frame until the object is
 * destroyed. Start launches the loop, and OnDestroy cancels the token source that the loop checks
 * before each frame.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Threading;
using UnityEngine;

public class BunnyAnim : MonoBehaviour
{
    private CancellationTokenSource _cts = new();

    private void Start()
    {
        AnimateFishParameter(GetComponent<SpriteRenderer>().material).Forget();
    }

    /// <summary>
    /// With a duration of 8, timer/duration reaches 0.1 after 0.8 s, so PingPong sweeps the value
    /// from 0 to 0.1 and back every 1.6 s.
    /// </summary>
    private async UniTask AnimateFishParameter(Material targetMaterial)
    {
        float duration = 8;
        float timer = 0f;

        CancellationToken token = _cts.Token;

        while (!token.IsCancellationRequested && targetMaterial != null)
        {
            timer += Time.deltaTime;

            float val = Mathf.PingPong(timer / duration, 0.1f);

            targetMaterial.SetFloat("_FishEyeUvAmount", val);

            await UniTask.Yield(PlayerLoopTiming.Update);
        }

        // Once the loop ends, the distortion is reset to 0 if the material still exists.
        if (targetMaterial != null)
            targetMaterial.SetFloat("_FishEyeUvAmount", 0f);
    }

    private void OnDestroy()
    {
        CancelAndDispose();
    }

    private void CancelAndDispose()
    {
        // The field is null after a first call, so repeat calls return early.
        if (_cts == null) return;

        if (_cts.IsCancellationRequested == false)
        {
            _cts.Cancel();
        }

        _cts.Dispose();
        _cts = null;
    }
}
