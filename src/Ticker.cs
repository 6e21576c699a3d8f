/*
 * Runs four cancellable background loops from one token source: a 0.1-second base tick, a
 * one-second tick, an autoclick tick whose interval follows AutoClicksPerSecond, and a ten-second
 * save. Subscribers attach to the events. WaitTicks turns tick counts into delays at the same
 * 0.1-second rate. Destroying the object cancels every loop.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class Ticker : MonoBehaviour, IService
{
    public event System.Action BaseTicker;
    public event System.Action AutoclickTicker;
    public event System.Action OneSecTicker;

    private CancellationTokenSource _tickerCts;
    /// <summary>
    /// The loops and WaitTicks hard-code 0.1 seconds, matching 10 ticks per second, so changing
    /// this value alone leaves the rate unchanged.
    /// </summary>
    public readonly int ticksInSecond = 10;

    // Initialize tickers with cancellation support
    public void Init()
    {
        _tickerCts = new CancellationTokenSource();
        StartTicker(_tickerCts.Token);
        StartOneSecTicker(_tickerCts.Token);
        StartAutoclickTicker(_tickerCts.Token);
        StartTenSecSaveTicker(_tickerCts.Token);
    }

    public void CleanTickers()
    {
        // Only the base and autoclick subscribers are cleared; OneSecTicker handlers stay
        // attached.
        BaseTicker = null;
        AutoclickTicker = null;
    }

    public async UniTask WaitTicks(int count, CancellationToken token)
    {
        // One tick is 0.1 seconds, so a count of 25 waits 2.5 seconds.
        await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f * count), cancellationToken: token);
    }
    
    public async UniTask WaitTicks(int count)
    {
        await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f * count));
    }

    private async void StartTicker(CancellationToken token)
    {
        // The loop runs as fire-and-forget async void. Cancellation leaves through the catch
        // instead of propagating.
        while (!token.IsCancellationRequested)
        {
            try
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(0.1f), cancellationToken: token);
                BaseTicker?.Invoke();
            }
            catch (System.OperationCanceledException)
            {
                break;
            }
        }
    }

    private async void StartOneSecTicker(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(1), cancellationToken: token);
                OneSecTicker?.Invoke();
            }
            catch (System.OperationCanceledException)
            {
                break;
            }
        }
    }

    private async void StartAutoclickTicker(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                // With a zero rate, the loop yields one frame per pass instead of building an
                // interval from 1/0.
                if (G.Stats.AutoClicksPerSecond == 0)
                {
                    await UniTask.Yield(token);
                    continue;
                }
                // The interval is recomputed on each pass; 4 clicks per second gives 0.25 seconds.
                // A rate change applies after the current wait.
                await UniTask.Delay(System.TimeSpan.FromSeconds(1/G.Stats.AutoClicksPerSecond), cancellationToken: token);
                AutoclickTicker?.Invoke();
            }
            catch (System.OperationCanceledException)
            {
                break;
            }
        }
    }
    
    private async void StartTenSecSaveTicker(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                await UniTask.Delay(System.TimeSpan.FromSeconds(10), cancellationToken: token);
                G.GameDataService.Save(false);
            }
            catch (System.OperationCanceledException)
            {
                break;
            }
        }
    }

    private void OnDestroy()
    {
        _tickerCts?.Cancel();
        _tickerCts?.Dispose();
    }
}
