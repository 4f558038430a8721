/*
 * Indices into SpecialStageMessageData.VIMs for the banner messages of a stage (index 0 is the
 * message shown when the battle starts).
 */
namespace Gunplay.Game
{
    public enum RunningSMD
    {
        ENTERBANNER = 1,
        OCCUPIED = 2,
        GETBANNER = 3,
        ENEMYGETBANNER = 4,
    }
}
