/// <summary>
/// Fixed names and a message id used by the emulated services.
/// </summary>
public class ServerConstant
{
    public const string WAR_NAME = "WarStandalone";

    public const string MATERIAL_ACTIVITY_NAME = "MaterialActivity1";

    public const string WAR_MESSAGE_ID = "1";
}
