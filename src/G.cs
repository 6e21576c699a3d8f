/*
 * Static slots for the game's services and the scene's GameMain, plus the service and effect
 * interfaces, a chance helper and the shared enums.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global access to the services that GameBootstrapper creates, and to the scene's GameMain.
/// </summary>
public static class G
{
    /// <summary>
    /// Only declared here; this file neither fills nor reads the list.
    /// </summary>
    public static List<Component> Services;

    public static AudioManager AudioManager;
    public static LocSystem LocSystem;
    public static SceneLoader SceneLoader;
    public static CursorManager CursorManager;
    public static BasicMenu Menu;
    public static GameState GameState;
    public static Stats Stats;
    public static GameAnalyticsObj GAO;
    public static Ticker Ticker;
    public static GameDataService GameDataService;

    /// <summary>
    /// Scene callbacks read this when they fire, so it must be set before then.
    /// </summary>
    public static GameMain Main;
}

public interface IService
{
    void Init();
}

public interface IEffect
{
    void InvokeEffect();
    string GetCurrentValue();
    string GetResultValue();
}

public static class SomeEx
{
    /// <summary>
    /// True with the given chance: 0 never, 1 always.
    /// </summary>
    public static bool RollFloatToCheck(float chance)
    {
        // A chance of 0 or less always fails; Random.value lies in 0..1, so a chance of 1 or more
        // always passes, and 0.05 passes about once in twenty rolls.
        return chance > 0 && Random.value <= chance;
    }
}

public enum PlantState { Created, Growing, Ready, Dying }

public enum GrowthState { Growing, Ready }

public enum RealGameState { inGarden, inMeta }

/// <summary>
/// GameState stores only Juice, Meat and RedFlower; plant types read as 0 there.
/// </summary>
public enum ResourceType { Juice, Meat, RedFlower, Carrot, Cabbage, Pumpkin }

namespace Febucci.CMS
{
    public interface PlantReward
    {
        void PlayReward();
    }
}
