/*
 * Dialog kinds PreBattle and PostBattle, valued 0 and 1.
 */
namespace Gunplay.Data
{
    public enum DialogType
    {
        PreBattle,
        PostBattle
    }
}
