/// <summary>
/// A Skill subtype that adds no members.
/// </summary>
public class PassiveSkill : Skill
{
}
