/*
 * Serializable component definition holding prefab references for UI pieces and visual effects.
 * UpgradeSlotVisual.SetupLR instantiates lineRenderer and expects a LineRenderer component on its
 * root.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigPrefabsHolder : EntityComponentDefinition
{
    public GameObject breakableObject;
    public GameObject lineRenderer;

    public GameObject plusButton;
    
    public GameObject tooltipPanel;
    public GameObject lilTooltip;
    public GameObject artTooltip;
    public GameObject blob;
    
    [Header("VFX")]
    public GameObject critHitEffect;
    public GameObject instaGrowEffect;
    public GameObject electroZapEffect;
    public GameObject cascadeSpawnEffect;
    public GameObject doubleSpawnEffect;
}
