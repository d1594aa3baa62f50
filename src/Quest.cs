public class Quest
{
    public string Title;
    public Point Position;
    public bool Completed;

    public virtual void Complete()
    {
        Completed = true;
    }
}
