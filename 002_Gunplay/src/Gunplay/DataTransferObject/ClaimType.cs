/*
 * Claim sources with implicit values: PERSONAL_TASK is 0 and MAIL is 1.
 */
namespace Gunplay.DataTransferObject
{
    public enum ClaimType
    {
        PERSONAL_TASK,
        MAIL,
    }
}
