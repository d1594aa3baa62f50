/*
 * A component that holds only the DebugViewAll flag.
 */
using UnityEngine;

public class HexTileRenderer : MonoBehaviour
{
    public bool DebugViewAll;
}
