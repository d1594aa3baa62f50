/*
 * Exercises the game's dialog screens by driving a test host frame by frame and then querying the
 * controls it drew. Helpers build each dialog's prefab by hand with fixed rects and buttons, show
 * it through UIManager, and return the live instance. Tests then click by control text or by
 * screen point and check which labels appear, vanish or change. m_result is instance state shared
 * between the file-list helpers and their tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    private static ButtonInfo Button(string name)
    {
        return GameUI.CreateButtonInfo(name, IconTypes.None);
    }

    /// <summary>
    /// Builds a help dialog with a building tab and a class tab, shows it, and runs two frames so
    /// the tests can query what it draws.
    /// </summary>
    private HelpMenuUI ShowHelp()
    {
        StartGame();
        BuildingType[] types = BuildingType.GetTypes();
        var buildings = Host.Prefab("Buildings").AddComponent<BuildingHelpTab>();
        buildings.TabButton = Button("Buildings");
        buildings.BuildingArea = new Rect(130, 40, 60, 40);
        buildings.BuildingInfoRect = new Rect(50, 110, 220, 60);
        buildings.PrevButton = Button("Prev");
        buildings.NextButton = Button("Next");
        // One 16x16 atlas entry per building type, and one single-frame animation per type named
        // by its WorldIconName, so index i of the types maps to frame i.
        buildings.WorldTiles = new AnimatedTextureAtlas
        {
            Entries = types.Select(t => new TextureAtlasEntry { Rect = new Rect(0, 0, 16, 16) }).ToList(),
            Animations = types.Select((t, i) => new TextureAtlasAnimation { Name = t.WorldIconName, Frames = { i } }).ToList(),
        };
        var classes = Host.Prefab("Classes").AddComponent<ClassHelpTab>();
        classes.TabButton = Button("Classes");
        classes.ClassArea = buildings.BuildingArea;
        classes.ModeTabsRect = new Rect(50, 100, 100, 16);
        // Class info and the skill list share one rect, 50..250 by 120..200, which is why the
        // skills test filters labels by that vertical band.
        classes.ClassInfoRect = classes.SkillListRect = new Rect(50, 120, 200, 80);
        classes.PrevClassButton = buildings.PrevButton;
        classes.NextClassButton = buildings.NextButton;
        classes.PortraitAtlas = new AnimatedTextureAtlas();
        classes.SkillColumns = new[] { new HeaderColumn { Name = "Level", Width = 40 }, new HeaderColumn { Name = "Skills", Width = 150 } };
        var help = Host.Prefab("Help").AddComponent<HelpMenuUI>();
        help.TabTypes = new List<HelpTab> { buildings, classes };
        help = (HelpMenuUI)UIManager.ShowDialog(help);
        Host.Frame();
        Host.Frame();
        return help;
    }

    [Fact]
    public void HelpBrowsesBuildingsWithoutEmptyAndClosesOnOk()
    {
        HelpMenuUI help = ShowHelp();
        bool done = false;
        help.OnDone = () => done = true;
        // The building browse opens on type 1 (Tavern), not type 0, and Prev from it lands on
        // Market.
        Assert.NotNull(Control("Label", "Tavern"));
        Assert.NotNull(Control("TextArea", BuildingType.GetTypes()[1].Description));
        ClickOn("Button", "Prev");
        Assert.NotNull(Control("Label", "Market"));
        ClickOn("Button", "Next");
        Assert.NotNull(Control("Label", "Tavern"));
        // A fixed screen point rather than a named button; the asserts below show it completes the
        // dialog, fires OnDone and destroys it.
        Host.Click(291, 211);
        Assert.True(done);
        Assert.False(help);
        Assert.Null(Control("Label", "Tavern"));
    }

    [Fact]
    public void HelpClassTabSkipsBlankClassAndListsSkillsByLevel()
    {
        ShowHelp();
        ClickOn("Button", "Classes");
        Host.Frame();
        // The active tab's own button is shown disabled.
        Assert.False(Control("Button", "Classes").Enabled);
        Assert.Null(Control("Label", "Tavern"));
        Assert.NotNull(Control("Label", "Fighter"));
        Assert.NotNull(Control("TextArea", "Strong and tough."));
        ClickOn("Button", "Prev");
        Assert.NotNull(Control("Label", "Cleric"));
        ClickOn("Button", "Next");
        ClickOn("Button", "Next");
        ClickOn("Button", "Skills");
        // Headers come first, then one level/skill-list pair per row, and level 1's list is
        // wrapped in a grey color tag.
        Assert.Equal(new[] { "Level", "Skills", "1", "<color=#afafafff>Attack\nFireball</color>", "2", "Fireball\nHeal" },
            Host.Drawn.Where(c => c.Kind == "Label" && c.Rect.y > 120 && c.Rect.y < 200).Select(c => c.Text));
    }

    [Fact]
    public void BuildingShowsToolTipInTownAndIsSelectedOnClick()
    {
        StartGame();
        var town = GameObject.Find("TownUI").transform;
        AddBuilding(town, 0, 1);
        AddBuilding(town, -400, 0);
        // Before Town mode, hovering the Tavern shows no tooltip even after a frame.
        Host.Frame(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(160, 120) });
        Host.Frame();
        Assert.Null(Control("Box", "Recruit heroes"));
        Game.SetMode(GameMode.Town);
        Host.Frame();
        Assert.NotNull(Control("Box", "Recruit heroes"));
        Host.Frame(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(200, 120) });
        Host.Frame();
        // The second building sits at x = -400, so its rect starts at (1600 + 400) / 10 - 10 = 190
        // and the mouse at 200 falls inside it.
        Assert.NotNull(Control("Box", "Empty Lot"));
        // Point 100 lies outside both collider rects (150..170 and 190..210), so the click selects
        // nothing.
        Host.Click(100, 120);
        Assert.Null(Control("Label", "Tavern"));
        Host.Click(160, 120);
        Host.Frame();
        Assert.NotNull(Control("Label", "Tavern"));
        Assert.NotNull(Control("Label", BuildingType.GetTypes()[1].Description));
    }

    // A town scene's building: its collider holds the rect the town camera shows it in.
    private static void AddBuilding(Transform town, float x, int type)
    {
        var go = new GameObject("Building");
        go.transform.parent = town;
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.transform.localScale = new Vector3(20, 1, 20);
        go.AddComponent<BuildingUI>().Building = new Building { Type = BuildingType.GetTypes()[type] };
        // Mirrors the town camera's x mapping: for x = 0 the rect is 150..170 by 110..130, which
        // contains the mouse point (160, 120) used in the tests.
        go.AddComponent<Collider>().ScreenRect = new Rect((1600 - x) / 10 - 10, 110, 20, 20);
    }

    [Fact]
    public void ResultsListLinesAndOkReportsOk()
    {
        StartMainMenu();
        var results = Host.Prefab("Results").AddComponent<DungeonResultsUI>();
        results.Title = "Results";
        results.TitleArea = new Rect(40, 20, 240, 16);
        results.DialogArea = new Rect(40, 40, 228, 120);
        results.OptionsArea = new Rect(40, 170, 240, 40);
        results.Columns = new[] { new HeaderColumn { Name = "Line", HideName = true, Width = 200 } };
        results.Items = new List<string> { "Gold 50", "Found a sword" };
        string choice = null;
        ((DungeonResultsUI)UIManager.ShowDialog(results)).OnChoice = c => choice = c;
        Host.Frame();
        Assert.NotNull(Control("Label", "Results"));
        // Lines stack from the dialog area's top at 40: the first at 46, the next 8 below.
        Assert.Equal(46, Control("Label", "Gold 50").Rect.y);
        Assert.Equal(54, Control("Label", "Found a sword").Rect.y);
        ClickOn("Button", "Ok");
        Assert.Equal("Ok", choice);
        Assert.Null(Control("Label", "Gold 50"));
    }

    /// <summary>
    /// Set by the file dialog's callbacks to the chosen file name or "Cancel"; xUnit creates a
    /// fresh instance per test, so it starts null.
    /// </summary>
    private string m_result;

    private FileListUI ShowFiles()
    {
        var files = Host.Prefab("Files").AddComponent<FileListUI>();
        files.TitleRect = new Rect(40, 10, 240, 16);
        files.ListRect = new Rect(40, 30, 228, 60);
        files.MessageRect = new Rect(40, 155, 240, 16);
        files.ButtonRect = new Rect(40, 175, 240, 40);
        files.FilePath = Folder + "/saves";
        files.FileFilter = "*.sav";
        files = (FileListUI)UIManager.ShowDialog(files);
        // The callbacks are attached to the instance ShowDialog returns, not to the prefab
        // component.
        files.OnDone = () => m_result = Path.GetFileName(files.SelectedFile);
        files.OnCancel = () => m_result = "Cancel";
        Host.Frame();
        return files;
    }

    private void StartWithFiles()
    {
        StartMainMenu();
        Directory.CreateDirectory(Folder + "/saves");
        // c.txt does not match the *.sav filter, so it must not be listed.
        foreach (string name in new[] { "a.sav", "b.sav", "c.txt" })
        {
            File.WriteAllText(Folder + "/saves/" + name, name);
        }
    }

    [Fact]
    public void FileListShowsMatchingFilesAndOkChoosesSelected()
    {
        StartWithFiles();
        FileListUI files = ShowFiles();
        Assert.NotNull(Control("Label", "a.sav"));
        Assert.Null(Control("Label", "c.txt"));
        ClickOn("Label", "b.sav");
        // A single click only highlights the label in yellow and leaves m_result unset until Ok.
        Assert.Equal(Color.yellow, Control("Label", "b.sav").Color);
        Assert.Null(m_result);
        ClickOn("Button", "Ok");
        Assert.Equal("b.sav", m_result);
        // The dialog's Unity object is destroyed, so it converts to false.
        Assert.False(files);
    }

    [Fact]
    public void FileListCancelsAndSecondClickChoosesAtOnce()
    {
        StartWithFiles();
        FileListUI files = ShowFiles();
        ClickOn("Button", "Cancel");
        Assert.Equal("Cancel", m_result);
        Assert.False(files);
        files = ShowFiles();
        ClickOn("Label", "a.sav");
        // Clicking an already selected file chooses it at once, without Ok.
        ClickOn("Label", "a.sav");
        Assert.Equal("a.sav", m_result);
        Assert.False(files);
    }
}
