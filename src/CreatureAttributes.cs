/// <summary>
/// Four attributes and an array holding one value slot per Attribute. Addition builds a new
/// instance slot by slot and leaves both operands unchanged.
/// </summary>
public enum Attribute
{
    Strength,
    Dexterity,
    Constitution,
    Intelligence,
}

public class CreatureAttributes
{
    // Indexed by Attribute.
    public int[] Values = new int[System.Enum.GetNames(typeof(Attribute)).Length];

    public int GetAttribute(Attribute attribute)
    {
        return Values[(int)attribute];
    }

    public void SetAttribute(Attribute attribute, int value)
    {
        Values[(int)attribute] = value;
    }

    public static CreatureAttributes operator +(CreatureAttributes a, CreatureAttributes b)
    {
        CreatureAttributes result = new CreatureAttributes();
        for (int i = 0; i < result.Values.Length; i++)
        {
            result.Values[i] = a.Values[i] + b.Values[i];
        }
        return result;
    }
}
