/// <summary>
/// Kinds of mission, as plain enum values carrying no data.
/// </summary>
public enum MissionType
{
    Clear,
    ClearMini,
    KillCreature,
    FindArtifact,
    Rescue,
}
