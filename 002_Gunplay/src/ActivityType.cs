/// <summary>
/// Two activity kinds, WORLD_WAR and ACTIVITY_STAGE, valued 0 and 1.
/// </summary>
public enum ActivityType
{
    WORLD_WAR,
    ACTIVITY_STAGE
}
