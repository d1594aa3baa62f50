/// <summary>
/// The base quest: a map position, and a completion flag that Complete sets.
/// </summary>
public class Quest
{
    public Point Position;
    public bool Completed;

    public void Complete()
    {
        Completed = true;
    }
}
