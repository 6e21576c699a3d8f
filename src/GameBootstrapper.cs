/*
 * Builds the global services before the first scene loads. It initializes CMS and R, creates a
 * persistent ===Services=== object, creates each service under it and stores it on G, loads the
 * saved game and starts the first scene. GameDataService is created last because loading and
 * saving read and write the other services on G.
 */
using System.Collections.Generic;
using UnityEngine;

[DefaultExecutionOrder(-9999)]
public static class GameBootstrapper
{
    public static GameObject serviceHolder;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnBeforeSceneLoad()
    {
        CMS.Init();
        R.InitAll();

        G.Services = new List<Component>();

        serviceHolder = new GameObject("===Services===");
        GameObject.DontDestroyOnLoad(serviceHolder);

        G.AudioManager = CreateSimpleService<AudioManager>();
        G.LocSystem = CreateSimpleService<LocSystem>();
        G.SceneLoader = CreateSimpleService<SceneLoader>();
        G.CursorManager = CreateSimpleService<CursorManager>();
        
        G.Menu = CreateSimpleService<BasicMenu>();
        G.GameState = CreateSimpleService<GameState>();
        G.Stats = CreateSimpleService<Stats>();
        G.GAO = CreateSimpleService<GameAnalyticsObj>();
        G.Ticker = CreateSimpleService<Ticker>();
        
        G.GameDataService = CreateSimpleService<GameDataService>();

        G.GameDataService.LoadGameDataAfterBootstrap();
        
        StartScene();
    }

    static void StartScene()
    {
        G.SceneLoader.StartFirstScene();
    }
    
    /// <summary>
    /// Destroys any scene instance of the same type so only the new one is used. It then creates an
    /// object named after the type and adds and Inits the component before registering it and
    /// parenting it under serviceHolder, which must already exist.
    /// </summary>
    private static T CreateSimpleService<T>() where T : Component, IService
    {
        var existing = GameObject.FindObjectOfType<T>();
        if (existing != null) GameObject.DestroyImmediate(existing.gameObject);

        var go = new GameObject(typeof(T).ToString());
        var service = go.AddComponent<T>();
        service.Init();

        G.Services.Add(service);

        go.transform.parent = serviceHolder.transform;
        return go.GetComponent<T>();
    }
}
