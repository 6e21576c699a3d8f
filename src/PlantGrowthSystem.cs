/*
 * Moves a plant through its sprite stages and marks the plant Ready at the last stage. Progress
 * grows by one point per base tick and by extra points from watering clicks. Initialize subscribes
 * to the base ticker, and TryInstaGrow may finish growth early. Dispose cancels a pending instant
 * grow and unsubscribes; Carrot calls these three in that order.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

public class PlantGrowthSystem
{
    private readonly CancellationTokenSource _cts = new();

    private Carrot _plant;
    public GrowthState State { get; private set; }
    public float Progress { get; private set; }
    public float TimeToGrow { get; private set; }
    public int Stage { get; private set; }
    public int MaxStage { get; private set; }

    public void Initialize(Carrot source, GrowEntity config, bool instantGrow)
    {
        _plant = source;
        // Each stage needs this many progress points. Random.Range on ints excludes its upper
        // bound, so with 20 ticks and bounds −3 and 4 the time is 17 to 23 before the stat
        // reduction.
        TimeToGrow = config.ticksToGrow + Random.Range(config.randomTickGrowMinus, config.randomTickGrowPlus) - G.Stats.MinusGrowTimeInTicks;
        // Stage 0 is the starting sprite, so three sprites give two stages to grow through.
        MaxStage = config.spritesStage.Count - 1;
        _plant.State = PlantState.Growing;
        State = GrowthState.Growing;

        G.Ticker.BaseTicker += OneTickGrow;
    }

    private void OneTickGrow()
    {
        // A Ready plant unsubscribes on its next tick, including after an instant grow.
        if (State == GrowthState.Ready)
        {
            G.Ticker.BaseTicker -= OneTickGrow;
            return;
        }

        Grow(1);
    }

    public async UniTask TryInstaGrow()
    {
        if (!SomeEx.RollFloatToCheck(G.Stats.ChanceToInstaGrow)) return;

        await G.Ticker.WaitTicks(5, _cts.Token);

        _plant.gameObject.CreateInstaGrowEffect();
        InstaGrow();
    }
    public void ApplyGrow(float amount)
    {
        R.Audio.watering.PlayAsSoundRandomPitch(0.15f);

        _plant.Visual.StartHitShaderEffect();

        if (G.GameState.artefactsData.kingIsWatching && G.GameState.artefactsData.IsInKingPos(_plant.gridPos))
        {
            // Watering counts triple on the king's cell.
            Grow(amount * 3);
            return;
        }

        Grow(amount);
    }
    private void Grow(float amount)
    {
        if (State == GrowthState.Ready) return;
        Progress += amount;
        if (Progress >= TimeToGrow)
        {
            Stage++;
            _plant.Visual.ChangeVisual(_plant.entity.spritesStage[Stage]);
            if (Stage >= MaxStage)
            {
                State = GrowthState.Ready;
                _plant.State = PlantState.Ready;
                _plant.Visual.SetHitColor();
            }
            else
            {
                // Progress beyond TimeToGrow is dropped when a stage advances, and only one stage
                // is gained per call.
                Progress = 0;
            }
        }
    }
    private void InstaGrow()
    {
        State = GrowthState.Ready;
        _plant.State = PlantState.Ready;
        Stage = MaxStage;
        _plant.Visual.ChangeVisual(_plant.entity.spritesStage[Stage]);

        _plant.Visual.SetHitColor();
    }

    public void Dispose()
    {
        _cts.Cancel();

        G.Ticker.BaseTicker -= OneTickGrow;
    }
}
