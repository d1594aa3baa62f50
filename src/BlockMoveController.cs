/*
 * Sets the facing of this object's GridTransform at once.
 */
using UnityEngine;

public class BlockMoveController : MonoBehaviour
{
    public void ForceDirectionImmediate(GridDirection direction)
    {
        GetComponent<GridTransform>().Direction = direction;
    }
}
