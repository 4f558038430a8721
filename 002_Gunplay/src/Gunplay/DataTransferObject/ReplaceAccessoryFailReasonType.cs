/*
 * Accessory replacement failure reasons valued 0 to 2. NONE is the zero default.
 */
namespace Gunplay.DataTransferObject
{
    public enum ReplaceAccessoryFailReasonType
    {
        NONE,
        UNLOCK_NOT_YET,
        SLOT_INDEX_OVER_THAN_AMOUNT,
    }
}
