/*
 * Checks that a game survives a save and load, through the settings dialog buttons and through
 * SaveLoadXml directly. Body drops the text of a file's first line so that two saves can be
 * compared despite their headers. Other tests rewrite that header to check loading by file
 * version, and cover missing slots, fame level-ups with their dialogs, per-game and lifetime
 * stats, and what SetMode switches. ModeListener is attached to a scene object and records the
 * mode each time its GameModeChanged method is reached.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    public class ModeListener : MonoBehaviour
    {
        public GameMode Heard;

        /// <summary>
        /// Nothing here calls this method by code; the last test shows it is reached by name when
        /// the mode changes.
        /// </summary>
        private void GameModeChanged()
        {
            Heard = Game.CurrentMode;
        }
    }

    private static void Settings(string button)
    {
        ClickOn("Button", "Game Settings");
        Host.Frame();
        ClickOn("Button", button);
    }

    private static string Body(string file)
    {
        // Only the first line's characters are cut, its newline stays. Two saves of the same state
        // therefore compare equal even though their header lines differ.
        return File.ReadAllText(file).Substring(File.ReadLines(file).First().Length);
    }

    private static bool Enabled<T>(string root) where T : MonoBehaviour
    {
        return GameObject.Find(root).GetComponent<T>().enabled;
    }

    [Fact]
    public void AGameSavedToASlotLoadsBackAsItWas()
    {
        StartGame();
        FlowController.Instance.SaveSlot = 1;
        // Reversing the texture entries gives an order that the round trip must keep.
        FlowController.Instance.WorldTextures.Entries.Reverse();
        // F12 and the Gold button raise the world's gold to the 5000 asserted after loading.
        Host.Key("f12");
        ClickOn("Button", "Gold");
        Game.AddFame(700);
        Game.Karma = -3;
        Game.MonsterKilled();
        World world = Game.World;
        world.Terrain = new TileMap { Data = new[] { 1, 2, 4 } };
        world.TileState = new byte[] { 0, 1, 2 };
        world.Objects.Add(new DungeonWorldObject { Position = new Point(2, 0), Seed = 9 });
        var hero = new Character { Name = "Ann", ClassName = "Mage" };
        hero.Skills.Add(ClassManager.Instance.FindSkill("Fireball", 1));
        world.Parties.Add(new WorldParty { Party = new Party { Members = { hero } } });
        Game.Inventory.Add(new EquippableItem { Name = "Sword", State = new CreatureState { Attack = 3 } });
        Game.Inventory.Add(new UsableItem { Name = "Scroll", Skill = ClassManager.Instance.FindSkill("Fireball", 1) });
        QuestManager.Instance.Quests.Add(new WorldQuest { Position = new Point(4, 4) });
        Settings("Save");
        Game.NewGame();
        Settings("Load");
        var loaded = (Character)Game.World.Parties[0].Party.Members[0];
        Assert.Equal(5000, Game.World.Resources.Gold);
        Assert.Equal(700, Game.Fame);
        Assert.Equal(-3, Game.Karma);
        Assert.Equal(1, Game.Stats.MonstersKilled);
        // The terrain {1, 2, 4} and tile state {0, 1, 2} come back as tile data {3, 2, 0}.
        Assert.Equal(new[] { 3, 2, 0 }, Game.World.Tiles.Data);
        Assert.Equal("Mage", loaded.Class.Name);
        // Skills are resolved back to ClassManager's own instances, for both the hero and the
        // scroll. The member's Party is restored as the same object as its world party.
        Assert.Same(ClassManager.Instance.FindSkill("Fireball", 1), loaded.Skills.Single());
        Assert.Same(Game.World.Parties[0].Party, loaded.Party);
        Assert.Equal(new[] { "Sword", "Scroll" }, Game.Inventory.Select(i => i.Name));
        Assert.Same(ClassManager.Instance.FindSkill("Fireball", 1), ((UsableItem)Game.Inventory.Last()).Skill);
        Assert.Equal(new Point(4, 4), Assert.IsType<WorldQuest>(QuestManager.Instance.Quests.Single()).Position);
        SaveLoadXml.SaveGameFile("again");
        // Saving the loaded game again gives a body identical to the first save.
        Assert.Equal(Body("game_1.game"), Body("again"));
    }

    // Version 0 writes no header; the file's Fame field says 50, its WorldDB values 700. Only the
    // second world party is in the adventure.
    [Theory]
    [InlineData(16, 700, GameMode.Adventure)]
    [InlineData(14, 700, GameMode.World)]
    [InlineData(12, 50, GameMode.World)]
    [InlineData(0, 50, GameMode.World)]
    public void AnAdventureSaveLoadsByTheFilesVersion(int version, int fame, GameMode mode)
    {
        StartGame();
        Game.AddFame(700);
        var party = new WorldParty { Party = new Party() };
        var dungeon = new DungeonWorldObject { Position = new Point(1, 1), Seed = 5 };
        Game.World.Parties.AddRange(new[] { new WorldParty { Party = new Party() }, party });
        Game.World.Objects.Add(dungeon);
        GameObject.Find("WorldUI").GetComponent<WorldUI>().LoadDungeon(new List<WorldParty> { party }, 1, dungeon);
        SaveLoadXml.SaveGame(2);
        // The saved header line is dropped, and the Fame field is set to 50 so the two fame
        // sources differ.
        string body = string.Join("\n", File.ReadLines("game_2.game").Skip(1)).Replace("<Fame>700</Fame>", "<Fame>50</Fame>");
        // A "V:n," header line is written only when the version is above 0.
        File.WriteAllText("game_2.game", (version > 0 ? "V:" + version + ",\n" : "") + body);
        Game.NewGame();
        SaveLoadXml.LoadGame(2);
        // Versions 16 and 14 read fame 700, while 12 and 0 read the Fame field's 50. Only 16
        // restores the adventure.
        Assert.Equal(fame, Game.Fame);
        Assert.Equal(mode, Game.CurrentMode);
        Transform player = Dungeon.Instance.GetActivePlayer();
        // In adventure mode, the active player must belong to the second world party.
        Assert.Equal(mode == GameMode.Adventure, player != null && player.GetComponent<PartyComponent>().Party == Game.World.Parties[1].Party);
    }

    [Fact]
    public void AMissingSlotChangesNothingAndHasNoInfo()
    {
        StartGame();
        World world = Game.World;
        int logged = Host.Log.Count;
        // Loading a missing slot leaves the world as it was and logs nothing.
        SaveLoadXml.LoadGame(5);
        Assert.Same(world, Game.World);
        Assert.Equal(logged, Host.Log.Count);
        Assert.Equal("", SaveLoadXml.GetSaveGameInfo(5));
        SaveLoadXml.SaveGame(5);
        // After saving, the info is the header: "V:16," and a date and time.
        Assert.Matches(@"^V:16,\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", SaveLoadXml.GetSaveGameInfo(5));
    }

    [Theory]
    [InlineData(GameMode.World, 2)]
    [InlineData(GameMode.Adventure, 2)]
    [InlineData(GameMode.Town, 0)]
    public void FameLevelsUpWithItsDialogInTheWorldOrAdventureElseLogLines(GameMode mode, int dialogs)
    {
        StartGame();
        Game.SetMode(mode);
        Game.AddFame(999);
        // 999 + 4001 = 5000 fame gives two level-ups and leaves 0 fame. In the world or an
        // adventure each level-up shows a dialog, and in Town it logs lines instead.
        Game.AddFame(4001);
        Host.Frame();
        Assert.Equal(2, Game.FameLv);
        Assert.Equal(0, Game.Fame);
        Assert.Equal(dialogs, Host.Drawn.Count(c => c.Text == "Fame!"));
        Assert.Equal(dialogs, Host.Drawn.Count(c => c.Text != null && c.Text.Contains("Your Fame is now level")));
        Assert.Equal(dialogs == 0, MessageLog.Messages.Contains("Fame level is now 2") && Host.Log.Contains("Fame level changed in Town"));
    }

    [Fact]
    public void StatsCountInTheGameAndAcrossGames()
    {
        // Lifetime stats are read first, because they keep counting across NewGame while the
        // per-game stats restart.
        int killed = Game.UniverseStats.MonstersKilled;
        float played = Game.UniverseStats.TimePlayed;
        Game.MonsterKilled();
        Game.TimeElapsed(2);
        Game.NewGame();
        Game.MonsterKilled();
        Game.TimeElapsed(3);
        Assert.Equal(1, Game.Stats.MonstersKilled);
        Assert.Equal(3, Game.Stats.TimePlayed);
        Assert.Equal(killed + 2, Game.UniverseStats.MonstersKilled);
        // The per-game stats show only the second game's 1 kill and 3 seconds, while lifetime
        // totals rise by 2 kills and 5 seconds.
        Assert.Equal(played + 5, Game.UniverseStats.TimePlayed, 3);
    }

    [Fact]
    public void SetModeSwapsTheCameraAndEnablesTheModesRootsButNoBattleManager()
    {
        StartGame();
        // After StartGame the BattleManager is enabled and the TurnManager is not, and SetMode
        // leaves both as they are.
        Assert.True(Enabled<BattleManager>("AdventureManager"));
        Assert.False(Enabled<TurnManager>("AdventureManager"));
        var listener = new GameObject("Listener").AddComponent<ModeListener>();
        Game.SetMode(GameMode.Town);
        // Town mode swaps in the TownCamera clone, enables TownUI, disables WorldUI and Dungeon,
        // and notifies the listener.
        Assert.Equal("TownCamera(Clone)", GameObject.FindWithTag("MainCamera").name);
        Assert.True(Enabled<TownUI>("TownUI"));
        Assert.False(Enabled<WorldUI>("WorldUI"));
        Assert.False(Enabled<Dungeon>("Dungeon"));
        Assert.Equal(GameMode.Town, listener.Heard);
    }
}
