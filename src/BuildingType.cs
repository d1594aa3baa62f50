/// <summary>
/// A fixed table of five building types, each with a display name, a world icon name, a description
/// and a tooltip. GetTypes returns the one shared array rather than a copy, so every caller sees
/// the same instances, with Empty Lot first and its tooltip empty.
/// </summary>
public class BuildingType
{
    private static readonly BuildingType[] s_types =
    {
        new BuildingType("Empty Lot", "EmptyLot", "An empty lot, waiting for a building.", string.Empty),
        new BuildingType("Tavern", "Tavern", "Heroes looking for work gather here to be recruited.", "Recruit heroes"),
        new BuildingType("Blacksmith", "Blacksmith", "Weapons and armour are made and sold here.", "Buy equipment"),
        new BuildingType("Temple", "Temple", "The priests heal the wounded and raise the fallen.", "Heal and revive"),
        new BuildingType("Market", "Market", "Potions and supplies for the road.", "Buy items"),
    };

    public string Name;
    public string WorldIconName;
    public string Description;
    public string ToolTip;

    public BuildingType(string name, string worldIconName, string description, string toolTip)
    {
        Name = name;
        WorldIconName = worldIconName;
        Description = description;
        ToolTip = toolTip;
    }

    public static BuildingType[] GetTypes()
    {
        return s_types;
    }
}
