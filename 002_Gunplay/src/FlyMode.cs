/// <summary>
/// Two flight modes, Line and Throw, valued 0 and 1.
/// </summary>
public enum FlyMode
{
    Line,
    Throw
}
