// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public class GUIStyle
{
    public RectOffset border = new RectOffset();
    public RectOffset overflow = new RectOffset();
    public float fixedWidth;
    public float fixedHeight;

    public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) => GUI.Record("Style", position, null);
}
