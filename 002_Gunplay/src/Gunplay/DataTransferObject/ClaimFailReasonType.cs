/*
 * Reward claim failure reasons valued 0 to 6. NONE holds 0, which an unset field defaults to.
 */
namespace Gunplay.DataTransferObject
{
    public enum ClaimFailReasonType
    {
        NONE,
        NOT_FOUND_SETTING,
        NOT_FOUND_STATUS_DATA,
        HAS_RECEIVED_REWARD,
        NOT_REACHED_THRESHOLD,
        NO_SET_REWARD,
        NOT_FOUND_REWARD,
    }
}
