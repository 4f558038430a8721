/*
 * Account binding outcomes. NONE holds 0, the default of an unset field.
 */
namespace Gunplay.DataTransferObject
{
    public enum BindingFailReasonType
    {
        NONE,
        ACCOUNT_HAS_BINDING,
        NOT_FOUND_ACCOUNT,
    }
}
