/*
 * Six inspector-selectable effects. Five raise a click or autoclick stat in G.Stats by Count, and
 * one raises plinkoSpawnRate in the game state. GetCurrentValue formats the value as it is now,
 * and GetResultValue formats it with Count added, so the change can be previewed before buying.
 * The plinko effect changes the number of plants PlinkoPlayer launches each second.
 */
using System;
using MackySoft.SerializeReferenceExtensions;
using UnityEngine;

[Serializable]
[AddTypeMenu("Basic/DamageUp")]
public class DamageUp : IEffect
{
    public float Count;
    public void InvokeEffect()
    {
        G.Stats.ClickDamage  += Count;
    }

    public string GetCurrentValue()
    {
        // N1 shows one decimal place, so 2.25 shows as about 2.3.
        return $"{G.Stats.ClickDamage:N1}";
    }

    public string GetResultValue()
    {
        return $"{G.Stats.ClickDamage + Count:N1}";
    }
}

[Serializable]
[AddTypeMenu("Basic/WateringUp")]
public class WateringUp : IEffect
{
    public float Count;
    
    public void InvokeEffect()
    {
        G.Stats.ClickAccelerator += Count;
    }

    public string GetCurrentValue()
    {
        return $"{G.Stats.ClickAccelerator:N1}";
    }

    public string GetResultValue()
    {
        return $"{G.Stats.ClickAccelerator + Count:N1}";
    }
}

[Serializable]
[AddTypeMenu("Basic/CritDamageUp")]
public class CritDamageUp : IEffect
{
    public float Count;
    public void InvokeEffect()
    {
        G.Stats.ClickCritDamage += Count;
    }

    public string GetCurrentValue()
    {
        // Crit damage is shown as a multiplier, such as x1.5.
        return $"x{G.Stats.ClickCritDamage:N1}";
    }

    public string GetResultValue()
    {
        return $"x{G.Stats.ClickCritDamage + Count:N1}";
    }
}

[Serializable]
[AddTypeMenu("Basic/CritChanceUp")]
public class CritChanceUp : IEffect
{
    public float Count;
    
    public void InvokeEffect()
    {
        G.Stats.ClickCritChance += Count;
    }

    public string GetCurrentValue()
    {
        // P1 keeps one decimal of the percentage, so 0.125 shows as 12.5 %.
        return $"{G.Stats.ClickCritChance:P1}";
    }

    public string GetResultValue()
    {
        return $"{G.Stats.ClickCritChance + Count:P1}";
    }
}

[Serializable]
[AddTypeMenu("Autoclick/ClickPerSecond")]
public class AutoClickPerSecond : IEffect
{
    public float Count;
    public void InvokeEffect()
    {
        G.Stats.AutoClicksPerSecond += Count;
    }

    public string GetCurrentValue()
    {
        // Concatenation turns the LocString into a string, as the explicit ToString calls do
        // elsewhere.
        return $"{G.Stats.AutoClicksPerSecond:N1}" + new LocString(" cps", " кпс");
    }

    public string GetResultValue()
    {
        return $"{G.Stats.AutoClicksPerSecond + Count:N1}"+ new LocString(" cps", " кпс");
    }
}

[Serializable]
[AddTypeMenu("PlinkoWork")]
public class PlusPlinkoWorkRun : IEffect
{
    public int Count;
    
    public void InvokeEffect()
    {
        // The value lives in resState rather than G.Stats. PlinkoPlayer reads it at the start of
        // each one-second run, so a rise from 3 to 4 means the next second launches four plants
        // 0.25 s apart.
        G.GameState.resState.plinkoSpawnRate += Count;
    }

    public string GetCurrentValue()
    {
        return $"{G.GameState.resState.plinkoSpawnRate}";
    }

    public string GetResultValue()
    {
        return $"{G.GameState.resState.plinkoSpawnRate + Count}";
    }
}
