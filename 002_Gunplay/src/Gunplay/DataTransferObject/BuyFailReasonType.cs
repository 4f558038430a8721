/*
 * Purchase failure reasons valued 0 to 5. NONE is 0, the default of an unset field.
 */
namespace Gunplay.DataTransferObject
{
    public enum BuyFailReasonType
    {
        NONE,
        NOT_DURING_ACTIVITY,
        NOT_JOIN_CAMP,
        NOT_ENOUGH_CURRENCY,
        EFFECT_HAS_ACTIVATED,
        GOODS_HAS_BOUGHT,
    }
}
