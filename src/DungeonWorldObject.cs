/// <summary>
/// A world object that records a dungeon's level, mission and seed.
/// </summary>
public class DungeonWorldObject : WorldObject
{
    public int Level;
    public MissionType Mission;
    public int Seed;
}
