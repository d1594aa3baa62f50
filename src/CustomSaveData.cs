using System.Linq;

public class CustomSaveData
{
    public class Entry
    {
        public string Key;
        public int Value;
    }

    public Entry[] Values;

    // Captures the WorldDB values of the current world; on a load the file's array replaces them.
    public CustomSaveData()
    {
        Values = Game.World == null ? new Entry[0] : Game.World.Values.Select(v => new Entry { Key = v.Key, Value = v.Value }).ToArray();
    }

    public void Restore()
    {
        foreach (var entry in Values)
        {
            WorldDB.SetValue(entry.Key, entry.Value);
        }
    }
}
