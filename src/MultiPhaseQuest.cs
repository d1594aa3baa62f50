/// <summary>
/// A Quest subtype that declares no members.
/// </summary>
public class MultiPhaseQuest : Quest
{
}
