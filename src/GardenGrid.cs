/*
 * Tracks which grid cells the player has bought and which of those hold a plant; a cell counts as
 * free only when it is bought and unoccupied. Initialize buys a width-by-height rectangle at the
 * offset through the garden's purchase system. BuyedCells is filled outside this class. Spawners
 * query free cells, occupy a cell when planting on it, and ReleaseCell frees it again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bought cells of the garden and which of them hold a plant.
/// </summary>
public class GardenGrid
{
    /// <summary>
    /// Contains on this list is a linear scan, so FreeCells costs time in proportion to the bought
    /// count squared.
    /// </summary>
    public List<Vector2Int> BuyedCells = new List<Vector2Int>();
    private readonly HashSet<Vector2Int> _occupied = new HashSet<Vector2Int>();

    /// <summary>
    /// Buys the start rectangle with no cost.
    /// </summary>
    public void Initialize(Garden garden, int width, int height, Vector2Int offset)
    {
        // Example: width 2, height 3 and offset (1,1) buy x 1..2 and y 1..3, six cells; a width or
        // height of 0 buys nothing.
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                garden.PurchaseSystem.InstaPurchase(new Vector2Int(offset.x + x, offset.y + y));
    }

    public bool IsFree(Vector2Int cell)
    {
        return BuyedCells.Contains(cell) && !_occupied.Contains(cell);
    }

    public List<Vector2Int> FreeCells()
    {
        return BuyedCells.Where(IsFree).ToList();
    }

    public void OccupyCell(Vector2Int cell)
    {
        _occupied.Add(cell);
    }

    public void ReleaseCell(Vector2Int cell)
    {
        _occupied.Remove(cell);
    }

    /// <summary>
    /// Gives the four edge-adjacent cells in the order right, left, up, down, and does not check
    /// whether they are bought.
    /// </summary>
    public static Vector2Int[] Neighbours(Vector2Int cell)
    {
        return new[]
        {
            new Vector2Int(cell.x + 1, cell.y), new Vector2Int(cell.x - 1, cell.y),
            new Vector2Int(cell.x, cell.y + 1), new Vector2Int(cell.x, cell.y - 1),
        };
    }
}
