/*
 * Equip failure reasons valued 0 to 2. NONE is the zero default.
 */
namespace Gunplay.DataTransferObject
{
    public enum EquipFailReasonType
    {
        NONE,
        UNSUPPORTED_WEARING,
        UNLOCK_NOT_YET,
    }
}
