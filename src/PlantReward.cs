/*
 * Two plant rewards: one adds a red flower and plays a sound, and the other queues balls into the
 * plinko inventory.
 */
using Febucci.CMS;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class AddRedFlower : PlantReward
{
    public void PlayReward()
    {
        R.Audio.Upper01.PlayAsSound();

        G.GameState.AddResource(ResourceType.RedFlower, 1);


    }
}
[Serializable]
public class AddPlinkoReward : PlantReward
{
    public CMSEntityPfb plinkoBallPrefab;
    public int result;
    public void PlayReward()
    {
        // Adds result × putInPlinkoMult balls, for example 2 × 3 = 6.
        for (int i = 0; i < result * G.GameState.artefactsData.putInPlinkoMult; i++)
        {
            G.Main.Plinko.Inventory.AddPlant(plinkoBallPrefab.AsEntity().Get<TagPlinkoBall>().prefab);
        }
    }
}
