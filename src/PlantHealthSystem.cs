/*
 * Holds a plant's hit points and applies click damage with king and crit multipliers. When the hit
 * points reach zero, it plays the death animation, grants the plant's reward and destroys the
 * plant. Dispose cancels the death animation through the shared token.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

public class PlantHealthSystem
{
    private readonly CancellationTokenSource _cts = new();
    private Carrot _plant;
    public float CurrentHP { get; private set; }
    public float MaxHP { get; private set; }

    public void Initialize(Carrot source, GrowEntity config)
    {
        _plant = source;
        MaxHP = config.hpCount;
        CurrentHP = MaxHP;
    }

    public void ApplyDamage(float baseDamage, bool isCrit)
    {
        // The multipliers stack: a base of 2 on the king's cell with a 2× crit deals 2 × 3 × 2 =
        // 12.
        if (G.GameState.artefactsData.kingIsWatching && G.GameState.artefactsData.IsInKingPos(_plant.gridPos))
        {
            baseDamage *= 3;
        }

        if(isCrit)
        {
            _plant.gameObject.CreateCritHitEffect();
            baseDamage *= G.Stats.ClickCritDamage;
        }

        R.Audio.PlantPunch.PlayAsSoundRandomPitch(0.1f);

        CurrentHP -= baseDamage;

        _plant.Visual.MakeHitEffect(CurrentHP / MaxHP);

        // Die sets Dying at once, and only Ready plants are damaged, so Die runs once.
        if (CurrentHP <= 0)
            Die().Forget();
    }

    private async UniTask Die()
    {
        _plant.State = PlantState.Dying;

        // If the token is cancelled during the animation, the await throws, so no reward is given
        // and the object is not destroyed here.
        await _plant.Visual.StartDieAnimation(_cts.Token);

        switch (_plant.entity.resType)
        {
            case ResourceType.Carrot:
                G.GAO.PushFunnelEvent("FirstCarrot");
                break;
            case ResourceType.Cabbage:
                G.GAO.PushFunnelEvent("FirstCabbage");
                break;
            case ResourceType.Pumpkin:
                G.GAO.PushFunnelEvent("FirstPumpkin");
                break;
            default:
                break;
        }

        _plant.entity.rewardAction.PlayReward();
        Object.Destroy(_plant.gameObject);
    }

    public void Dispose()
    {
        _cts.Cancel();
    }
}
