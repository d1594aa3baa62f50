// A stand-in for the game engine, not the real thing: no physics, only the object's rect on the
// screen in GUI space, as the camera sees it.
namespace UnityEngine;

public class Collider : Component
{
    public Rect ScreenRect;
}
