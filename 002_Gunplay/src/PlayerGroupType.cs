/// <summary>
/// Four player groups, numbered 1 to 4, with None at 0.
/// </summary>
public enum PlayerGroupType
{
    None,
    Group_1,
    Group_2,
    Group_3,
    Group_4,
    Alpha = Group_1, // the first group, as MultiplayGame names it
}
