/*
 * Looks up the static record of a weapon or equip by id and reshapes it into
 * PurchasableGoodsWithAccessoryData through a JSON conversion.
 */
using System;
using CosmosDatabaseLibrary.Utility;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using MasterWebApplication.Models.GameDataStructure.CustomStructure;

namespace MasterWebApplication.Helpers
{
    public class GoodsDataHelper
    {
        public GoodsDataHelper()
        {
        }
        /// <summary>
        /// The id string must parse as an int, or int.Parse throws, and the same number is used for
        /// both weapon and equip lookups. The found record is converted by matching JSON member
        /// names. Wearing types other than WEAPON and EQUIP throw ArgumentException naming the
        /// type.
        /// </summary>
        public static PurchasableGoodsWithAccessoryData GetGoodsData(CharacterWearing pWearingType, string pGoodsId)
        {
            var weaponId = int.Parse(pGoodsId);
            object genericData = null;

            switch (pWearingType)
            {
                case CharacterWearing.WEAPON:
                    genericData = WeaponDataManager.Instance.Find(weaponId);
                    break;

                case CharacterWearing.EQUIP:
                    genericData = EquipDataManager.Instance.Find(weaponId);
                    break;

                default:
                    var exceptionMessage = string.Format("Don't support wearing type: {0}", pWearingType);
                    throw new ArgumentException(exceptionMessage);
            }

            var goodsData = Converter.Convert<PurchasableGoodsWithAccessoryData>(genericData);
            return goodsData;
        }
    }
}
