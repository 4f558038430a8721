/*
 * Code exchange failure reasons valued 0 to 3. NONE is the zero default.
 */
namespace Gunplay.DataTransferObject
{
    public enum ExchangeFailReasonType
    {
        NONE,
        NOT_FOUND_CODE,
        HAS_EXCHANGED,
        NOT_SUPPORTED,
    }
}
