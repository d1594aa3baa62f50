/*
 * A serializable building that holds only its BuildingType.
 */
using System;

[Serializable]
public class Building
{
    public BuildingType Type;
}
