/*
 * A component that records the animation name and loop flag that PlayAnimation was last given.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    public string CurrentAnimation;
    public bool Loop;

    public void PlayAnimation(string name, bool loop)
    {
        CurrentAnimation = name;
        Loop = loop;
    }
}
