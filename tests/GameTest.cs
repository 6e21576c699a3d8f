using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the real bootstrapper with the host's Main scene on a save folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string _saveDir = Directory.CreateTempSubdirectory().FullName;
    protected readonly List<string> Logs = new();

    protected GameTest()
    {
        Application.persistentDataPath = _saveDir;
        Application.logMessageReceived += OnLog;
        Host.Boot();
    }

    void OnLog(string text, string stack, LogType type) => Logs.Add(text);

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Directory.Delete(_saveDir, true);
    }

    protected static string Run(string command) => Host.Run(command);

    protected static string Show() => Host.Run("show");

    /// <summary>
    /// Quits (autosave) and starts the program again on the same save.
    /// </summary>
    protected static void Restart()
    {
        Host.Run("quit");
        Host.Boot();
    }

    protected static void OnlyCarrots() => G.GameState.plantRandomizer.plants.RemoveAll(p => p.address != nameof(PlantCarrot));

    protected static Carrot Spawn(int x, int y = 0) => G.Main.Garden.Spawner.TrySpawn(new Vector2Int(x, y));

    /// <summary>
    /// A carrot on the cell, grown at once.
    /// </summary>
    protected static Carrot ReadyCarrot(int x)
    {
        OnlyCarrots();
        G.Stats.ChanceToInstaGrow = 1;
        var plant = Spawn(x);
        Run("wait 0.6");
        return plant;
    }

    protected static string SpriteOf(Carrot plant) => plant.Visual.Visual.sprite.name;

    protected static GameObject Ball(string plant = nameof(PlantCarrot)) =>
        Object.Instantiate(CMS.Get<CMSEntity>(plant).Get<TagPlinkoBall>().prefab, new Vector3(0, -20), Quaternion.identity);

    protected static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;
}
