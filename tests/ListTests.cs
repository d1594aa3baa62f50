/*
 * Exercises immediate-mode GUI helpers by rendering real frames. Show adds a Drawer whose OnGUI
 * calls GameUI.Setup and then the supplied delegate, and Host records each drawn control so that
 * Control, ClickOn and Host.Click can find and hit them. The list tests keep the first row, the
 * selection and the used item in fields, so that the same lambda sees values updated by earlier
 * frames. The updater tests write a local update folder, point UPDATE_URL at it, and reset
 * GameUpdater's static check flag through reflection so the check runs again. They then poll
 * frames until the expected dialog text appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class ListTests : GameTest
{
    private class Drawer : MonoBehaviour
    {
        /// <summary>
        /// This must be set before the next frame, because OnGUI calls it without a null check.
        /// </summary>
        public Action Draw;

        private void OnGUI()
        {
            GameUI.Setup();
            Draw();
        }
    }

    private static void Show(Action draw)
    {
        new GameObject("Drawer").AddComponent<Drawer>().Draw = draw;
        Host.Frame();
    }

    private static void Hover(float x, float y)
    {
        // A MouseDrag event moves the mouse position without clicking, which is used to show or
        // hide tooltips.
        Host.Frame(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(x, y) });
    }

    [Fact]
    public void DrawInventoryShowsHeadersFormattedRowsAndToolTips()
    {
        StartMainMenu();
        // The Item column is 60 wide and all others are 30.
        var columns = new[] { "Item", "Cost", "Value", "ATK", "DEF" }.Select(n => new HeaderColumn { Name = n, Width = n == "Item" ? 60 : 30 }).ToArray();
        var items = new List<Item>
        {
            new EquippableItem { Name = "Sword", Price = 30, State = { Attack = 5 }, Modifiers = { "a" } },
            new Item { Name = "Potion of Lasting Life", Price = 2 },
            new EquippableItem { Name = "Shield", Price = 9, State = { Defense = 3 }, Modifiers = { "a", "b" } },
            new EquippableItem { Name = "Crown", Modifiers = { "a", "b", "c" } },
        };
        int first = 0;
        // The tooltip hook returns text by row index, and only row 1, the potion, has one.
        GameUIEx.DrawListToolTip = i => i == 1 ? "Heals" : string.Empty;
        Show(() => GameUIEx.DrawInventory(new Rect(20, 20, 200, 100), columns, items, ref first, -1, null, null, i => true, null));
        Hover(40, 60);
        // Contents start 6 pixels inside the rect at 20,20. The header is 12 high, so rows begin
        // at y 38.
        Assert.Equal(new Rect(26, 26, 60, 12), Control("Label", "Item").Rect);
        Assert.Equal(new Rect(26, 38, 60, 8), Control("Label", "<color=#ffff00ff>Sword</color>").Rect);
        // The long potion name gets a 24-high row against the Sword's 8, so Shield starts at 46 +
        // 24 = 70 and Crown at 78.
        Assert.Equal(new Rect(26, 46, 60, 24), Control("Label", "Potion of Lasting Life").Rect);
        Assert.Equal(70, Control("Label", "<color=#00ffffff>Shield</color>").Rect.y);
        Assert.Equal(78, Control("Label", "<color=#ff00ffff>Crown</color>").Rect.y);
        // The cells right of the Item column for Sword, Potion and Shield are right-aligned in
        // fixed widths. A zero attack or defence is drawn as an empty string.
        Assert.Equal(new[] { "   30", "   10", "  5", "", "    2", "    0", "", "", "    9", "    3", "", "  3" }, Host.Drawn.Where(c => c.Kind == "Label" && c.Rect.x > 80 && c.Rect.y > 30 && c.Rect.y < 78).Select(c => c.Text));
        // Name colour follows the modifier count: none gives green, one yellow, two cyan and three
        // magenta.
        Assert.Equal(Color.green, Control("Label", "Potion of Lasting Life").Color);
        Assert.NotNull(Control("Box", "Heals"));
        Assert.Null(Control("Style", null));
        // Hovering at y 40 is over the Sword row, which has no tooltip, so the Heals box goes
        // away.
        Hover(40, 40);
        Assert.Null(Control("Box", "Heals"));
    }

    /// <summary>
    /// Ten rows named "#0" to "#9", with -1 meaning nothing is selected.
    /// </summary>
    private List<string> m_items = Enumerable.Range(0, 10).Select(i => "#" + i).ToList();
    private GameUIEx.ListOptions m_options;
    private int m_first;
    private int m_selected = -1;
    private string m_used;

    private void ShowList()
    {
        StartMainMenu();
        var columns = new[] { new HeaderColumn { Name = "Name", HideName = true, Width = 60 } };
        // "#2" is the only inactive row. The select callback stores the index, and the use
        // callback records the item.
        Show(() => GameUIEx.DrawList(m_options, new Rect(10, 10, 100, 60), columns, (c, s) => s, null, m_items, ref m_first, m_selected, null, i => m_selected = i, s => s != "#2", s => m_used = s));
    }

    private static int Top()
    {
        // Reads the digit of the first drawn "#" label, the top visible row, which works only
        // while names have one digit.
        return Host.Drawn.First(c => c.Kind == "Label" && c.Text.StartsWith("#")).Text[1] - '0';
    }

    [Fact]
    public void DrawListScrollsByButtonsAndTrackUnlessInactive()
    {
        ShowList();
        Assert.Equal(2, Host.Drawn.Count(c => c.Kind == "Style"));
        // The first row is at y 16 and rows are 8 high, so "#6" is past the visible area.
        Assert.Equal(16, Control("Label", "#0").Rect.y);
        Assert.Null(Control("Label", "#6"));
        // x 116 is the scroll strip to the right of the 100-wide list. A click near its bottom
        // scrolls one row, and a click at y 50 on the track jumps the top to 4, which brings "#9"
        // into view.
        Host.Click(116, 60);
        Assert.Equal(1, Top());
        Host.Click(116, 50);
        Assert.Equal(4, Top());
        Assert.NotNull(Control("Label", "#9"));
        Host.Click(116, 20);
        Assert.Equal(3, Top());
        // With Inactive set, the same scroll click leaves the top row at 3.
        m_options = GameUIEx.ListOptions.Inactive;
        Host.Click(116, 20);
        Assert.Equal(3, Top());
    }

    [Fact]
    public void DrawListSelectsThenUsesActiveRowsUnlessInactive()
    {
        ShowList();
        // With rows 8 high from y 16, y 28 is in row 1. The first click selects the row, and a
        // second click on the selected row uses it.
        Host.Click(30, 28);
        Assert.Equal(1, m_selected);
        Assert.Equal(Color.yellow, Control("Label", "#1").Color);
        Assert.Null(m_used);
        Host.Click(30, 28);
        Assert.Equal("#1", m_used);
        // y 36 lands on the inactive "#2": the selection stays at 1 and that row draws grey.
        Host.Click(30, 36);
        Assert.Equal(1, m_selected);
        Assert.Equal(Color.gray, Control("Label", "#2").Color);
        m_options = GameUIEx.ListOptions.Inactive;
        // An Inactive list ignores the click on row 0 and draws every row grey.
        Host.Click(30, 20);
        Assert.Equal(1, m_selected);
        Assert.Equal(Color.gray, Control("Label", "#0").Color);
    }

    [Fact]
    public void TreasureDescriptionHeaderIndexAndButtonStrip()
    {
        var items = new List<Item> { new Item { Name = "Potion x3", BaseName = "Potion", Stackable = true }, new EquippableItem { Name = "Sword", Modifiers = { "a" } } };
        // Lines come in a fixed order: XP, Gold, Crystal, then items. A stackable item shows its
        // BaseName, and an equippable one is coloured by its modifier count.
        Assert.Equal("50 XP\n10 Gold\n3 Crystal\nPotion\n<color=#ffff00ff>Sword</color>\n", GameUIEx.GetTreasureDescription(new TownResources { Gold = 10, Crystal = 3 }, items, 50));
        Assert.Equal(string.Empty, GameUIEx.GetTreasureDescription(new TownResources(), null, 0));
        var columns = new[] { new HeaderColumn { Width = 30 }, new HeaderColumn { Width = 40 } };
        // In a rect starting at x 10, x 45 falls in the 30-wide first column and x 50 in the
        // 40-wide second, while 5 and 90 lie outside both.
        Assert.Equal(new[] { -1, 0, 1, -1 }, new[] { 5, 45, 50, 90 }.Select(x => GameUIEx.GetHeaderIndex(new Rect(10, 10, 100, 50), columns, new Vector2(x, 20))));
        // y 70 is below the 50-high rect, so no header index is found.
        Assert.Equal(-1, GameUIEx.GetHeaderIndex(new Rect(10, 10, 100, 50), columns, new Vector2(45, 70)));
        StartMainMenu();
        string clicked = null;
        Show(() => GameUIEx.ButtonStrip(new Rect(60, 190, 200, 40), new[] { "A", "B", "C" }.Select(n => GameUI.CreateButtonInfo(n, IconTypes.None)), b => clicked = b.Name));
        // Three 24-wide buttons spaced 28 apart span 80 pixels, centred in the 200-wide rect: 60 +
        // (200 - 80) / 2 = 120. The vertical offset is 190 + (40 - 24) / 2 = 198.
        Assert.Equal(new Rect(120, 198, 24, 24), Control("Button", "A").Rect);
        Assert.Equal(176, Control("Button", "C").Rect.x);
        ClickOn("Button", "B");
        Assert.Equal("B", clicked);
    }

    // The main menu as the program starts it with UPDATE_URL pointing at a local folder.
    private GameObject StartUpdater(string version)
    {
        string server = Directory.CreateDirectory(Path.Combine(Folder, "server")).FullName + "/";
        // The version file holds the version, the base URL, the patch name and then note lines;
        // the notes reappear in the dialog.
        File.WriteAllText(server + "version_win.txt", version + "\nfile://" + server + "\npatch.zip\nFixes\nMore maps\n");
        File.WriteAllBytes(server + "patch.zip", new byte[] { 1, 2, 3 });
        Environment.SetEnvironmentVariable("UPDATE_URL", "file://" + server);
        typeof(GameUpdater).GetField("s_versionChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        StartMainMenu();
        // The variable is cleared once the menu has started, so later tests start without it.
        Environment.SetEnvironmentVariable("UPDATE_URL", null);
        return GameObject.Find("GameUpdater");
    }

    private static bool DialogShown()
    {
        return GameObject.FindSceneObjectsOfType(typeof(AdventureDialogUI)).Length > 0;
    }

    private static void Until(Func<bool> done)
    {
        // Gives up silently after 200 tries of about 5 ms each, leaving the asserts that follow to
        // fail.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Thread.Sleep(5);
            Host.Frame();
        }
    }

    [Fact]
    public void UpdaterDownloadsPatchThenClosesDialogWhenPatcherFails()
    {
        StartUpdater("1.1");
        Until(() => Control("Label", "Update Avaialable") != null);
        Assert.NotNull(Control("Label", "A new version is available.\n\nCurrent Version 1.0\nNew Version     1.1\n\nDo you wish to download?\n\nFixes\nMore maps"));
        ClickOn("Button", "Ok");
        Until(() => Control("Label", "Download Complete\n\nClick to begin patching...") != null);
        // The downloaded copy is the only patch.zip under Folder outside the server directory, and
        // it must match the three written bytes.
        string patch = Directory.GetFiles(Folder, "patch.zip", SearchOption.AllDirectories).Single(f => !f.Contains("server"));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(patch));
        ClickOn("Button", "Ok");
        // When patching fails after the second Ok, the dialog closes and no quit is requested.
        Assert.False(Host.QuitRequested);
        Assert.False(DialogShown());
    }

    [Fact]
    public void UpdaterReportsAFailedDownloadAndWritesNoPatch()
    {
        StartUpdater("1.1");
        // The patch is deleted after the version file is written, so the update is offered but its
        // download fails.
        File.Delete(Path.Combine(Folder, "server", "patch.zip"));
        Until(() => Control("Label", "Update Avaialable") != null);
        ClickOn("Button", "Ok");
        Until(() => Host.Drawn.Any(c => c.Kind == "Label" && c.Text.StartsWith("Download Failed")));
        Assert.Empty(Directory.GetFiles(Folder, "patch.zip", SearchOption.AllDirectories));
        ClickOn("Button", "Ok");
        Assert.False(DialogShown());
    }

    [Fact]
    public void UpdaterWithSameVersionClosesWithoutDialog()
    {
        GameObject updater = StartUpdater("1.0");
        // !updater uses Unity's destroyed-object check. With a version equal to the current one,
        // the updater removes itself and only logs.
        Until(() => !updater);
        Assert.False(updater);
        Assert.Contains("Version Up To Date 1.0\n", Host.Log);
        Assert.False(DialogShown());
    }
}
