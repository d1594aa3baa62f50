/// <summary>
/// A WorldObject subtype adding no members.
/// </summary>
public class TrainerWorldObject : WorldObject
{
}
