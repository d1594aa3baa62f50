/*
 * A tooltip that lives one frame at a time. Controls call SetToolTip with their rect on each GUI
 * pass, and the last call whose rect holds the mouse wins. This component's OnGUI draws that text
 * on top during Repaint and then clears it, so a tooltip stays only while something keeps setting
 * it.
 */
using UnityEngine;

public class ToolTipUI : MonoBehaviour
{
    private const float Width = 120;

    private static string s_toolTip;

    public static void SetToolTip(Rect rect, string text)
    {
        Vector2 offset = GameUI.GroupOffset;
        // Shifts the rect by the current group offset, so it is in the same screen coordinates as
        // the mouse.
        rect.x += offset.x;
        rect.y += offset.y;
        if (rect.Contains(GameUI.MousePosition))
        {
            s_toolTip = text;
        }
    }

    private void OnGUI()
    {
        // A low depth draws this GUI above components with a higher depth.
        GUI.depth = -1000;
        if (Event.current.type != EventType.Repaint || string.IsNullOrEmpty(s_toolTip))
        {
            return;
        }
        GameUI.Setup();
        Vector2 mouse = GameUI.MousePosition;
        float height = GameUI.MeasureTextHeight(s_toolTip, Width - 8) + 8;
        // Keeps the 120-wide box inside a 320-wide screen: a mouse at x 250 puts the box at 200
        // rather than 258.
        float x = Mathf.Min(mouse.x + 8, 320 - Width);
        // Flips the box above the mouse when it would run past 240: with mouse y 230 and height
        // 20, 230 + 12 + 20 = 262 > 240, so y = 230 - 4 - 20 = 206.
        float y = mouse.y + 12 + height > 240 ? mouse.y - 4 - height : mouse.y + 12;
        GUI.Box(new Rect(x, y, Width, height), s_toolTip);
        s_toolTip = null;
    }
}
