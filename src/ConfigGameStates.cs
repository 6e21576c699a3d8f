/*
 * Serializable component definition with two boolean flags, both false unless set.
 */
using System;
[Serializable]
public class ConfigGameStates : EntityComponentDefinition
{
    public bool instaBuy = false;
    public bool overrideValues = false;
}
