/*
 * What an armory action is about: the tab (weapon or equip), the goods id and the team member,
 * with the wearing slot and goods type that the tab stands for.
 */
using Gunplay.DataTransferObject;

namespace Gunplay.UI
{
    public struct EquipRequestParams
    {
        public EquipUI.TabType TabType;
        public string GoodsID;
        public string TeamMemberDataID;

        public EquipRequestParams(EquipUI.TabType pTabType, int pGoodsID, string pTeamMemberDataID)
        {
            TabType = pTabType;
            GoodsID = pGoodsID.ToString();
            TeamMemberDataID = pTeamMemberDataID;
        }

        public CharacterWearing WearingType
        {
            get { return TabType == EquipUI.TabType.Weapon ? CharacterWearing.WEAPON : CharacterWearing.EQUIP; }
        }

        public GoodsType GoodsType
        {
            get { return TabType == EquipUI.TabType.Weapon ? GoodsType.WEAPON : GoodsType.EQUIP; }
        }
    }
}
