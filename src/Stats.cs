/*
 * Holds tunable gameplay and click modifiers as a service. SetDefaults restores every value for a
 * fresh save. DeltaReset, which ResetForRun uses, restores only the per-run values and leaves
 * levelIncremental and ResourceMultiplier as they are.
 */
using UnityEngine;

public class Stats : MonoBehaviour, IService
{
    public float levelIncremental;
    public float TimeBetweenSpawnInTicks;
    public float ChanceToDoubleSpawn; // 0-1
    public float ChanceToInstantReplant; // 0-1
    public int MinusGrowTimeInTicks; // 0-?
    public float ChanceToInstaGrow;
    public float ResourceMultiplier;
    public float CarrotMultiplier;
    public float CabbageMultiplier;
    public float PumpkinMultiplier;
    
    public float ClickDamage;
    public float ClickAccelerator; // * 0-?
    public float ClickCritChance;
    public float ClickCritDamage;
    public float AutoClicksPerSecond;

    public void Init()
    {
        SetDefaults();
    }

    public void SetDefaults()
    {
        levelIncremental = 1.15f;
        
        DeltaReset();
        
        // Starts at 0 and is reset only here, so it carries over across runs.
        ResourceMultiplier = 0f;

    }

    void DeltaReset()
    {
        TimeBetweenSpawnInTicks = 40;
        ChanceToDoubleSpawn = 0;
        ChanceToInstantReplant = 0;
        MinusGrowTimeInTicks = 0;
        
        ClickDamage = 1;
        ClickAccelerator = 1;
        ClickCritChance = 0;
        ClickCritDamage = 1.5f;
        CarrotMultiplier = 1;
        CabbageMultiplier = 1;
        PumpkinMultiplier = 1;
        AutoClicksPerSecond = 0;
        
        ChanceToInstaGrow = 0;
    }
    
    public void ResetAllData()
    {
        // Game state is cleared first, and then the stat defaults are restored.
        G.GameState.ResetAllDataForNewSaveFile();
        SetDefaults();
    }

    public void ResetForRun()
    {
        DeltaReset();
        // ResetForRun reverses that order: stats are reset first, then game state.
        G.GameState.ResetForRun();
    }
}
