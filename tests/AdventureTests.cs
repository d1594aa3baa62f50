/*
 * Drives missions, rewards and the cheat overlay through the host loop. Enter starts a game, puts
 * two fighters in a party, loads a dungeon of the given mission and level at (2, 3), runs one
 * frame and returns the MissionManager on AdventureManager. Clear and Turn change dungeon state
 * and then run a frame, so objects are swept and Update and OnGUI have run before each assertion.
 * Results are read from the hero objects, Game and WorldDB, and from the labels left in
 * Host.Drawn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdventureTests : GameTest
{
    /// <summary>
    /// Kept so tests can read XP, HP, level and status from the same Character objects the party
    /// holds.
    /// </summary>
    private Character[] m_heroes;

    /// <summary>
    /// MaxHP 100 and MaxMP 20 are the values the Heal and MP cheats are later asserted to restore.
    /// </summary>
    private static Character Hero(int hp)
    {
        return new Character { ClassName = "Fighter", Stats = new CreatureState { HP = hp, MaxHP = 100, MaxMP = 20 } };
    }

    private MissionManager Enter(MissionType mission, int level)
    {
        StartGame();
        m_heroes = new[] { Hero(30), Hero(0) };
        var party = new WorldParty { Party = new Party() };
        party.Party.Members.AddRange(m_heroes);
        Game.World.Parties.Add(party);
        var dungeon = new DungeonWorldObject { Level = level, Mission = mission, Position = new Point(2, 3) };
        // The frame after this call runs Start, Update and any pending level load before
        // AdventureManager is looked up.
        GameObject.Find("WorldUI").GetComponent<WorldUI>().LoadDungeon(new List<WorldParty> { party }, 0, dungeon);
        Host.Frame();
        return GameObject.Find("AdventureManager").GetComponent<MissionManager>();
    }

    private static void Clear(params int[] floors)
    {
        foreach (int floor in floors)
        {
            // Destroy only marks each monster; the frame after the loop sweeps them from the scene
            // and from their parent's child list.
            foreach (Transform monster in Dungeon.Instance.GetMonsters(floor))
            {
                Object.Destroy(monster.gameObject);
            }
        }
        Host.Frame();
    }

    private static void Turn()
    {
        // The frame after NextTurn lets Update and OnGUI run, so mission text and drawn labels
        // reflect the new turn.
        GameObject.Find("AdventureManager").GetComponent<TurnManager>().NextTurn();
        Host.Frame();
    }

    [Fact]
    public void ClearingEveryMonsterCompletesTheMissionAtTurnEnd()
    {
        MissionManager missions = Enter(MissionType.Clear, 3);
        var here = new Quest { Position = new Point(2, 3) };
        var there = new Quest { Position = new Point(5, 5) };
        QuestManager.Instance.Quests.AddRange(new[] { here, there });
        // At level 3, emptying floors 0 and 1 leaves two monsters, all on floor 2.
        Clear(0, 1);
        Turn();
        Assert.Equal("2 Monsters Left", missions.GetMissionText());
        Assert.Null(Control("Label", "Mission Complete!"));
        Clear(2);
        // Two turns pass after the last floor is emptied before the completion text and dialog are
        // seen.
        Turn();
        Turn();
        Assert.Equal("Mission Completed", missions.GetMissionText());
        Assert.NotNull(Control("Label", "Mission Complete!"));
        Assert.Contains(Host.Drawn, c => ("" + c.Text).EndsWith("Head to the exit when ready.\n\n900 XP\n"));
        // Each hero gets the full 900 XP, so the reward is not split between party members.
        Assert.Equal(new[] { 900, 900 }, m_heroes.Select(h => h.XP));
        // Only the quest at the dungeon's position (2, 3) completes; the one at (5, 5) does not.
        Assert.True(here.Completed);
        Assert.False(there.Completed);
        Assert.Equal(1, Game.Stats.QuestsCompleted);
        // Without ExitOnCompletion, Ok leaves the party in the dungeon, and only ExitDungeon
        // returns to the world.
        ClickOn("Button", "Ok");
        Assert.Equal(GameMode.Adventure, Game.CurrentMode);
        missions.ExitDungeon();
        Assert.Equal(GameMode.World, Game.CurrentMode);
    }

    [Theory]
    [InlineData(MissionType.ClearMini, 25, 15, 225, 225)]
    [InlineData(MissionType.ClearMini, 4, 0, 225, 225)]
    [InlineData(MissionType.Clear, 25, 0, 900, 3600)]
    public void RewardFameAndIdleByMission(MissionType mission, int idle, int idleAfter, int xp, int fame)
    {
        // Rows: ClearMini takes Idle from 25 to 15 and from 4 to 0 and gives 225 XP and 225 fame;
        // Clear takes Idle from 25 to 0 and gives 900 XP and 3600 fame, all with FameLv 2.
        Enter(mission, 3);
        WorldDB.SetValue("Idle", idle);
        WorldDB.SetValue("FameLv", 2);
        Clear(0, 1, 2);
        Turn();
        Assert.Equal(new[] { idleAfter, xp, fame }, new[] { WorldDB.GetValue("Idle"), m_heroes[0].XP, Game.Fame });
    }

    [Fact]
    public void BossMissionCountsOnlyTheDeepestFloorAndEndsTheAdventure()
    {
        MissionManager missions = Enter(MissionType.KillCreature, 1);
        Assert.Equal("Destroy the evil within", MissionManager.GetMissionGoal(MissionType.KillCreature));
        Assert.Equal("Find and Kill the Boss", missions.GetMissionText());
        // At level 1, emptying floor 0 leaves the adventure running; emptying floor 2 alone ends
        // it, although floor 1 was never cleared.
        Clear(0);
        Turn();
        Assert.Equal(GameMode.Adventure, Game.CurrentMode);
        Clear(2);
        Turn();
        Assert.Equal(GameMode.World, Game.CurrentMode);
        Assert.Equal(100, m_heroes[0].XP);
    }

    [Theory]
    [InlineData(MissionType.FindArtifact, "Find the artifact", "Find the Artifact", true)]
    [InlineData(MissionType.Rescue, "Rescue operation", "Find and Rescue the Target", true)]
    [InlineData(MissionType.Clear, "Destroy all monsters within", "6 Monsters Left", false)]
    public void FoundArtifactCompletesArtifactAndRescue(MissionType mission, string goal, string text, bool completes)
    {
        MissionManager missions = Enter(mission, 1);
        // With ExitOnCompletion set, Ok goes straight back to World mode. For a Clear mission,
        // FoundArtifact neither shows the dialog nor changes the text.
        missions.ExitOnCompletion = true;
        Assert.Equal(goal, MissionManager.GetMissionGoal(mission));
        Assert.Equal(text, missions.GetMissionText());
        missions.FoundArtifact();
        Host.Frame();
        Assert.Equal(completes, Control("Label", "Mission Complete!") != null);
        if (completes)
        {
            ClickOn("Button", "Ok");
            Assert.Equal(GameMode.World, Game.CurrentMode);
        }
    }

    [Fact]
    public void F12ShowsTheOverlayWithWorldCheats()
    {
        StartGame();
        Game.World.Turn = 4;
        Game.Stats.TimePlayed = 12;
        Game.UniverseStats.TimePlayed = 34;
        var town = new CapturableTown();
        Game.World.Objects.Add(town);
        Game.World.TileState = new byte[] { 0, 1, 0 };
        Character hero = Hero(10);
        Game.World.Parties.Add(new WorldParty { Party = new Party { Members = { hero } } });
        // The click sets Input.mousePosition to (10, 240 - 20) = (10, 220, 0). The key frames that
        // follow repaint with event position (10, 20), which is why both labels below are
        // expected.
        Host.Click(10, 20);
        Assert.Null(Control("Button", "Gold"));
        Host.Key("f12");
        // Both play-time counters grow during the key frame, so their labels are built from the
        // values read afterwards.
        Assert.True(Game.Stats.TimePlayed > 12 && Game.UniverseStats.TimePlayed > 34);
        // Day 5 follows from Turn 4, and 320 X 240 is the stub screen size that the mouse flip
        // above uses.
        foreach (string label in new[] { "320 X 240 (1)", "Day 5", "Time " + Game.Stats.TimePlayed, "Time " + Game.UniverseStats.TimePlayed, "(10.0, 220.0, 0.0)", "(10.0, 20.0)" })
        {
            Assert.NotNull(Control("Label", label));
        }
        foreach (string button in new[] { "Gold", "Crystal", "Ally", "Lv Up", "Fame", "Reveal", "Show" })
        {
            ClickOn("Button", button);
        }
        // The effects of the buttons clicked above are checked on world state: gold, crystal, town
        // ownership, hero level, fame level, revealed tiles and the renderer's debug view.
        Assert.Equal(5000, Game.World.Resources.Gold);
        Assert.Equal(100, Game.World.Resources.Crystal);
        Assert.True(town.Owned);
        Assert.Equal(2, hero.Level);
        Assert.Equal(1, Game.FameLv);
        Assert.Equal(new byte[] { 2, 2, 2 }, Game.World.TileState);
        Assert.True(GameObject.Find("World Renderer").GetComponent<HexTileRenderer>().DebugViewAll);
        Host.Key("f12");
        Assert.Null(Control("Button", "Gold"));
    }

    [Fact]
    public void AdventureCheatsActOnTheActiveParty()
    {
        Enter(MissionType.Clear, 1);
        Host.Key("f12");
        ClickOn("Button", "Heal");
        ClickOn("Button", "MP");
        // After Heal and MP, both heroes are at 100 HP and 20 MP, including the one that started
        // at 0 HP.
        Assert.Equal(new[] { 100, 100, 20, 20 }, m_heroes.Select(h => h.Stats.HP).Concat(m_heroes.Select(h => h.Stats.MP)));
        Assert.Equal(new Creature[] { m_heroes[1] }, GameObject.Find("AdventureManager").GetComponent<BattleManager>().Players);
        ClickOn("Button", "Lv Up");
        ClickOn("Button", "XP");
        Assert.Equal(new[] { 2, 2, 1000, 1000 }, m_heroes.Select(h => h.Level).Concat(m_heroes.Select(h => h.XP)));
        // A plain frame repaints, so the result label shows the new 1000 XP.
        Host.Frame();
        Assert.NotNull(Control("Label", "1000 XP\n"));
        ClickOn("Button", "Kill");
        Assert.Equal(new[] { CreatureStatus.Dead, CreatureStatus.Alive }, m_heroes.Select(h => h.Status));
        ClickOn("Button", "Clear");
        // The level-1 Clear mission starts with 6 monsters; Clear empties floor 0 and leaves 4, so
        // floor 0 held 2.
        Assert.Equal(0, Dungeon.Instance.GetMonsters(0).GetChildCount());
        Assert.Equal(4, Dungeon.Instance.GetMonsterCount());
        ClickOn("Button", "Clear All");
        Assert.Equal(0, Dungeon.Instance.GetMonsterCount());
    }
}
