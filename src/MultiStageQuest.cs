/// <summary>
/// A Quest subtype with no members of its own.
/// </summary>
public class MultiStageQuest : Quest
{
}
