/*
 * Persists game progress in PlayerPrefs as two JSON strings: a snapshot of GameState, Stats, GAO
 * and the language under one key, and save metadata (time, count, play time) under another. Init
 * reads the metadata and decides whether a usable save exists. LoadGameDataAfterBootstrap then
 * either applies the stored snapshot to the services on G or starts a new game, which resets data
 * and force-writes a fresh save. Save captures the live services and writes only when the JSON
 * changed, and the quit and pause callbacks call it once a save exists.
 */
using System;
using UnityEngine;

public class GameDataService : MonoBehaviour, IService
{
    /// <summary>
    /// Holds the GameSaveData JSON. BROKEN_SAVE_KEY receives a copy of it when loading throws, and
    /// META_KEY holds the SaveMetadata JSON.
    /// </summary>
    private const string SAVE_KEY = "game_save";
    private const string META_KEY = "save_meta";
    private const string BROKEN_SAVE_KEY = "game_save_broken";
    private const int CURRENT_SAVE_VERSION = 1;

    [Serializable]
    private class SaveMetadata
    {
        public int version = 1;
        public long lastSaveTime;
        public int totalSaveCount;
        public int playTimeSeconds;
    }

    private SaveMetadata _metadata;
    public event Action OnSaveLoaded;
    public event Action OnSaveCompleted;
    
    private bool _isInitialized;
    /// <summary>
    /// True after the metadata parsed and SAVE_KEY exists, or after any Save that writes. It gates
    /// loading on startup and the automatic saves on quit and pause.
    /// </summary>
    private bool _hasValidSave;

    public bool HasValidSave => _hasValidSave;
    /// <summary>
    /// Built from the ticks stored at the last write; fresh metadata has 0 ticks, which gives
    /// DateTime.MinValue.
    /// </summary>
    public DateTime LastSaveTime => new DateTime(_metadata.lastSaveTime);
    public int PlayTimeSeconds => _metadata.playTimeSeconds;

    public void Init()
    {
        LoadMetadataFromJSON();
        _isInitialized = true;
        Debug.Log($"Save service initialized. Has save: {_hasValidSave}");
    }

    public void LoadGameDataAfterBootstrap()
    {
        if (!_isInitialized) return;
        
        // Both checks are needed, because metadata can exist after SAVE_KEY is gone. Without a
        // valid save, a new game is created instead.
        if (_hasValidSave && PlayerPrefs.HasKey(SAVE_KEY))
        {
            try
            {
                var json = PlayerPrefs.GetString(SAVE_KEY);
                if (string.IsNullOrEmpty(json))
                {
                    Debug.LogWarning("Empty save data");
                    CreateNewGame();
                    return;
                }

                // Any exception while parsing or applying is logged and falls back to a new game;
                // the broken save is kept under BROKEN_SAVE_KEY before the new game overwrites it.
                var saveData = JsonUtility.FromJson<GameSaveData>(json);
                ApplySaveData(saveData);
                Debug.Log($"Game loaded. Save time: {LastSaveTime}");
                OnSaveLoaded?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                PlayerPrefs.SetString(BROKEN_SAVE_KEY, PlayerPrefs.GetString(SAVE_KEY));
                CreateNewGame();
            }
        }
        else
        {
            CreateNewGame();
        }
    }

    /// <summary>
    /// Writes the snapshot, then the metadata. Unless force is set, a snapshot whose JSON equals
    /// the stored string is skipped, so the save count and time stay unchanged. CreateNewGame
    /// forces the write so a fresh game is always stored.
    /// </summary>
    public void Save(bool force = false)
    {
        if (!_isInitialized)
        {
            Debug.LogWarning("Save service not initialized");
            return;
        }

        var saveData = CaptureGameData();
        saveData.saveVersion = CURRENT_SAVE_VERSION;
        saveData.saveTime = DateTime.Now;

        var json = JsonUtility.ToJson(saveData);
        var currentSave = PlayerPrefs.GetString(SAVE_KEY, "");
        if (!force && currentSave == json)
        {
            Debug.Log("Save skipped - no changes detected");
            return;
        }

        PlayerPrefs.SetString(SAVE_KEY, json);
        PlayerPrefs.Save();
        
        _metadata.lastSaveTime = saveData.saveTime.Ticks;
        _metadata.totalSaveCount++;
        // Seconds since this application launch, not a sum over sessions, so the value starts
        // again from zero after every relaunch.
        _metadata.playTimeSeconds = Mathf.RoundToInt(Time.realtimeSinceStartup);
        SaveMetadataToJSON();

        _hasValidSave = true;
        Debug.Log($"Game saved. Total saves: {_metadata.totalSaveCount}");
        OnSaveCompleted?.Invoke();
    }

