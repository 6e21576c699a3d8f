/*
 * Builds the board's three helpers, the inventory, the launcher and the holes manager, from
 * serialized spawn points and holes. Creating them in Awake subscribes the inventory and the
 * launcher to the one-second ticker. Start then sets the hole multipliers. Disabling the board
 * unsubscribes both helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plinko : MonoBehaviour
{
    [Header("InventoryLogic")]
    [SerializeField] private List<Transform> _pointsToSpawnInventory;
    [SerializeField] private Transform _pointToTeleport;
    
    [Header("PutInPlinkoLogic")]
    [SerializeField] private List<Transform> _pointsToSpawnPlinko;
    [Header("PutInPlinkoLogic")]
    [SerializeField] private List<PlinkoHole> _holes;
    
    public PlinkoInventory Inventory;
    public PlinkoPlayer Player;
    public PlinkoHolesManager HolesManager;

    private void Awake()
    {
        // The Inventory field must be set before any tick reaches Player, because Player reads it
        // through this component.
        Inventory = new PlinkoInventory(_pointsToSpawnInventory, _pointToTeleport);
        Player = new PlinkoPlayer(this, _pointsToSpawnPlinko);
        HolesManager = new PlinkoHolesManager(this, _holes);
    }
    private void Start() 
    {
        HolesManager.SetStartMult();
    }

    /// <summary>
    /// Subscribes both ticker handlers again when the board is enabled after OnDisable.
    /// </summary>
    private void OnEnable()
    {
        Inventory.OnEnable();
        Player.OnEnable();
    }

    private void OnDisable()
    {
        Inventory.OnDestroy();
        Player.OnDestroy();   
    }

    private void OnDestroy()
    {
        // Removing a handler that is not subscribed has no effect, so this is harmless after
        // OnDisable.
        Inventory.OnDestroy();
    }
}
