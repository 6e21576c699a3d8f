using System;
using UnityEngine;

[Serializable]
public class ConfigUpgradeSlot : EntityComponentDefinition
{
    /// <summary>
    /// The icon of a slot not yet opened, and the slot colours while levelling and once maxed.
    /// </summary>
    public Sprite QuestionSprite;
    public Color SimpleBetweenColor;
    public Color SimpleCompleteColor;
}
