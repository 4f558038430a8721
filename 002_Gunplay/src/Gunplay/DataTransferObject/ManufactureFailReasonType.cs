/*
 * Manufacture failure reasons valued 0 to 3. NONE is the zero default.
 */
namespace Gunplay.DataTransferObject
{
    public enum ManufactureFailReasonType
    {
        NONE,
        UNLOCK_NOT_YET,
        PROBABILITY_DATA_NOT_FOUND,
        NOT_ENOUGH_MATERIALS,
    }
}
