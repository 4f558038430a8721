/// <summary>
/// Two skill effect kinds, WallHit and AOE, valued 0 and 1.
/// </summary>
public enum SkillEffectType
{
    WallHit, AOE
}
