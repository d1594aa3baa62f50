/*
 * The saved world state: generation settings, turn counters, resources, terrain and tile maps,
 * objects, parties and a store of named values. GetTileBinding and TileMap.RemapTiles together
 * turn terrain values into atlas entry indices. PostLoadSetup, run after loading, points each
 * creature back at its party.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public enum TerrainType
{
    Water,
    Grass,
    Forest,
    Hills,
    Mountain,
}

public class TownResources
{
    public int Gold;
    public int Crystal;
}

public class TileMap
{
    public int[] Data = new int[0];

    public static TileMap RemapTiles(TileMap terrain, int[] binding)
    {
        // Each terrain value indexes the binding: with binding {3, 0, -1, ...}, terrain [1, 0]
        // becomes [0, 3], and a value outside the binding throws.
        return new TileMap { Data = terrain.Data.Select(v => binding[v]).ToArray() };
    }
}

public class WorldNotification
{
}

public class WorldParty
{
    public Party Party;
}

public class World
{
    public GameWorldSettings GenerationSettings = new GameWorldSettings();
    public int Turn;
    public int NextEvent;
    public TownResources Resources = new TownResources();
    public TileMap Terrain = new TileMap();
    public TileMap Tiles = new TileMap();
    public byte[] TileState = new byte[0];
    public List<WorldObject> Objects = new List<WorldObject>();
    public List<WorldNotification> Events = new List<WorldNotification>();
    public List<WorldParty> Parties = new List<WorldParty>();
    /// <summary>
    /// Named integers, read and written through WorldDB.
    /// </summary>
    public Dictionary<string, int> Values = new Dictionary<string, int>();

    public IEnumerable<Town> Towns
    {
        get { return Objects.OfType<Town>(); }
    }

    // binding[terrain value] = index of the atlas entry named after that TerrainType (-1 if none)
    public int[] GetTileBinding(TextureAtlas atlas)
    {
        // Relies on TerrainType values running from 0 in declaration order, so a name's position
        // in GetNames equals its value.
        return Enum.GetNames(typeof(TerrainType)).Select(name => atlas.Entries.FindIndex(e => e.Name == name)).ToArray();
    }

    public void PostLoadSetup()
    {
        // Sets each creature's back reference to the party it is listed in.
        foreach (var worldParty in Parties)
        {
            foreach (var creature in worldParty.Party.Members)
            {
                creature.Party = worldParty.Party;
            }
        }
    }
}
