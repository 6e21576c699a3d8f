using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buys garden cells: a plus button stands on each free cell beside the garden and shows while the
/// next cell's cost is payable.
/// </summary>
public class CellPurchaseSystem
{
    private Garden _garden;
    private readonly Dictionary<Vector2Int, GameObject> _plusButtons = new Dictionary<Vector2Int, GameObject>();

    public void Initialize(Garden garden)
    {
        _garden = garden;
    }

    /// <summary>
    /// Adds the cell with no cost. It does not touch resState.gardenBuyedCells.
    /// </summary>
    public void InstaPurchase(Vector2Int cell)
    {
        _garden.Grid.BuyedCells.Add(cell);
        _garden.Visual.SetTile(cell);
        if (_plusButtons.Remove(cell, out var button))
            Object.Destroy(button);

        foreach (var next in GardenGrid.Neighbours(cell))
        {
            if (_garden.Grid.BuyedCells.Contains(next) || _plusButtons.ContainsKey(next)) continue;
            var plus = Object.Instantiate(CMS.GetConfig<ConfigPrefabsHolder>().plusButton, _garden.Visual.GetCellCenter(next), Quaternion.identity);
            plus.GetComponent<GenericButton>().OnClick.AddListener(() => Buy(next));
            _plusButtons[next] = plus;
        }
    }

    private void Buy(Vector2Int cell)
    {
        var cost = G.Main.GetTileCost();
        if (!cost.PayableCost()) return;
        cost.PayCost();
        // Recorded before the purchase, so the cost of the next cell grows.
        G.GameState.resState.gardenBuyedCells.Add(cell);
        InstaPurchase(cell);
    }

    public void UpdateIndicators()
    {
        bool payable = G.Main.GetTileCost().PayableCost();
        foreach (var plus in _plusButtons.Values)
            if (plus.activeSelf != payable)
                plus.SetActive(payable);
    }
}
