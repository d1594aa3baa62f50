/*
 * Immediate-mode GUI helpers that draw on a virtual 320 by 240 screen, with text sized on a fixed
 * 6 by 8 character cell. Button draws a 24 by 24 button with an optional icon from Icons, and it
 * also fires on its key: Return for Ok, Escape for Cancel. BeginGroup and EndGroup mirror GUI
 * groups on a stack, so GroupOffset gives the summed offset of the open groups. These helpers read
 * Event.current, so they must be called from OnGUI.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public enum IconTypes
{
    None,
    Ok,
    Settings,
    World,
    Keyboard,
    Load,
    Save,
    Bug,
    Quit,
    Plus,
    PlusDisabled,
    Minus,
    MinusDisabled,
}

public enum KeyCommand
{
    None,
    Ok,
    Cancel,
}

public static class GameUI
{
    /// <summary>
    /// These are flags, so the call's options and the ButtonInfo's options combine by bitwise OR.
    /// </summary>
    [Flags]
    public enum ButtonOptions
    {
        Normal = 0,
        Disabled = 1,
        ForceBackground = 2,
    }

    public const float ButtonWidth = 24;
    public const float ButtonHeight = 24;
    public const float ButtonSpacing = 4;

    public const float BattleProfileWidth = 72;
    public const float BattleProfileHeight = 32;
    public const float BattleProfileOffsetX = 4;
    public const float BattleProfileOffsetY = 4;

    // Text is measured with a fixed character size.
    private const float CharWidth = 6;
    private const float LineHeight = 8;

    public static TextureAtlas Icons;

    /// <summary>
    /// Each entry already includes the offsets of the groups beneath it.
    /// </summary>
    private static readonly Stack<Vector2> s_groups = new Stack<Vector2>();

    public static float Scale
    {
        // The largest uniform scale at which 320 by 240 fits the screen. Example: 1280 by 720
        // gives min(4, 3) = 3.
        get { return Mathf.Min(Screen.width / 320f, Screen.height / 240f); }
    }

    public static Vector2 MousePosition
    {
        get
        {
            Vector3 mouse = Input.mousePosition;
            // Input.mousePosition counts y from the bottom but GUI counts from the top, so y is
            // flipped first.
            return RealScreenToGame(new Vector3(mouse.x, Screen.height - mouse.y, 0));
        }
    }

    public static Vector2 GroupOffset
    {
        get { return s_groups.Count > 0 ? s_groups.Peek() : Vector2.zero; }
    }

    public static ButtonInfo OkButton
    {
        get { return CreateButtonInfo("Ok", string.Empty, IconTypes.Ok, KeyCommand.Ok); }
    }

    public static ButtonInfo CancelButton
    {
        get { return CreateButtonInfo("Cancel", string.Empty, IconTypes.None, KeyCommand.Cancel); }
    }

    public static void Setup()
    {
        GUI.color = Color.white;
    }

    public static Vector3 RealScreenToGame(Vector3 position)
    {
        float scale = Scale;
        // The scaled screen is centred. Example: at 1280 by 720 with scale 3, the offsets are 160
        // and 0, so pixel (640, 360) maps to (160, 120).
        float offsetX = (Screen.width - 320 * scale) * 0.5f;
        float offsetY = (Screen.height - 240 * scale) * 0.5f;
        return new Vector3((position.x - offsetX) / scale, (position.y - offsetY) / scale, position.z);
    }

    public static bool GetMouseButtonUp(int button)
    {
        return Event.current.type == EventType.MouseUp && Event.current.button == button;
    }

    public static void Click()
    {
        // The click sound: there is no clip or audio output here, so it plays nothing.
    }

    public static Rect Label(float x, float y, string text)
    {
        return Label(x, y, text, TextAlignment.Left);
    }

    public static Rect Label(float x, float y, string text, TextAlignment alignment)
    {
        // Tags are stripped only for measuring; GUI.Label still gets the original text. Example:
        // "HP 5/10" is 7 characters, so it is 42 wide and 8 high, and centred on x 100 it starts
        // at 79.
        string[] lines = StripTags(text).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Math.Max(longest, line.Length);
        }
        float width = longest * CharWidth;
        if (alignment == TextAlignment.Center)
        {
            x -= width * 0.5f;
        }
        else if (alignment == TextAlignment.Right)
        {
            x -= width;
        }
        return Label(new Rect(x, y, width, lines.Length * LineHeight), text);
    }

    public static Rect Label(Rect rect, string text)
    {
        GUI.Label(rect, text);
        return rect;
    }

    public static float MeasureTextHeight(string text, float width)
    {
        // Greedy word wrap. Example: at width 60 a line holds 10 characters, so "aaa bbbb cc dd"
        // breaks before cc and measures 2 lines, or 16. Empty text counts as one line, and a word
        // longer than a line is not split.
        int perLine = Math.Max(1, (int)(width / CharWidth));
        int lines = 0;
        foreach (string paragraph in StripTags(text).Split('\n'))
        {
            int used = 0;
            lines++;
            foreach (string word in paragraph.Split(' '))
            {
                if (used > 0 && used + 1 + word.Length > perLine)
                {
                    lines++;
                    used = 0;
                }
                used += (used > 0 ? 1 : 0) + word.Length;
            }
        }
        return lines * LineHeight;
    }

    private static string StripTags(string text)
    {
        return Regex.Replace(text ?? string.Empty, "<[^>]*>", string.Empty);
    }

    public static Rect CenterRect(float width, float height, float boxWidth, float boxHeight)
    {
        return new Rect((boxWidth - width) * 0.5f, (boxHeight - height) * 0.5f, width, height);
    }

    public static bool Button(float x, float y, ButtonInfo info)
    {
        return Button(x, y, info, ButtonOptions.Normal);
    }

    public static bool Button(float x, float y, ButtonInfo info, bool enabled)
    {
        return Button(x, y, info, enabled ? ButtonOptions.Normal : ButtonOptions.Disabled);
    }

    public static bool Button(float x, float y, ButtonInfo info, ButtonOptions options)
    {
        // Every button is drawn with its background, so ForceBackground needs nothing more.
        bool enabled = ((options | info.Options) & ButtonOptions.Disabled) == 0;
        Rect rect = new Rect(x, y, ButtonWidth, ButtonHeight);
        bool wasEnabled = GUI.enabled;
        // The button is disabled when Disabled is set in the call's options or in info.Options, or
        // when GUI.enabled is already false. GUI.enabled is restored after drawing.
        GUI.enabled = wasEnabled && enabled;
        bool clicked = GUI.Button(rect, info.Name);
        TextureAtlasEntry icon = info.HasIcon ? info.TextureEntry : null;
        if (icon != null)
        {
            Rect bounds = CenterRect(icon.Rect.width, icon.Rect.height, ButtonWidth, ButtonHeight);
            GUI.DrawTextureWithTexCoords(new Rect(x + bounds.x, y + bounds.y, bounds.width, bounds.height), info.AtlasTexture.Texture, icon.UvRect);
        }
        GUI.enabled = wasEnabled;

        // This check looks only at the button's own options, not at the outer GUI.enabled. Use()
        // marks the event as used, so a second button with the same key in the same pass does not
        // fire as well.
        if (enabled && info.Key != KeyCommand.None && Event.current.type == EventType.KeyDown
            && Event.current.keyCode == (info.Key == KeyCommand.Ok ? KeyCode.Return : KeyCode.Escape))
        {
            Event.current.Use();
            clicked = true;
        }

        if (!string.IsNullOrEmpty(info.ToolInfo))
        {
            ToolTipUI.SetToolTip(rect, info.ToolInfo);
        }
        return clicked;
    }

    public static bool TextButton(Rect rect, string text, bool enabled)
    {
        bool wasEnabled = GUI.enabled;
        GUI.enabled = wasEnabled && enabled;
        bool clicked = GUI.Button(rect, text);
        GUI.enabled = wasEnabled;
        return clicked && enabled;
    }

    public static ButtonInfo CreateButtonInfo(string name, IconTypes icon)
    {
        // The name also serves as the tooltip, and no key is bound.
        return CreateButtonInfo(name, name, icon, KeyCommand.None);
    }

    public static ButtonInfo CreateButtonInfo(string name, string toolInfo, IconTypes icon, KeyCommand key)
    {
        return new ButtonInfo { Name = name, ToolInfo = toolInfo, IconType = icon, AtlasEntry = -1, Key = key };
    }

    public static TextureAtlasEntry FindIcon(IconTypes icon)
    {
        // Returns null when there is no atlas or for None. Otherwise it looks the icon up by its
        // enum name.
        return (Icons == null || icon == IconTypes.None) ? null : Icons.FindEntry(icon.ToString());
    }

    public static void BeginGroup(Rect rect)
    {
        GUI.BeginGroup(rect);
        // Nested groups add up: (10,10) and then (5,0) give an offset of (15,10). Each BeginGroup
        // needs its EndGroup, and an EndGroup with no open group throws from Stack.Pop.
        s_groups.Push(GroupOffset + new Vector2(rect.x, rect.y));
    }

    public static void EndGroup()
    {
        GUI.EndGroup();
        s_groups.Pop();
    }

    public static void DrawBattleProfile(Creature creature, float x, float y, bool showBox, bool showStats)
    {
        if (showBox)
        {
            GUI.Box(new Rect(x, y, BattleProfileWidth, BattleProfileHeight), string.Empty);
        }
        // The name and the two stat lines sit one LineHeight of 8 apart, inside the 72 by 32 box.
        Label(x + 4, y + 4, creature.Name);
        if (showStats)
        {
            Label(x + 4, y + 12, "HP " + creature.Stats.HP + "/" + creature.Stats.MaxHP);
            Label(x + 4, y + 20, "MP " + creature.Stats.MP + "/" + creature.Stats.MaxMP);
        }
    }
}
