/*
 * A developer overlay that F12 shows and hides. It prints the screen size, UI scale, turn, two
 * play-time counters and two mouse positions, and below them draws cheat buttons that depend on
 * the game mode. In world mode the buttons add gold, crystal and fame, ally every capturable town,
 * level up every party, set every tile state and toggle the world renderer's debug view. In
 * adventure mode they act on the party whose HUD is enabled, and on the dungeon's monster groups.
 * Everything runs inside OnGUI, so layout and clicks are handled again on every GUI event.
 */
using System.Linq;
using UnityEngine;

public class DebugUI : MonoBehaviour
{
    /// <summary>
    /// Whether the overlay is drawn; F12 flips it and it starts hidden.
    /// </summary>
    bool Visible = false;

    void OnGUI()
    {
        // A very low depth makes this GUI draw on top of GUI behaviours that have a higher depth
        // value.
        GUI.depth = -2000;

        // Maps the real screen origin into game-space UI units, so the negated x plus the scaled
        // profile width and 4 units of padding puts the labels just right of the battle profile
        // panel.
        Vector3 tl = GameUI.RealScreenToGame(Vector3.zero);
        float x = -tl.x + GameUI.Scale * GameUI.BattleProfileWidth + 4f;

        // The key is checked before anything is drawn. Use() consumes the event so other GUI code
        // does not also react to F12.
        if (Event.current.Equals(Event.KeyboardEvent("f12")))
        {
            Event.current.Use();
            Visible = !Visible;
        }

        if (Visible)
        {
            // Show our resolution along with Gui.Scale
            GameUI.Label(new Rect(x + 50, 12, 300, 20), Screen.width  + " X " + Screen.height + " (" + GameUI.Scale + ")");
            GameUI.Label(new Rect(x + 50, 24, 300, 20), "Day " + (Game.World.Turn + 1));
            GameUI.Label(new Rect(x + 50, 36, 300, 20), "Time " + Game.Stats.TimePlayed);
            GameUI.Label(new Rect(x + 50, 48, 300, 20), "Time " + Game.UniverseStats.TimePlayed);
            GameUI.Label(new Rect(x + 50, 60, 300, 20), Input.mousePosition.ToString());
            GameUI.Label(new Rect(x + 50, 74, 300, 20), GameUI.MousePosition.ToString());

            // The button column starts at the horizontal screen centre. Screen.width / 2 is
            // integer division, so a width of 1367 gives 683. y starts one spacing below the top
            // of the game area.
            float xc = Screen.width / 2;
            float y = GameUI.RealScreenToGame(Vector3.zero).y + GameUI.ButtonSpacing;

            if (Game.CurrentMode == GameMode.World)
            {
                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Gold"))
                {
                    Game.World.Resources.Gold += 5000;
                }
                // Each row moves down by one spacing plus one button height; the same step follows
                // every button below.
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Crystal"))
                {
                    Game.World.Resources.Crystal += 100;
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Ally"))
                {
                    // Only towns that are CapturableTown are changed: each gets 200 alliance and
                    // is marked owned, and other towns are skipped.
                    foreach (Town town in Game.World.Towns)
                    {
                        if (town is CapturableTown)
                        {
                            CapturableTown ct = town as CapturableTown;
                            ct.AdjustAllianceDirect(200);
                            ct.Owned = true;
                        }
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Lv Up"))
                {
                    foreach (WorldParty worldParty in Game.World.Parties)
                    {
                        foreach (Character character in worldParty.Party.ActiveMembers)
                        {
                            character.LevelUp(null);
                        }
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Fame"))
                {
                    Game.AddFame(1000);
                }
                // Sits on the same row as "Fame", 64 units to the right, so y is only advanced
                // after both buttons.
                if (GUI.Button(new Rect(xc + 64, y, 48, GameUI.ButtonHeight), "Fame 10"))
                {
                    Game.AddFame(10000);
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Reveal"))
                {
                    if (Game.World != null)
                    {
                        // Writes the same value, 2, into every entry of the world's tile state
                        // array.
                        for (int i = 0; i < Game.World.TileState.Length; ++i)
                        {
                            Game.World.TileState[i] = 2;
                        }
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Show"))
                {
                    // Looks up the renderer by its scene object name on every click.
                    HexTileRenderer ren = GameObject.Find("World Renderer").GetComponent<HexTileRenderer>();
                    ren.DebugViewAll = !ren.DebugViewAll;
                }
            }
            else if (Game.CurrentMode == GameMode.Adventure)
            {
                // The HUD loop keeps the last Players transform whose PlayerHud is enabled, so if
                // several are enabled the last one wins.
                Party party = null;
                // The party may have changed
                foreach (Transform trans in Dungeon.Instance.Players)
                {
                    PlayerHud h = trans.GetComponent<PlayerHud>();
                    if (h.enabled)
                    {
                        party = h.Party;
                    }
                }

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Heal"))
                {
                    foreach (Creature creature in party.ActiveMembers)
                    {
                        // The dead state is read before the HP change, because the change may
                        // alter Status. The missing HP is passed as a negative amount, so MaxHP 50
                        // with HP 20 gives Damage(-30).
                        bool wasDead = creature.Status != CreatureStatus.Alive;
                        creature.Damage(-(creature.Stats.MaxHP - creature.Stats.HP), DamageTypes.Light);

                        BattleManager battleManager = GameObject.Find("AdventureManager").GetComponent<BattleManager>();
                        // A revived creature is added back to the battle only while the
                        // BattleManager component is enabled.
                        if (wasDead && battleManager.enabled)
                        {
                            battleManager.AddCreatureToBattle(creature, true, 0);
                        }
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "MP"))
                {
                    foreach (Creature creature in party.ActiveMembers)
                    {
                        creature.Stats.MP = creature.Stats.MaxMP;
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Lv Up"))
                {
                    // The foreach casts each active member to Character.
                    foreach (Character character in party.ActiveMembers)
                    {
                        character.LevelUp(null);
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "XP"))
                {
                    TurnManager turnManager = GameObject.Find("AdventureManager").GetComponent<TurnManager>();
                    // Shows an "XP" reward with an amount of 1000 through the adventure
                    // TurnManager.
                    turnManager.ShowReward("XP", null, null, 1000);
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Kill"))
                {
                    // First() throws when no member is living; otherwise 9999 neutral damage goes
                    // to the first living member.
                    Creature creature = party.LivingMembers.First();
                    creature.Damage(9999, DamageTypes.Neutral);
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Clear"))
                {
                    Transform target = null;

                    // The party may have changed
                    foreach (Transform trans in Dungeon.Instance.Players)
                    {
                        PlayerHud h = trans.GetComponent<PlayerHud>();
                        if (h.enabled)
                        {
                            target = trans;
                        }
                    }

                    // Uses the same enabled-HUD search as above to find the player transform, then
                    // clears only the monster group for the tower floor at its position.
                    int floor = Dungeon.Instance.GetTowerFloorIndex(target.position);
                    Transform monsters = Dungeon.Instance.GetMonsters(floor);
                    foreach (Transform child in monsters)
                    {
                        Destroy(child.gameObject);
                    }
                }
                y += GameUI.ButtonSpacing + GameUI.ButtonHeight;

                if (GUI.Button(new Rect(xc, y, 48, GameUI.ButtonHeight), "Clear All"))
                {
                    // There is one monster group per floor per tower, so 5 floors and 3 towers
                    // give indices 0 to 14. Unity delays Destroy until the end of the frame, so
                    // removing children while iterating them does not change the loop.
                    int num = Dungeon.Instance.NumFloors * Dungeon.Instance.NumTowers;
                    for (int i = 0; i < num; ++i)
                    {
                        Transform monsters = Dungeon.Instance.GetMonsters(i);
                        foreach (Transform child in monsters)
                        {
                            Destroy(child.gameObject);
                        }
                    }
                }                
            }
        }

        // Leaves GUI.color white for any GUI drawn after this.
        GUI.color = Color.white;
    }
}
