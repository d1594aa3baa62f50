/*
 * Builds the scene objects for one dungeon visit: one Players child per party and a group of
 * monster placeholders for each floor of each tower. Build first tears down the previous content,
 * then copies the level, seed and position from the world object. It enables only the active
 * party's HUD, which GetActivePlayer later looks for. The groups are laid out on a grid, so
 * GetTowerFloorIndex can map a position back to a group index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Dungeon : MonoBehaviour
{
    public const float TowerSpacing = 100f;
    public const float FloorHeight = 10f;
    public const int MonstersPerGroup = 2;

    public static Dungeon Instance;

    public int NumFloors = 3;
    public int NumTowers = 1;
    public int Level;
    public Point WorldPosition;
    public ScriptableObject Style;
    public int Seed;

    private Transform m_players;
    private List<Transform> m_monsters = new List<Transform>();

    public Transform Players
    {
        // Created on first use and cleared by DestroyDungeon, so the next access makes a fresh
        // child.
        get
        {
            if (m_players == null)
            {
                m_players = AddChild("Players", transform);
            }
            return m_players;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    private static Transform AddChild(string name, Transform parent)
    {
        var child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    // One player object per party; one monster group per floor of each tower, index = tower * NumFloors + floor.
    public void Build(List<WorldParty> parties, int activeParty, DungeonWorldObject dungeonObject)
    {
        DestroyDungeon();
        Level = dungeonObject.Level;
        Seed = dungeonObject.Seed;
        WorldPosition = dungeonObject.Position;

        for (int i = 0; i < parties.Count; ++i)
        {
            var player = AddChild("Player " + i, Players).gameObject;
            player.AddComponent<PartyComponent>().Party = parties[i].Party;
            var hud = player.AddComponent<PlayerHud>();
            hud.Party = parties[i].Party;
            // activeParty indexes Game.World.Parties, not the parties argument, and -1 enables no
            // HUD.
            hud.enabled = activeParty >= 0 && parties[i] == Game.World.Parties[activeParty];
            player.AddComponent<GridTransform>();
        }

        for (int i = 0; i < NumFloors * NumTowers; ++i)
        {
            var group = AddChild("Monsters " + i, transform);
            // Example with three floors and two towers: group 4 is tower 1, floor 1, placed at
            // (100, 10, 0).
            group.position = new Vector3(i / NumFloors * TowerSpacing, i % NumFloors * FloorHeight, 0);
            for (int j = 0; j < MonstersPerGroup; ++j)
            {
                AddChild("Monster", group);
            }
            m_monsters.Add(group);
        }
    }

    public Transform GetActivePlayer()
    {
        // Every child of Players must carry a PlayerHud. Returns null when no HUD is enabled.
        return Players.Cast<Transform>().FirstOrDefault(p => p.GetComponent<PlayerHud>().enabled);
    }

    public Transform GetMonsters(int index)
    {
        return m_monsters[index];
    }

    public int GetMonsterCount()
    {
        return m_monsters.Sum(group => group.GetChildCount());
    }

    public int GetTowerFloorIndex(Vector3 position)
    {
        // Reverses the layout in Build. Example: with three floors and two towers, (105, 12) gives
        // tower 1, floor 1, index 4. A position outside the dungeon clamps to the nearest tower
        // and floor.
        int tower = Mathf.Clamp(Mathf.FloorToInt(position.x / TowerSpacing), 0, NumTowers - 1);
        int floor = Mathf.Clamp(Mathf.FloorToInt(position.y / FloorHeight), 0, NumFloors - 1);
        return tower * NumFloors + floor;
    }

    public void DestroyDungeon()
    {
        if (m_players != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old objects can still
            // be found until then.
            Destroy(m_players.gameObject);
        }
        foreach (var group in m_monsters)
        {
            Destroy(group.gameObject);
        }
        m_players = null;
        m_monsters.Clear();
    }
}
