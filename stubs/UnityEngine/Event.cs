// A stand-in for the game engine, not the real thing.
using System;

namespace UnityEngine;

public enum EventType
{
    MouseDown,
    MouseUp,
    MouseDrag,
    KeyDown,
    KeyUp,
    Repaint,
    Used,
    Ignore,
}

public enum KeyCode
{
    None = 0,
    Backspace = 8,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
}

public class Event
{
    public static Event current;
    public EventType type;
    public KeyCode keyCode;
    public char character;
    public Vector2 mousePosition;
    public int button;

    public bool isKey => type is EventType.KeyDown or EventType.KeyUp;

    public bool isMouse => type is EventType.MouseDown or EventType.MouseUp or EventType.MouseDrag;

    public void Use() => type = EventType.Used;

    /// <summary>
    /// Unlike Unity's parser, this one knows no modifier prefixes such as "^" or "#"; a name that
    /// isn't a KeyCode makes Enum.Parse throw.
    /// </summary>
    public static Event KeyboardEvent(string key)
    {
        bool single = key.Length == 1;
        return new Event
        {
            type = EventType.KeyDown,
            keyCode = Enum.Parse<KeyCode>(single && char.IsDigit(key[0]) ? "Alpha" + key : key, true),
            character = single ? key[0] : '\0',
        };
    }

    public override bool Equals(object obj) => obj is Event other && other.type == type && (isKey ? other.keyCode == keyCode : other.mousePosition == mousePosition);

    public override int GetHashCode() => HashCode.Combine(type, isKey ? (int)keyCode : mousePosition.GetHashCode());
}
