/*
 * Four inspector-selectable effects that each change one garden stat in G.Stats by Count when
 * invoked. GetCurrentValue formats the stat as it is now, and GetResultValue formats it as it
 * would be after Count is applied, so both can be shown before buying. Tick-based stats are
 * divided by G.Ticker.ticksInSecond and shown in seconds, followed by a localized seconds suffix.
 * Chance stats use P0, so 0.25 shows as 25 %.
 */
using System;
using MackySoft.SerializeReferenceExtensions;
using UnityEngine;

[Serializable]
[AddTypeMenu("Garden/MinusTimeBetweenPlant")]
public class MinusTimeBetweenGardenPlant : IEffect
{
    public int Count;
    
    public void InvokeEffect()
    {
        // Count is subtracted, so a positive Count shortens the wait between spawns.
        G.Stats.TimeBetweenSpawnInTicks -= Count;
    }
    
    public string GetCurrentValue()
    {
        return $"{G.Stats.TimeBetweenSpawnInTicks / G.Ticker.ticksInSecond:N1}" +  new LocString("s", "с").ToString();
    }

    public string GetResultValue()
    {
        // This previews the wait after subtraction. If ticksInSecond were 20, a wait of 100 ticks
        // with Count 20 would show as 4.0s.
        return $"{(G.Stats.TimeBetweenSpawnInTicks - Count) / G.Ticker.ticksInSecond:N1}" +  new LocString("s", "с").ToString();
    }
}

[Serializable]
[AddTypeMenu("Garden/PlusDoublePlantChance")]
public class PlusChanceToDoublePlant : IEffect
{
    public float Count;
    
    public void InvokeEffect()
    {
        G.Stats.ChanceToDoubleSpawn += Count;
    }
    
    public string GetCurrentValue()
    {
        return $"{G.Stats.ChanceToDoubleSpawn:P0}";
    }

    public string GetResultValue()
    {
        return $"{G.Stats.ChanceToDoubleSpawn + Count:P0}";
    }
}
[Serializable]
[AddTypeMenu("Garden/MinusPlantTime")]
public class MinusPlantTime : IEffect
{
    public int Count;
    
    public void InvokeEffect()
    {
        // The stat stores how much grow time is removed, so Count is added to it.
        G.Stats.MinusGrowTimeInTicks += Count;
    }
    
    public string GetCurrentValue()
    {
        // The float cast keeps the fraction, so 30 ticks at 20 ticks per second show as 1.5.
        return $"{(float)G.Stats.MinusGrowTimeInTicks / G.Ticker.ticksInSecond:N1}"+  new LocString("s", "с").ToString();
    }

    public string GetResultValue()
    {
        return $"{(float)(G.Stats.MinusGrowTimeInTicks + Count)/ G.Ticker.ticksInSecond:N1}"+  new LocString("s", "с").ToString();
    }
}
[Serializable]
[AddTypeMenu("Garden/PlusChanceToInstaGrow")]
public class PlusChanceToInstaGrow : IEffect
{
    public float Count;
    
    public void InvokeEffect()
    {
        G.Stats.ChanceToInstaGrow += Count;
    }
    
    public string GetCurrentValue()
    {
        return $"{G.Stats.ChanceToInstaGrow:P0}";
    }

    public string GetResultValue()
    {
        return $"{G.Stats.ChanceToInstaGrow + Count:P0}";
    }
}
