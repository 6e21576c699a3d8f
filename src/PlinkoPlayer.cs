/*
 * Each ticker second, launches as many plants as plinkoSpawnRate, spaced evenly across the second.
 * Each launch takes the lowest waiting plant from the inventory, stops its motion and moves it to
 * layer 0. After 500 ms it moves the plant to a random drop point at rest.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlinkoPlayer
{
    private Plinko _plinko;
    private List<Transform> _pointsToPlay;

    public PlinkoPlayer(Plinko p, List<Transform> list)
    {
        _plinko = p;
        _pointsToPlay = list;
        
        G.Ticker.OneSecTicker += OnSecondAction;
    }
    
    private void OnSecondAction()
    {
        PlayStackPlant().Forget();
    }

    private async UniTask PlayStackPlant()
    {
        // The rate is read once per run. At zero or below, the loop never runs, so the division
        // below is never reached. A rate of 4 gives 0.25 s steps.
        var spawnPerSecond = G.GameState.resState.plinkoSpawnRate;
        for (int i = 0; i < spawnPerSecond; i++)
        {
            var plant = _plinko.Inventory.PeekDownPlant();
            // The launch is not awaited, so several launches can be in their 500 ms wait at once.
            if (plant != null)
                PeekAndPlayPlant(plant).Forget();

            await UniTask.Delay(TimeSpan.FromSeconds(1f / spawnPerSecond));
        }
    }

    private async UniTask PeekAndPlayPlant(GameObject g)
    {
        g.GetComponent<Rigidbody2D>().linearVelocity = Vector2.zero;
        g.GetComponent<Rigidbody2D>().angularVelocity = 0;
        g.layer = 0;
        
        await UniTask.Delay(500);

        if (g == null || !g.activeInHierarchy)
            return;
        
        // The integer Range excludes its maximum, so any drop point can be chosen. The list must
        // not be empty.
        var rnd = Random.Range(0, _pointsToPlay.Count);
        g.transform.position = _pointsToPlay[rnd].position;

        // Motion is cleared again after the teleport, so the plant starts from rest at the drop
        // point.
        g.GetComponent<Rigidbody2D>().linearVelocity = Vector2.zero;
        g.GetComponent<Rigidbody2D>().angularVelocity = 0;
    }

    

    public void OnEnable()
    {
        G.Ticker.OneSecTicker -= OnSecondAction;
        G.Ticker.OneSecTicker += OnSecondAction;
    }

    public void OnDestroy()
    {
        G.Ticker.OneSecTicker -= OnSecondAction;
    }
}
