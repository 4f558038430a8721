/*
 * Reward type codes (RewardData.RewardType) that have no ResourceType counterpart. Character
 * fragments, coded next to CHARACTER (20), are left out of the stage cards' reward icons.
 */
namespace Gunplay.Data
{
    public enum RewardType
    {
        REWARD_TYPE_CHARACTER_FRAGMENT = 21,
    }
}
