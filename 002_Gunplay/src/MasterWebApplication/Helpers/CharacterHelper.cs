/*
 * Builds a starting team member for an ally id. It looks up the ally's static record, then that
 * ally's character record, and equips the character's default weapon and equipment. Both items
 * start at level 1 with no accessories. The same WeaponData and EquipData objects are referenced
 * by the member's Weapon and Equip fields and by its GoodsContainer lists, so a change made
 * through one is seen through the other.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using MasterWebApplication.Models.DatabaseStructure;
using System.Collections.Generic;
using CynoFen;
using TeamMemberData = MasterWebApplication.Models.DatabaseStructure.TeamMemberData;
using WearingData = MasterWebApplication.Models.DatabaseStructure.WearingData;
using WeaponData = MasterWebApplication.Models.DatabaseStructure.WeaponData;
using EquipData = MasterWebApplication.Models.DatabaseStructure.EquipData;
using AccessoryProductionData = MasterWebApplication.Models.DatabaseStructure.AccessoryProductionData;

namespace MasterWebApplication.Helpers
{
    public class CharacterHelper
    {
        /// <summary>
        /// The level given to both newly created items.
        /// </summary>
        private static readonly int DEFAULT_LEVEL = 1;
        
        public static TeamMemberData CreateTeamMemberData(string pAllyId)
        {
            // 提出Weapon和Equip
            var _data = GetCharacterBasicData(pAllyId);

            var _weapon = new WeaponData()
            {
                Id = _data.WeaponID.ToString(),
                Level = DEFAULT_LEVEL,
                EquippedAccessories = new List<AccessoryProductionData>()
            };
            var _equip = new EquipData()
            {
                Id = _data.EquipID.ToString(),
                Level = DEFAULT_LEVEL,
                EquippedAccessories = new List<AccessoryProductionData>()
            };
            // 建立teamMember
            var _teamMember = new TeamMemberData()
            {
                Id = pAllyId,
                AllyId = pAllyId,
                Weapon = _weapon,
                Equip = _equip,
                //武器, 裝備
                GoodsContainer = new Dictionary<CharacterWearing, List<WearingData>>()
                {
                    {CharacterWearing.WEAPON, new List<WearingData>(){ _weapon}},
                    {CharacterWearing.EQUIP, new List<WearingData>(){ _equip}},
                }
            };
            return _teamMember;
        }

        private static CharData GetCharacterBasicData(string pAllyId)
        {
            // pAllyId must be a decimal integer string, or int.Parse throws FormatException. The
            // ally table maps it to a CharID, which is the key into the character table.
            int _allyId = int.Parse(pAllyId);
            var _allyData = StaticBase<int, AllyData, AllyDataManager>.Instance.Find(_allyId);
            int _charId = _allyData.CharID;
            return StaticBase<int, CharData, CharDataManager>.Instance.Find(_charId);
        }
    }
}
