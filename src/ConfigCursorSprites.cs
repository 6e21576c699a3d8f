/*
 * Serializable component definition holding two cursor textures as public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigCursorSprites : EntityComponentDefinition
{
    public Texture2D justPoint;
    public Texture2D clickIt;
}
