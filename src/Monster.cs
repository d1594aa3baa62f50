/// <summary>
/// A Creature subtype that adds no members.
/// </summary>
public class Monster : Creature
{
}
