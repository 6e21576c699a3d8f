/*
 * Draws cells with a single tile on a tilemap, turns grid cells into world positions at the cell
 * centre, and shows a box on request. Initialize must run before any other call, and it hides the
 * box.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class GardenVisualController
{
    private Tilemap _tilemap;
    private TileBase _tile;
    private GameObject _kingBox;

    public void Initialize(Garden garden, Tilemap tilemap, TileBase tile, GameObject kingBox)
    {
        _tilemap = tilemap;
        _tile = tile;
        _kingBox = kingBox;
        _kingBox.SetActive(false);
    }

    public void ShowKingBox()
    {
        _kingBox.SetActive(true);
        Extensions.ShowUp(_kingBox);
    }

    public void SetTile(Vector2Int cell)
    {
        _tilemap.SetTile(new Vector3Int(cell.x, cell.y, 0), _tile);
    }

    public Vector3 GetCellCenter(Vector2Int cell)
    {
        return _tilemap.GetCellCenterWorld(new Vector3Int(cell.x, cell.y, 0));
    }
}
