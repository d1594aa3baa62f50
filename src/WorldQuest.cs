/// <summary>
/// A Quest subtype with no added members.
/// </summary>
public class WorldQuest : Quest
{
}
