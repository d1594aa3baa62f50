/*
 * Records skill responses instead of animating them: Jump counts its calls, and Flash keeps the
 * last duration and interval it was given.
 */
using UnityEngine;

public class MonsterController : MonoBehaviour
{
    public int Jumps;
    public float FlashDuration;
    public float FlashInterval;

    public void Jump()
    {
        Jumps++;
    }

    public void Flash(float duration, float interval)
    {
        FlashDuration = duration;
        FlashInterval = interval;
    }
}
