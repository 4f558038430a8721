/*
 * Finds the upgrade record for taking a weapon or equip from its current level to the next one.
 * The public method picks the upgrade table by wearing type and throws ArgumentException for any
 * other type. It asks for level pGoodsLevel + 1, e.g. a level 2 weapon looks for the record with
 * Level 3.
 */
using System;
using System.Collections;
using Gunplay.Data;
using Gunplay.DataTransferObject;

namespace MasterWebApplication.Helpers
{
    public class UpgradableGoodsDataHelper
    {
        public UpgradableGoodsDataHelper()
        {
        }

        public static UpgradableGoodsData GetUpgradableGoodsData(CharacterWearing pWearingType, string pGoodsId, int pGoodsLevel)
        {
            var upgradingLevel = pGoodsLevel + 1;
            IDictionary upgradableGoodsDataDictionary = null;

            switch (pWearingType)
            {
                case CharacterWearing.WEAPON:
                    upgradableGoodsDataDictionary = WeaponUpgradeDataManager.Instance.GetDataContainer();
                    break;

                case CharacterWearing.EQUIP:
                    upgradableGoodsDataDictionary = EquipUpgradeDataManager.Instance.GetDataContainer();
                    break;

                default:
                    var exceptionMessage = string.Format("Don't support wearing type: {0}", pWearingType);
                    throw new ArgumentException(exceptionMessage);
            }

            return GetUpgradableGoodsData(upgradableGoodsDataDictionary, pGoodsId, upgradingLevel);
        }

        /// <summary>
        /// Scans every table entry, casting each value to UpgradableGoodsData, and returns the
        /// first whose UpgradedResourceID equals the parsed id and whose Level matches. No match,
        /// such as a level past the last record, returns null. A non-numeric id throws from
        /// int.Parse.
        /// </summary>
        private static UpgradableGoodsData GetUpgradableGoodsData(IDictionary pUpgradableGoodsDataDictionary, string pGoodsId, int pGoodsLevel)
        {
            var weaponId = int.Parse(pGoodsId);
            UpgradableGoodsData upgradableGoodsData = null;

            foreach (DictionaryEntry upgradableGoodsDataEntry in pUpgradableGoodsDataDictionary)
            {
                upgradableGoodsData = (UpgradableGoodsData)upgradableGoodsDataEntry.Value;
                if (upgradableGoodsData.UpgradedResourceID == weaponId &&
                    upgradableGoodsData.Level == pGoodsLevel)
                {
                    return upgradableGoodsData;
                }
            }

            return null;
        }
    }
}
