/// <summary>
/// A Quest subtype without members of its own.
/// </summary>
public class TimedWorldQuest : Quest
{
}