    /// <summary>
    /// Removes both keys and resets the metadata but leaves the live state on G untouched;
    /// ResetToDefault follows it with CreateNewGame.
    /// </summary>
    public void DeleteSave()
    {
        PlayerPrefs.DeleteKey(SAVE_KEY);
        PlayerPrefs.DeleteKey(META_KEY);
        PlayerPrefs.Save();
        
        _metadata = new SaveMetadata();
        _hasValidSave = false;
        Debug.Log("Save deleted");
    }

    public void ResetToDefault()
    {
        DeleteSave();
        CreateNewGame();
        // Set after CreateNewGame has already saved, so this false value reaches storage only on
        // the next Save.
        G.GameState.timeState.firstStart = false;
        Debug.Log("Game reset to default");
    }

    #region Data Handling

    /// <summary>
    /// Copies each stat into StatsData by value. The GameState objects go into the snapshot by
    /// reference and are serialized as they stand when Save converts it to JSON. A new stat must be
    /// added here, in StatsData and in ApplySaveData.
    /// </summary>
    private GameSaveData CaptureGameData()
    {
        // Runs before the snapshot is built so the time state holds current values when
        // serialized.
        G.GameState.timeState.SaveData();

        return new GameSaveData
        {
            resState = G.GameState.resState,
            timeState = G.GameState.timeState,
            plantRandomizer = G.GameState.plantRandomizer,
            metaData = G.GameState.metaData,
            artefactsData = G.GameState.artefactsData,
            
            stats = new StatsData
            {
                timeBetweenSpawnInTicks = G.Stats.TimeBetweenSpawnInTicks,
                chanceToDoubleSpawn = G.Stats.ChanceToDoubleSpawn,
                chanceToInstantReplant = G.Stats.ChanceToInstantReplant,
                minusGrowTimeInTicks = G.Stats.MinusGrowTimeInTicks,
                chanceToInstaGrow = G.Stats.ChanceToInstaGrow,
                clickDamage = G.Stats.ClickDamage,
                clickAccelerator = G.Stats.ClickAccelerator,
                clickCritChance = G.Stats.ClickCritChance,
                clickCritDamage = G.Stats.ClickCritDamage,
                autoClicksPerSecond = G.Stats.AutoClicksPerSecond,
                carrotMultiplier = G.Stats.CarrotMultiplier,
                cabbageMultiplier = G.Stats.CabbageMultiplier,
                pumkingMultiplier = G.Stats.PumpkinMultiplier
            },
            gameState = new GameStateData
            {
                language = G.LocSystem.language,
                realGameState = G.GameState.RealGameState,
            },
            allTimePrestige = G.GAO.allTimePrestige
        };
    }

