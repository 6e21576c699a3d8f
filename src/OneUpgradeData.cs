/*
 * One upgrade step pairs a Cost with an IEffect that is serialized by reference and picked in the
 * inspector. Cost checks whether juice and meat cover the price and then deducts them. Callers
 * must check PayableCost first, because PayCost does not check. When the config's instaBuy is set,
 * every cost passes and nothing is paid.
 */
using System;
using MackySoft.SerializeReferenceExtensions;
using UnityEngine;

[Serializable]
public class OneUpgradeData
{
    public Cost cost;
    
    [SerializeReference, SubclassSelector]
    public IEffect effect;
}

[Serializable]
public class Cost
{
    public int juiceCost;
    public int meatCost;

    public bool IsJuiceCost()
    {
        // This is true whenever any juice is charged, even if meat is also charged.
        return juiceCost != 0;
    }
    public bool PayableCost()
    {
        if (CMS.GetConfig<ConfigGameStates>().instaBuy)
            return true;
        
        if (G.GameState.GetResource(ResourceType.Juice) < this.juiceCost)
            return false;
        if (G.GameState.GetResource(ResourceType.Meat) < this.meatCost)
            return false;
        return true;
    }

    public void PayCost()
    {
        if (CMS.GetConfig<ConfigGameStates>().instaBuy)
            return;
        
        // Juice is taken from resState and meat from metaData, which are two separate stores.
        G.GameState.resState.Juice -= this.juiceCost;
        
        G.GameState.metaData.Meat      -= this.meatCost;
    }
}
