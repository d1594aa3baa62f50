/*
 * A static on-screen log. AddMessage appends the text and its color to two parallel lists. Each
 * OnGUI pass draws the optional Status line and then the last four messages, aligned so the newest
 * ends near the foot of a 240-high screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageLog : MonoBehaviour
{
    private const int ShownMessages = 4;

    public static List<string> Messages = new List<string>();
    public static string Status = string.Empty;

    private static List<Color> s_colors = new List<Color>();

    public static void AddMessage(string text)
    {
        AddMessage(text, Color.white);
    }

    public static void AddMessage(string text, Color color)
    {
        Messages.Add(text);
        // Messages and s_colors must stay the same length, since OnGUI indexes both with the same
        // i; adding to Messages alone would make that lookup fail.
        s_colors.Add(color);
    }

    public static void ClearMessages()
    {
        Messages.Clear();
        s_colors.Clear();
    }

    public static void ClearStatus()
    {
        Status = string.Empty;
    }

    private void OnGUI()
    {
        GameUI.Setup();
        int first = Mathf.Max(0, Messages.Count - ShownMessages);
        // Example: with 6 messages, first is 2 and y = 236 - 5 * 8 = 196, so Status sits at 196
        // and the four messages at 204, 212, 220 and 228.
        float y = 236 - (Messages.Count - first + 1) * 8;
        if (Status != string.Empty)
        {
            GameUI.Label(4, y, Status);
        }
        for (int i = first; i < Messages.Count; i++)
        {
            y += 8;
            GUI.color = s_colors[i];
            GameUI.Label(4, y, Messages[i]);
        }
        GUI.color = Color.white;
    }
}
