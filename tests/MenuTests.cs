/*
 * Drives the main menu and the settings dialog through clicks at screen positions and on named
 * buttons. It then checks FlowController, the loaded level, PlayerPrefs, save files and the Host
 * log. Shown looks for a sprite name in the front sprites, and OpenSettings clicks Game Settings
 * and renders a frame so that the dialog is drawn before the next lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private static bool Shown(string sprite)
    {
        // The name must follow a quote, so only sprite names at the start of a quoted string
        // match.
        return Scenes.FrontSprites().Any(s => s.Contains("\"" + sprite));
    }

    private static void OpenSettings()
    {
        ClickOn("Button", "Game Settings");
        Host.Frame();
    }

    [Fact]
    public void NewGameInASlotCreatesAWorldOfTheSliderSizeAndLoadsIntro()
    {
        StartMainMenu();
        // These clicks pick the new-game entry, a slot and the far end of the size slider. The
        // asserts show they land on slot 3 and Huge.
        Host.Click(150, 105);
        Host.Click(200, 100);
        Host.Click(216, 96);
        Assert.NotNull(Control("Label", "Huge. You have been warned."));
        ClickOn("Button", "Create World");
        Assert.Equal(3, FlowController.Instance.SaveSlot);
        Assert.Equal(GameWorldSize.Huge, FlowController.Instance.WorldSettings.WorldSize);
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void ContinueAndLoadShowOnlyWithTheLastSlotsFileAndLoadListsIt()
    {
        StartGame();
        SaveLoadXml.SaveGame(2);
        // With slot 2's file moved away, neither Continue nor Load is shown, and moving it back
        // brings both.
        File.Move("game_2.game", "kept");
        StartMainMenu();
        Assert.False(Shown("continue") || Shown("loadgame"));
        File.Move("kept", "game_2.game");
        StartMainMenu();
        Assert.True(Shown("continue") && Shown("loadgame"));
        Host.Click(150, 145);
        Assert.Null(Control("Button", "Empty Slot"));
        // A load button's caption is "Game" plus the save file's first line, its header.
        ClickOn("Button", "Game\n" + File.ReadLines("game_2.game").First());
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.True(FlowController.Instance.LoadGame);
        Assert.Equal(2, FlowController.Instance.SaveSlot);
    }

    [Fact]
    public void SettingsButtonOpensTheDialogWithKeyboardAndAfterOkTheMenuAnswers()
    {
        StartMainMenu();
        OpenSettings();
        Assert.NotNull(Control("Label", "Settings"));
        Assert.Null(Control("Button", "Game Settings"));
        ClickOn("Button", "Keyboard");
        Rect bug = Control("Button", "Bug").Rect;
        // Hovering over the Bug button shows its tooltip box.
        Host.Frame(new Event { type = EventType.MouseDrag, mousePosition = new Vector2(bug.x + 4, bug.y + 4) });
        Assert.NotNull(Control("Box", "Send Bug Report"));
        // The menu is expected to answer new-game clicks again after the dialog closes with Ok.
        Host.Click(160, 190);
        ClickOn("Button", "Ok");
        Host.Click(150, 105);
        Assert.NotNull(Control("Button", "Empty Slot"));
    }

    [Fact]
    public void SettingsStoreTheSliderAndSaveWritesTheSlot()
    {
        StartGame();
        FlowController.Instance.SaveSlot = 3;
        OpenSettings();
        Rect r = Host.Drawn.First(c => c.Kind == "HorizontalSlider").Rect;
        // A click a quarter along the slider stores Volume as 0.25, compared to 3 decimals.
        Host.Click(r.x + r.width / 4, r.y + 1);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"), 3);
        ClickOn("Button", "Save");
        Assert.True(File.Exists("game_3.game"));
    }

    [Theory]
    [InlineData(false, MissionType.Clear, false)]
    [InlineData(true, MissionType.Clear, true)]
    [InlineData(true, MissionType.ClearMini, false)]
    public void SaveAndLoadOnlyInTheGameOutsideTheMiniMission(bool inGame, MissionType mission, bool enabled)
    {
        // Save and Load are enabled only in a game whose mission is not ClearMini.
        if (inGame)
        {
            StartGame();
            GameObject.Find("AdventureManager").GetComponent<MissionManager>().CurrentMission = mission;
        }
        else
        {
            StartMainMenu();
        }
        OpenSettings();
        Assert.Equal(enabled, Control("Button", "Save").Enabled);
        Assert.Equal(enabled, Control("Button", "Load").Enabled);
    }

    [Fact]
    public void BugReportFromTheMainMenuAndInAnAdventureAndQuit()
    {
        // With no world, the bug report URL carries world 0 and size Tiny, and time played stays
        // 0.
        Game.World = null;
        StartMainMenu();
        OpenSettings();
        ClickOn("Button", "Bug");
        Assert.Contains(Host.Log, line => line.StartsWith("OpenURL: ") && line.EndsWith("?version=1.0&world=0&worldSize=Tiny"));
        Assert.Equal(0, Game.Stats.TimePlayed);
        StartGame();
        Game.World.GenerationSettings = new GameWorldSettings { Id = 42, WorldSize = GameWorldSize.Large };
        // Loading a dungeon with seed 7 in world 42 adds dungeonType and dungeonId to the URL.
        GameObject.Find("WorldUI").GetComponent<WorldUI>().LoadDungeon(new List<WorldParty>(), 0, new DungeonWorldObject { Seed = 7 });
        Host.Frame();
        OpenSettings();
        ClickOn("Button", "Bug");
        ClickOn("Button", "Quit");
        Assert.Contains(Host.Log, line => line.StartsWith("OpenURL: ") && line.EndsWith("?version=1.0&world=42&worldSize=Large&dungeonType=Crypt&dungeonId=7"));
        // No exception is logged across the report and Quit, and Quit sets QuitRequested.
        Assert.DoesNotContain(Host.Log, line => line.Contains("Exception"));
        Assert.True(Host.QuitRequested);
    }
}
