// A stand-in for the game engine, not the real thing.
namespace UnityEngine;

public class GUISkin : ScriptableObject
{
    public GUIStyle box = new GUIStyle { border = new RectOffset(4, 4, 4, 4) };
    public GUIStyle label = new GUIStyle();
    public GUIStyle verticalScrollbar = Fixed();
    public GUIStyle verticalScrollbarThumb = Fixed();
    public GUIStyle verticalScrollbarUpButton = Fixed();
    public GUIStyle verticalScrollbarDownButton = Fixed();

    static GUIStyle Fixed() => new GUIStyle { fixedWidth = 12, fixedHeight = 12 };
}
