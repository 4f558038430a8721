/*
 * Wearing slots, with explicit values so WEAPON is 0 and EQUIP is 1.
 */
namespace Gunplay.DataTransferObject
{
    public enum CharacterWearing
    {
        WEAPON = 0,
        EQUIP = 1,
    }
}
