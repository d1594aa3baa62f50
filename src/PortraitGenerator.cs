/// <summary>
/// Looks up a class's portrait background in the static PortraitAtlas by class name; when no entry
/// matches, the result is null.
/// </summary>
public static class PortraitGenerator
{
    public static TextureAtlas PortraitAtlas;

    public static TextureAtlasEntry GetBackground(CharacterClass characterClass)
    {
        return PortraitAtlas.FindEntry(characterClass.Name);
    }
}
