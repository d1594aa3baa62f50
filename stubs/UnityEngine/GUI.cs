// A stand-in for the game engine, not the real thing: controls are recorded, not painted.
using System.Collections.Generic;

namespace UnityEngine;

public static class GUI
{
    public static Color color = Color.white;
    public static bool enabled = true;
    /// <summary>
    /// Stored only: this stub doesn't order controls by depth, as Unity does.
    /// </summary>
    public static int depth;
    public static GUISkin skin = new GUISkin();
    static readonly Stack<Vector2> s_groups = new Stack<Vector2>();

    /// <summary>
    /// The style is ignored; nothing is painted, and the control is only recorded during Repaint.
    /// </summary>
    public static void Box(Rect position, string text, GUIStyle style = null) => Record("Box", position, text);

    public static void Label(Rect position, string text, GUIStyle style = null) => Record("Label", position, text);

    public static bool Button(Rect position, string text, GUIStyle style = null)
    {
        Record("Button", position, text);
        return Hit(position, EventType.MouseUp);
    }

    public static string TextArea(Rect position, string text)
    {
        Record("TextArea", position, text);
        // Returns the text unchanged, so typing never edits it, unlike Unity's text area.
        return text;
    }

    public static bool Toggle(Rect position, bool value, string text)
    {
        Record("Toggle", position, text);
        return Hit(position, EventType.MouseUp) ? !value : value;
    }

    public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => Slide("HorizontalSlider", position, value, 0, leftValue, rightValue);

    public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) => Slide("HorizontalScrollbar", position, value, size, leftValue, rightValue);

    public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) => Record("Texture", position, image?.name);

    public static void BeginGroup(Rect position) => s_groups.Push(Absolute(position).position);

    public static void EndGroup() => s_groups.Pop();

    static Rect Absolute(Rect rect)
    {
        s_groups.TryPeek(out Vector2 offset);
        return rect with { x = rect.x + offset.x, y = rect.y + offset.y };
    }

    static float Slide(string kind, Rect position, float value, float size, float leftValue, float rightValue)
    {
        Record(kind, position, value.ToString());
        if (!Hit(position, EventType.MouseDown))
        {
            return value;
        }
        float at = leftValue + (Event.current.mousePosition.x - Absolute(position).x) / position.width * (rightValue - leftValue);
        return Mathf.Clamp(at, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue) - size);
    }

    static bool Hit(Rect position, EventType type)
    {
        Event e = Event.current;
        if (!enabled || e.type != type || e.button != 0 || !Absolute(position).Contains(e.mousePosition))
        {
            return false;
        }
        e.Use();
        return true;
    }

    internal static void Record(string kind, Rect position, string text)
    {
        if (Event.current.type == EventType.Repaint)
        {
            Host.Drawn.Add(new DrawnControl { Kind = kind, Rect = Absolute(position), Text = text, Enabled = enabled, Color = color });
        }
    }

    internal static void Reset(int depth)
    {
        color = Color.white;
        enabled = true;
        GUI.depth = depth;
        s_groups.Clear();
    }
}
