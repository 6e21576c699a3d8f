/*
 * Keeps the mutable data split by lifetime: resState and plantRandomizer are replaced each run,
 * while timeState, metaData and artefactsData are replaced only for a new save. AddResource and
 * GetResource route each ResourceType to its owner: juice and red flowers belong to the run, meat
 * to the meta data. Play time is kept as saved whole seconds plus a real-time mark. The plant
 * randomizer picks a weighted plant entity from CMS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The run's and the save's data; GameDataService saves each data object as it is.
/// </summary>
public class GameState : MonoBehaviour, IService
{
    public RealGameState RealGameState;

    public GameStateResources resState;
    public GameStateTime timeState;
    public GameStatePlantRandomizer plantRandomizer;
    public GameStateMetaData metaData;
    public GameStateArtefactsData artefactsData;

    public void Init()
    {
        ResetAllDataForNewSaveFile();
    }

    public void ResetAllDataForNewSaveFile()
    {
        timeState = new GameStateTime();
        metaData = new GameStateMetaData();
        artefactsData = new GameStateArtefactsData();
        ResetForRun();
    }

    /// <summary>
    /// Meta, artefacts and time stay.
    /// </summary>
    public void ResetForRun()
    {
        resState = new GameStateResources();
        plantRandomizer = new GameStatePlantRandomizer();
    }

    public void AddResource(ResourceType type, int count)
    {
        // Plant resource types are ignored here.
        switch (type)
        {
            case ResourceType.Juice:
                resState.Juice += count;
                break;
            case ResourceType.Meat:
                metaData.Meat += count;
                break;
            case ResourceType.RedFlower:
                // Capped per run: with 4 flowers and the default cap of 5, adding 3 leaves 5.
                resState.RedFlower = Mathf.Min(resState.RedFlower + count, metaData.maxRedFlowersPerRun);
                break;
        }
    }

    public float GetResource(ResourceType type)
    {
        return type switch
        {
            ResourceType.Juice => resState.Juice,
            ResourceType.Meat => metaData.Meat,
            ResourceType.RedFlower => resState.RedFlower,
            _ => 0,
        };
    }
}

[Serializable]
public class GameStateResources
{
    public int Juice;
    public int RedFlower;
    /// <summary>
    /// Cells bought beyond the start garden.
    /// </summary>
    public List<Vector2Int> gardenBuyedCells = new List<Vector2Int>();
    public int plinkoSpawnRate = 1;
    public int hungryStage;
    public int juiceInBunny;
    public List<UpgradeSlotSaveData> upgradeSlots = new List<UpgradeSlotSaveData>();
}

[Serializable]
public class GameStateTime
{
    public bool firstStart;
    public int secondsInGame;
    private float _mark = Time.realtimeSinceStartup;

    /// <summary>
    /// Moves the whole seconds played since the mark into secondsInGame; the fraction stays counted.
    /// </summary>
    public void SaveData()
    {
        // With the mark at 10.0 and the clock at 13.7, 3 seconds are added and the mark moves to
        // 13.0, so 0.7 s carries over.
        int played = (int)(Time.realtimeSinceStartup - _mark);
        secondsInGame += played;
        _mark += played;
    }

    public void LoadData()
    {
        // Counting restarts from now; only secondsInGame keeps earlier play.
        _mark = Time.realtimeSinceStartup;
    }

    public float GetTimeInGame()
    {
        // Includes the unsaved fraction, so it can exceed secondsInGame between saves.
        return secondsInGame + Time.realtimeSinceStartup - _mark;
    }
}

[Serializable]
public class GameStatePlantRandomizer
{
    public List<WeightedEntityData> plants = new List<WeightedEntityData>
    {
        new WeightedEntityData { address = typeof(PlantCarrot).FullName, weight = 60 },
        new WeightedEntityData { address = typeof(PlantCabbage).FullName, weight = 25 },
        new WeightedEntityData { address = typeof(PlantPumpkin).FullName, weight = 10 },
        new WeightedEntityData { address = typeof(PlantRedFlower).FullName, weight = 5 },
    };

    public GrowEntity PickPlant()
    {
        float roll = Random.Range(0, plants.Sum(p => p.weight));
        // Weights are subtracted in order until the roll goes negative: 70 minus 60 leaves 10,
        // minus 25 gives -15, so cabbage. A roll equal to the total falls back to the last entry.
        var pick = plants.FirstOrDefault(p => (roll -= p.weight) < 0) ?? plants[plants.Count - 1];
        return CMS.Get<CMSEntity>(pick.address).Get<GrowEntity>();
    }
}

[Serializable]
public class GameStateMetaData
{
    /// <summary>
    /// The garden starts 3 cells wide and 1 tall.
    /// </summary>
    public Vector2Int startGardenSize = new Vector2Int(3, 1);
    public int Meat;
    public int maxRedFlowersPerRun = 5;
}

/// <summary>
/// Granted by the meta scene, which is not in this code, so all are off by default.
/// </summary>
[Serializable]
public class GameStateArtefactsData
{
    public bool kingIsWatching;
    public float chanceToCascadeZap;
    public int plusJuicePerClick;
    /// <summary>
    /// Defaults to 1 so it changes nothing until raised; the other artefacts default to off or
    /// zero.
    /// </summary>
    public float putInPlinkoMult = 1;
    public int plusCenterPlinko;
    public float chanceToCascadeSpawn;

    public bool IsInKingPos(Vector2Int cell)
    {
        // Exactly three cells count: x -1, 0 and 1 on row 0.
        return cell.y == 0 && cell.x >= -1 && cell.x <= 1;
    }
}
