/*
 * Sets up the garden's grid, spawner, visuals and cell purchasing, and restores bought cells from
 * saved state. It also links plant deaths to replanting and cascade zaps. Awake only constructs
 * the subsystems; Start initializes them and then the grid, so every subsystem exists before any
 * of them refers to another. Carrot calls OnPlantDestroyed and TryRandomJumpClick, and Update
 * refreshes the purchase indicators every frame.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Garden : MonoBehaviour
{
    [SerializeField] private Tilemap _gardenTilemap;
    [SerializeField] private TileBase _gardenTile;
    [SerializeField] private GameObject kingBox;

    public GardenGrid Grid;
    public PlantSpawner Spawner;
    public GardenVisualController Visual;
    public CellPurchaseSystem PurchaseSystem;

    private void Awake()
    {
        Grid = new GardenGrid();
        Spawner = new PlantSpawner();
        Visual = new GardenVisualController();
        PurchaseSystem = new CellPurchaseSystem();
    }

    private void Start()
    {
        Visual.Initialize(this, _gardenTilemap, _gardenTile, kingBox);
        PurchaseSystem.Initialize(this);
        Spawner.Initialize(this);

        

        // The origin offset centers the grid vertically: a height of 5 gives (-1, -2), since
        // integer division truncates toward zero.
        Grid.Initialize(this, G.GameState.metaData.startGardenSize.x, G.GameState.metaData.startGardenSize.y, new Vector2Int(-1, G.GameState.metaData.startGardenSize.y / -2));
        if(G.GameState.artefactsData.kingIsWatching)
            Visual.ShowKingBox();
        LoadState(G.GameState.resState.gardenBuyedCells);
    }

    /// <summary>
    /// A null list restores nothing. Cells already in the grid's bought set are skipped, so a
    /// repeated entry is not purchased twice.
    /// </summary>
    public void LoadState(List<Vector2Int> cells)
    {
        if (cells == null) return;

        foreach (var cell in cells)
        {
            if (!Grid.BuyedCells.Contains(cell))
            {
                PurchaseSystem.InstaPurchase(cell);
            }
        }
    }

    private void Update()
    {
        PurchaseSystem.UpdateIndicators();
    }

    private void OnDestroy()
    {
        Spawner.Dispose();
    }

    public async void OnPlantDestroyed(Vector2Int gridPos)
    {
        Grid.ReleaseCell(gridPos);

        // After freeing the cell, waits one tick and then rolls for an instant replant, unless the
        // game is in the meta state.
        await G.Ticker.WaitTicks(1);

        if (G.GameState.RealGameState != RealGameState.inMeta && SomeEx.RollFloatToCheck(G.Stats.ChanceToInstantReplant))
        {
            Spawner.TrySpawn(gridPos);
        }
    }

    public void TryRandomJumpClick(Vector2Int startCell, bool isAutoclicked)
    {
        if (G.GameState.artefactsData.chanceToCascadeZap == 0) return;
        StartRandomJumpClick(new() { startCell }, isAutoclicked ? G.GameState.artefactsData.chanceToCascadeZap / 2 : G.GameState.artefactsData.chanceToCascadeZap ).Forget();
    }

    /// <summary>
    /// Each hop rolls the chance again and picks a random Ready plant on a bought cell that is not
    /// yet in cells. It zaps and damages that plant, waits 2 ticks, and recurses with the cell
    /// added. The chain ends when a roll fails or no unvisited Ready plant remains, so each cell is
    /// hit at most once per chain.
    /// </summary>
    private async UniTaskVoid StartRandomJumpClick(List<Vector2Int> cells, float chance)
    {
        if (!SomeEx.RollFloatToCheck(chance))
            return;

        var chosenOnes = FindObjectsOfType<Carrot>()
            .Where(c => c != null && c.State != PlantState.Dying && Grid.BuyedCells.Contains(c.gridPos))
            .ToList();

        if (chosenOnes.Count == 0)
            return;

        var filteredCarrots = chosenOnes
            .Where(c => !cells.Contains(c.gridPos) && c.State == PlantState.Ready)
            .ToList();

        if (filteredCarrots.Count == 0)
            return;

        var target = filteredCarrots[UnityEngine.Random.Range(0, filteredCarrots.Count)];
        if (target == null)
            return;

        if(target.State == PlantState.Ready)
        {
            target.gameObject.CreateElectroZapEffect();
            target.Damage();
            await G.Ticker.WaitTicks(2);
        }

        cells.Add(target.gridPos);

        StartRandomJumpClick(cells, chance).Forget();
    }
}
