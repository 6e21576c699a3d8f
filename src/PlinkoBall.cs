/*
 * Links a ball object to its entity, whose TagPlinkoBall supplies resource type, prefab, blob
 * color and juice value.
 */
using System;
using UnityEngine;

public class PlinkoBall : MonoBehaviour
{
    public CMSEntityPfb data;
}

[Serializable]
public class TagPlinkoBall : EntityComponentDefinition
{
    public ResourceType resType;
    public GameObject prefab;
    public Color blobColor;  
    public float juiceCount;
}
