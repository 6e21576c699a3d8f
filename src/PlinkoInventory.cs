/*
 * Holds plants waiting to drop onto the board. AddPlant queues objects to copy. Each ticker
 * second, CreateStackItems instantiates up to six of them, one every sixth of a second, while the
 * count stays below 150. PeekDownPlant hands PlinkoPlayer the lowest instance below the teleport
 * level and drops it from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class PlinkoInventory
{
    /// <summary>
    /// The cap counts only spawned instances, not the queue.
    /// </summary>
    private const int MAX_PLANTS = 150;
    private const int SPAWN_PER_SEC = 6;

    /// <summary>
    /// The queue holds objects to copy, while the list below holds the spawned copies.
    /// </summary>
    private readonly Queue<GameObject> _plantsToSpawnToInventory = new Queue<GameObject>();
    private readonly List<GameObject> _plantsInInventory = new List<GameObject>();
    
    private List<Transform> _pointsToSpawnInventory;
    private Transform _levelToTeleport;

    public PlinkoInventory(List<Transform> pointsToSpawn, Transform level)
    {
        _pointsToSpawnInventory = pointsToSpawn;
        _levelToTeleport = level;
        
        G.Ticker.OneSecTicker += OnSecAction;
    }
    
    public void AddPlant(GameObject g)
    {
        _plantsToSpawnToInventory.Enqueue(g);
    }

    public GameObject PeekDownPlant()
    {   
        // Only plants below the level count. They are sorted by rising y, so index 0 is the
        // lowest.
        var closestPlants = _plantsInInventory.Where(x => x.transform.position.y < _levelToTeleport.position.y).OrderBy(x => x.transform.position.y).ToList();
        // Removing the picked plant stops it from being handed out again and frees a slot under
        // the cap.
        if (closestPlants.Count != 0)
            _plantsInInventory.Remove(closestPlants[0]);

        if (closestPlants.Count == 0)
            return null;

        return closestPlants[0];
    }

    private void CreatePlantInInventory(GameObject gameObj, int id)
    {
        // The spawn point is chosen by the loop index, so up to six points are needed.
        GameObject instance = UnityEngine.Object.Instantiate(gameObj, _pointsToSpawnInventory[id].position, gameObj.transform.rotation);
        // The integer Range excludes its maximum, so the z angle is from −90 to 89.
        instance.transform.eulerAngles = new Vector3(instance.transform.eulerAngles.x, instance.transform.eulerAngles.y, UnityEngine.Random.Range(-90,90));
        _plantsInInventory.Add(instance);
    }

    private void OnSecAction()
    {
        CreateStackItems().Forget();
    }

    private async UniTask CreateStackItems()
    {
        // With 147 plants present, 3 more spawn in this run.
        var spawnCount = MAX_PLANTS - _plantsInInventory.Count;

        if (spawnCount <= 0)
            return;
        
        int delta = Mathf.Min(spawnCount, SPAWN_PER_SEC);
        
        for (int i = 0; i < delta; i++)
        {
            // An empty queue still waits for the slot, so a run lasts delta sixths of a second
            // either way.
            if (_plantsToSpawnToInventory.TryPeek(out _))
            {
                var plant = _plantsToSpawnToInventory.Dequeue();
                CreatePlantInInventory(plant, i);
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(1f / SPAWN_PER_SEC));
        }
    }

    /// <summary>
    /// Removes the handler first, so the first enable after the constructor subscribes only once.
    /// </summary>
    public void OnEnable()
    {
        G.Ticker.OneSecTicker -= OnSecAction;
        G.Ticker.OneSecTicker += OnSecAction;
    }

    public void OnDestroy()
    {
        G.Ticker.OneSecTicker -= OnSecAction;
    }
}