    /// <summary>
    /// Sets RealGameState, then replaces the GameState objects, then calls LoadData on the new
    /// timeState; LoadData must follow the assignment to act on the loaded object. Stats and
    /// prestige are copied back field by field. The language is set before UpdateTexts so texts
    /// refresh in the loaded language. Any exception here reaches the caller's catch.
    /// </summary>
    private void ApplySaveData(GameSaveData data)
    {
        G.GameState.RealGameState = data.gameState.realGameState;

        G.GameState.resState = data.resState;
        G.GameState.timeState = data.timeState;
        G.GameState.plantRandomizer = data.plantRandomizer;
        G.GameState.metaData = data.metaData;
        G.GameState.artefactsData = data.artefactsData;
        G.GameState.timeState.LoadData();
        
        G.Stats.TimeBetweenSpawnInTicks = data.stats.timeBetweenSpawnInTicks;
        G.Stats.ChanceToDoubleSpawn = data.stats.chanceToDoubleSpawn;
        G.Stats.ChanceToInstantReplant = data.stats.chanceToInstantReplant;
        G.Stats.MinusGrowTimeInTicks = data.stats.minusGrowTimeInTicks;
        G.Stats.ChanceToInstaGrow = data.stats.chanceToInstaGrow;
        G.Stats.ClickDamage = data.stats.clickDamage;
        G.Stats.ClickAccelerator = data.stats.clickAccelerator;
        G.Stats.ClickCritChance = data.stats.clickCritChance;
        G.Stats.ClickCritDamage = data.stats.clickCritDamage;
        G.Stats.AutoClicksPerSecond = data.stats.autoClicksPerSecond;
        G.Stats.CarrotMultiplier = data.stats.carrotMultiplier;
        G.Stats.CabbageMultiplier = data.stats.cabbageMultiplier;
        G.Stats.PumpkinMultiplier = data.stats.pumkingMultiplier;
        
        G.GAO.allTimePrestige = data.allTimePrestige;
        G.LocSystem.language = data.gameState.language;
        G.LocSystem.UpdateTexts();
    }

    /// <summary>
    /// Resets Stats and GAO to defaults, then forces a save. Save sets _hasValidSave back to true,
    /// so the false assignment lasts only until that write.
    /// </summary>
    private void CreateNewGame()
    {
        Debug.Log("Creating new game");
        
        G.Stats.ResetAllData();
        G.GAO.SetDefaults();
        
        _hasValidSave = false;
        Save(true);
    }

    #endregion

    #region Metadata Handling

    /// <summary>
    /// A missing or unparseable META_KEY gives fresh metadata and no valid save, so startup falls
    /// back to a new game even if SAVE_KEY exists.
    /// </summary>
    private void LoadMetadataFromJSON()
    {
        if (PlayerPrefs.HasKey(META_KEY))
        {
            try
            {
                var json = PlayerPrefs.GetString(META_KEY);
                _metadata = JsonUtility.FromJson<SaveMetadata>(json);
                _hasValidSave = PlayerPrefs.HasKey(SAVE_KEY);
            }
            catch
            {
                _metadata = new();
                _hasValidSave = false;
            }
        }
        else
        {
            _metadata = new();
            _hasValidSave = false;
        }
    }

    private void SaveMetadataToJSON()
    {
        var json = JsonUtility.ToJson(_metadata);
        PlayerPrefs.SetString(META_KEY, json);
        PlayerPrefs.Save();
    }

    #endregion

    /// <summary>
    /// Saves on quit only when a save exists; the unforced Save skips the write when nothing
    /// changed.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (_isInitialized && _hasValidSave)
            Save();
    }
    
    /// <summary>
    /// Saves only when the application is being paused, not when it resumes.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (_isInitialized && pauseStatus && _hasValidSave)
            Save();
    }
}

#region Serialize Data Structures
[Serializable]
public class GameSaveData
{
    public int saveVersion;
    public DateTime saveTime;
    
    public GameStateResources resState;
    public GameStateTime timeState;
    public GameStatePlantRandomizer plantRandomizer;
    public GameStateMetaData metaData;
    public GameStateArtefactsData artefactsData;
    public StatsData stats;
    public GameStateData gameState;
    public int allTimePrestige;
}

[Serializable]
public class StatsData
{
    public float timeBetweenSpawnInTicks;
    public float chanceToDoubleSpawn;
    public float chanceToInstantReplant;
    public int minusGrowTimeInTicks;
    public float chanceToInstaGrow;
    public float clickDamage;
    public float clickAccelerator;
    public float clickCritChance;
    public float clickCritDamage;
    public float autoClicksPerSecond;
    public float carrotMultiplier;
    public float cabbageMultiplier;
    /// <summary>
    /// JsonUtility matches fields by name, so renaming this field would drop its value from
    /// existing saves.
    /// </summary>
    public float pumkingMultiplier;
}

[Serializable]
public class GameStateData
{
    public RealGameState realGameState;
    public string language;
}

[Serializable]
public class WeightedEntityData
{
    public string address;
    public float weight;
}

[Serializable]
public class UpgradeSlotSaveData
{
    public string slotId;
    public bool isRevealed;
    public int currentLevel;
    public int maxLevel;
}
#endregion
