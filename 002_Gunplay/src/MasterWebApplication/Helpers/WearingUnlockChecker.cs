/*
 * Decides whether a member may use a weapon or equip: the item counts as unlocked when the member
 * owns it or when its price is zero. The price lookup runs only for unowned goods, and it throws
 * for wearing types that GoodsDataHelper does not handle.
 */
using Gunplay.DataTransferObject;
using MasterWebApplication.Models.DatabaseStructure;

namespace MasterWebApplication.Helpers
{
    public class WearingUnlockChecker
    {
        public WearingUnlockChecker()
        {
        }

        public static bool HasUnlocked(PlayerData pPlayerData, CharacterWearing pWearingType, string pMemberId, string pGoodsId)
        {
            if (!pPlayerData.Information.IsMemberOwned(pWearingType, pMemberId, pGoodsId) &&
                !IsPriceZero(pWearingType, pGoodsId))
            {
                return false;
            }

            return true;
        }

        private static bool IsPriceZero(CharacterWearing pWearingType, string pGoodsId)
        {
            var upgradableGoodsData = GoodsDataHelper.GetGoodsData(pWearingType, pGoodsId);
            return (upgradableGoodsData.Price == 0);
        }
    }
}
