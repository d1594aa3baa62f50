/*
 * A component that holds a grid facing, one of four compass directions.
 */
using UnityEngine;

public enum GridDirection
{
    North,
    East,
    South,
    West,
}

public class GridTransform : MonoBehaviour
{
    public GridDirection Direction;
}
