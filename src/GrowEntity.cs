/*
 * Config for one plant kind: its resource type, a sprite per growth stage, the reward run on
 * death, its hit points, and its growth time in ticks with a random spread.
 */
using Febucci.CMS;
using System;
using UnityEngine;
[Serializable]
public class GrowEntity : EntityComponentDefinition
{
    public ResourceType resType;
    public System.Collections.Generic.List<Sprite> spritesStage;

    [Header("Result")]
    [SerializeReference, SubclassSelector]
    public PlantReward rewardAction;

    [Header("Stats")]
    public int hpCount;
    public int ticksToGrow;
    public int randomTickGrowPlus;
    public int randomTickGrowMinus;
}
