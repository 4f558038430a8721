/// <summary>
/// Two mail kinds, System and Reward, valued 0 and 1.
/// </summary>
public enum MailType
{
    System,
    Reward
}
