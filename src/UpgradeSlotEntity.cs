using System;
using UnityEngine;

[Serializable]
public class UpgradeSlotEntity : EntityComponentDefinition
{
    public Sprite icon;
    public OneUpgradeData upgradeData;
    public int maxLevel;

    /// <summary>
    /// The base cost times levelIncremental to the power of the level, rounded down.
    /// </summary>
    public Cost GetRealCost(int level)
    {
        float mult = Mathf.Pow(G.Stats.levelIncremental, level);
        return new Cost
        {
            juiceCost = Mathf.FloorToInt(upgradeData.cost.juiceCost * mult),
            meatCost = Mathf.FloorToInt(upgradeData.cost.meatCost * mult),
        };
    }
}
