/*
 * Counts global ticks and, each time the count reaches the configured interval, plants on a random
 * free cell, with a rolled chance of a second plant marked by a double-spawn effect. Planting
 * occupies the grid cell, creates the plant prefab at the cell centre, and may start a cascade
 * that plants on the first free neighbour two ticks later. Initialize subscribes to the ticker and
 * Dispose unsubscribes.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Plants on a random free bought cell every TimeBetweenSpawnInTicks ticks.
/// </summary>
public class PlantSpawner
{
    private Garden _garden;
    private int _ticks;

    public void Initialize(Garden garden)
    {
        _garden = garden;
        G.Ticker.BaseTicker += OnTick;
    }

    private void OnTick()
    {
        // Pre-increment: with an interval of 3, ticks 1 and 2 return early, and tick 3 plants and
        // resets the count.
        if (++_ticks < G.Stats.TimeBetweenSpawnInTicks) return;
        _ticks = 0;

        SpawnOnRandomCell();
        if (SomeEx.RollFloatToCheck(G.Stats.ChanceToDoubleSpawn))
            SpawnOnRandomCell()?.gameObject.CreateDoubleSpawnEffect();
    }

    private Carrot SpawnOnRandomCell()
    {
        var free = _garden.Grid.FreeCells();
        return free.Count == 0 ? null : TrySpawn(free[Random.Range(0, free.Count)]);
    }

    /// <summary>
    /// Plants on the cell if it is free; the cascade artefact may plant a free neighbour too.
    /// </summary>
    public Carrot TrySpawn(Vector2Int cell, float pitch = 0)
    {
        if (!_garden.Grid.IsFree(cell)) return null;
        _garden.Grid.OccupyCell(cell);

        var plant = Object.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().breakableObject, _garden.Visual.GetCellCenter(cell), Quaternion.identity).GetComponent<Carrot>();
        plant.Init(G.GameState.plantRandomizer.PickPlant(), cell);

        if (SomeEx.RollFloatToCheck(G.GameState.artefactsData.chanceToCascadeSpawn))
            Cascade(cell, pitch + 0.1f).Forget();
        return plant;
    }

    private async UniTaskVoid Cascade(Vector2Int cell, float pitch)
    {
        await G.Ticker.WaitTicks(2);
        if (_garden == null) return;

        // Each cascade plant rolls again inside TrySpawn, so a chain can go on, with pitch rising
        // by 0.1 at each step (0.1, 0.2, ...).
        foreach (var next in GardenGrid.Neighbours(cell))
        {
            if (!_garden.Grid.IsFree(next)) continue;
            TrySpawn(next, pitch).gameObject.CreateCascadeSpawnEffect(pitch);
            return;
        }
    }

    public void Dispose()
    {
        G.Ticker.BaseTicker -= OnTick;
    }
}
