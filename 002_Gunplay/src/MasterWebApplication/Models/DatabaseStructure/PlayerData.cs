/*
 * Models the stored player document: PlayerData wraps PlayerInformation under the "information"
 * JSON key, and PlayerInformation owns currencies, materials, team members, formation and
 * completion lists. Member operations find a TeamMemberData by Id and delegate to it. Each member
 * keeps goods in two places, a per-type inventory list and the worn Weapon or Equip. Upgrades and
 * accessory changes go to the inventory entry and also to the worn item when its Id matches.
 * Currency and material amounts change only through the Clamper add and subtract helpers.
 */
using System;
using System.Collections.Generic;
using Gunplay.DataTransferObject;
using MasterWebApplication.Helpers;
using MasterWebApplication.Models.GameDataStructure.CustomStructure;
using Newtonsoft.Json;
using CosmosDatabaseLibrary.Utility;

namespace MasterWebApplication.Models.DatabaseStructure
{
    public class PlayerData
    {
        public const string TABLE_NAME = "player";

        /// <summary>
        /// Serialized under the lowercase key "information"; the other fields in this file
        /// serialize under their member names.
        /// </summary>
        [JsonProperty("information")]
        public PlayerInformation Information;

        /// <summary>
        /// Leaves Information null until deserialization or other code fills it.
        /// </summary>
        public PlayerData()
        {

        }
    }

    /// <summary>
    /// Most methods here use Currencies, Materials, Members, Formation and StageCompletedList
    /// without null checks, so these must be filled in first. CompleteBattlefield is the only
    /// method that creates its list when it is missing.
    /// </summary>
    public class PlayerInformation
    {
        public const string SETTING_FILE = "DefaultPlayer";

        [JsonProperty]
        public string Name;
        /// <summary>
        /// Amount per currency code; a missing code reads as 0, and Earn adds it at 0 before adding
        /// to it.
        /// </summary>
        [JsonProperty]
        public Dictionary<byte, int> Currencies;
        [JsonProperty]
        public List<TeamMemberData> Members;
        /// <summary>
        /// Member Ids in the active formation; AddTeamExp gives experience only to members listed
        /// here.
        /// </summary>
        [JsonProperty]
        public string[] Formation;
        /// <summary>
        /// The setter is private, but JsonProperty lets Newtonsoft.Json fill the value on
        /// deserialization; other code can only read it.
        /// </summary>
        [JsonProperty]
        public string[] DefaultAllyIds { get; private set; }
        [JsonProperty]
        public List<string> StageCompletedList;
        [JsonProperty]
        public List<string> BattlefieldCompletedList;
        [JsonProperty]
        public int DefaultEveryMaterialTotal;
        /// <summary>
        /// Amount per material id; a missing id reads as 0, and EarnMaterial adds it at 0 first.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> Materials;

        public void SetName(string pName)
        {
            Name = pName;
        }

        /// <summary>
        /// Passes when the balance covers the amount exactly or with some left over. Holding 100
        /// and needing 100 leaves 0 and passes; needing 101 leaves -1 and fails. A code absent from
        /// Currencies counts as 0.
        /// </summary>
        public bool CanPay(byte pCurrencyCode, int pAmount)
        {
            int tRemainingAmount = GetEstimatedCurrencyRemainingAmount(pCurrencyCode, pAmount);
            return tRemainingAmount >= 0;
        }

        public int GetEstimatedCurrencyRemainingAmount(byte pCurrencyCode, int pRequiredAmount)
        {
            int tCurrencyAmount = GetCurrencyAmount(pCurrencyCode);
            return tCurrencyAmount - pRequiredAmount;
        }

        private int GetCurrencyAmount(byte pCurrencyCode)
        {
            if (Currencies.ContainsKey(pCurrencyCode))
            {
                return Currencies[pCurrencyCode];
            }
            return 0;
        }

        /// <summary>
        /// Reads Currencies through the indexer, so the code must already be present. Unlike Earn,
        /// it does not add a missing key, and the read throws KeyNotFoundException.
        /// </summary>
        public void Pay(byte pCurrencyCode, int pAmount)
        {
            int tValue = Clamper.SubtractClamp(Currencies[pCurrencyCode], pAmount);
            Currencies[pCurrencyCode] = tValue;
        }

        /// <summary>
        /// Same precondition as Pay: the material id must already be in Materials.
        /// </summary>
        public void PayMaterial(string pMaterialId, int pAmount)
        {
            var tValue = Clamper.SubtractClamp(Materials[pMaterialId], pAmount);
            Materials[pMaterialId] = tValue;
        }

        /// <summary>
        /// A missing code is first added at 0 so the indexer read succeeds. The new amount then
        /// comes from Clamper.AddClamp, which is given pMaximum.
        /// </summary>
        public void Earn(byte pCurrencyCode, int pAmount, int pMaximum)
        {
            if (!Currencies.ContainsKey(pCurrencyCode))
            {
                Currencies.Add(pCurrencyCode, 0);
            }
            int tValue = Clamper.AddClamp(Currencies[pCurrencyCode], pAmount, pMaximum);
            Currencies[pCurrencyCode] = tValue;
        }

        public void EarnMaterial(string pMaterialId, int pAmount, int pMaximum)
        {
            if (!Materials.ContainsKey(pMaterialId))
            {
                Materials.Add(pMaterialId, 0);
            }
            var tValue = Clamper.AddClamp(Materials[pMaterialId], pAmount, pMaximum);
            Materials[pMaterialId] = tValue;
        }

        /// <summary>
        /// Only members whose Id appears in Formation gain experience. TeamMemberData.AddExp caps
        /// each gain at pMaximum.
        /// </summary>
        public void AddTeamExp(int pAmount, int pMaximum)
        {
            foreach (var tTeamMember in Members)
            {
                if (ContainsInFormation(tTeamMember))
                {
                    tTeamMember.AddExp(pAmount, pMaximum);
                }
            }
        }

        /// <summary>
        /// Compares the member's Id, not its AllyId, against the formation entries.
        /// </summary>
        private bool ContainsInFormation(TeamMemberData pMember)
        {
            foreach (var tMemberId in Formation)
            {
                if(pMember.Id == tMemberId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds each stage id at most once.
        /// </summary>
        public void CompleteStage(string pStageId)
        {
            if(!StageCompletedList.Contains(pStageId))
            {
                StageCompletedList.Add(pStageId);
            }
        }

        public void CompleteBattlefield(string pBattlefieldId)
        {
            if (BattlefieldCompletedList == null)
            {
                BattlefieldCompletedList = new List<string>();
            }
            if (!BattlefieldCompletedList.Contains(pBattlefieldId))
            {
                BattlefieldCompletedList.Add(pBattlefieldId);
            }
        }

        /// <summary>
        /// An unknown member Id makes this do nothing.
        /// </summary>
        public void ChangeMemberWearing(CharacterWearing pWearing, string pMemberId, object pWearingData)
        {
            var tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                tTeamMember.ChangeWearing(pWearing, pWearingData);
            }
        }

        /// <summary>
        /// Counts the goods as owned if they are in the member's inventory or are the worn item. An
        /// unknown member gives false.
        /// </summary>
        public bool IsMemberOwned(CharacterWearing pWearing, string pMemberId, string pGoodsId)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if(tTeamMember != null)
            {
                return tTeamMember.HasGoods(pWearing, pGoodsId);
            }
            return false;
        }

        /// <summary>
        /// Returns the first member whose Id matches, or null. The public wrappers above and below
        /// treat null as "do nothing".
        /// </summary>
        private TeamMemberData GetTeamMember(string pMemberId)
        {
            TeamMemberData tResult = null;
            foreach (var tTeamMember in Members)
            {
                if (tTeamMember.Id == pMemberId)
                {
                    tResult = tTeamMember;
                    break;
                }
            }

            return tResult;
        }

        public void BuyMemberGoods(string pMemberId, CharacterWearing pGoodsType, string pGoodsId)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                tTeamMember.AddGoods(pGoodsType, pGoodsId);
            }
        }

        /// <summary>
        /// Returns level 1 for an unknown member, the same default TeamMemberData.GetGoodsLevel
        /// uses for unknown goods.
        /// </summary>
        public int GetMemberGoodsLevel(string pMemberId, CharacterWearing pGoodsType, string pGoodsId)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                return tTeamMember.GetGoodsLevel(pGoodsType, pGoodsId);
            }
            return 1;
        }

        public void UpgradeMemberGoods(string pMemberId, CharacterWearing pGoodsType, string pGoodsId)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                tTeamMember.UpgradeGoods(pGoodsType, pGoodsId);
            }
        }

        public void SetMemberManufacturedAccessory(string pMemberId, CharacterWearing pGoodsType, string pGoodsId, AccessoryProductionData pAccessory)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                tTeamMember.SetManufacturedAccessory(pGoodsType, pGoodsId, pAccessory);
            }
        }

        /// <summary>
        /// Returns the member after the change, or null when no member has that Id.
        /// </summary>
        public TeamMemberData ReplaceMemberAccessory(string pMemberId, CharacterWearing pGoodsType, string pGoodsId, int pReplacedSlot)
        {
            TeamMemberData tTeamMember = GetTeamMember(pMemberId);
            if (tTeamMember != null)
            {
                tTeamMember.ReplaceMemberAccessory(pGoodsType, pGoodsId, pReplacedSlot);
            }
            return tTeamMember;
        }

        /// <summary>
        /// Can go negative: holding 3 and needing 5 gives -2. A missing material counts as 0.
        /// </summary>
        public int GetEstimatedMaterialRemainingAmount(string pMaterialId, int pRequiredAmount)
        {
            int tMaterialAmount = GetMaterialAmount(pMaterialId);
            return tMaterialAmount - pRequiredAmount;
        }

        private int GetMaterialAmount(string pMaterialId)
        {
            if (Materials.ContainsKey(pMaterialId))
            {
                return Materials[pMaterialId];
            }
            return 0;
        }

        /// <summary>
        /// Appends without checking for an existing AllyId; HasTeamMember is the separate check for
        /// that.
        /// </summary>
        public void AddTeamMember(TeamMemberData pTeamMember)
        {
            Members.Add(pTeamMember);
        }

        /// <summary>
        /// Matches on AllyId, while the other member lookups here match on Id.
        /// </summary>
        public bool HasTeamMember(string pAllyId)
        {
            foreach (var tTeamMember in Members)
            {
                if(tTeamMember.AllyId == pAllyId)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// One task's progress entry, as stored in PlayerActivityInformation.PersonalTaskStatuses.
    /// </summary>
    public class TaskCurrentStatus
    {
        [JsonProperty]
        public string TaskId;
        [JsonProperty]
        public int CurrentValue;
        [JsonProperty]
        public bool HasReceivedReward;
    }

    /// <summary>
    /// Upgrade raises Level by exactly one and has no upper bound here.
    /// </summary>
    public class UpgradableData
    {
        [JsonProperty]
        public string Id;
        [JsonProperty]
        public int Level;

        public void Upgrade()
        {
            Level += 1;
        }
    }

    /// <summary>
    /// One property id and value pair, listed in AccessoryProductionData.Properties.
    /// </summary>
    public class GenerativeProperty
    {
        [JsonProperty]
        public string PropertyId;
        [JsonProperty]
        public float Value;
    }


    public class AccessoryProductionData
    {
        [JsonProperty]
        public string Id;

        [JsonProperty]
        public GenerativeProperty[] Properties;
    }

    /// <summary>
    /// Wearable goods with one pending ManufacturedAccessory and a list of slots it can be moved
    /// into.
    /// </summary>
    public class WearingData : UpgradableData
    {
        // Accessory
        [JsonProperty]
        public AccessoryProductionData ManufacturedAccessory;
        [JsonProperty]
        public List<AccessoryProductionData> EquippedAccessories;

        public void SetManufacturedAccessory(AccessoryProductionData pManufacturedAccessory)
        {
            ManufacturedAccessory = pManufacturedAccessory;
        }

        /// <summary>
        /// Moves the pending accessory into a slot and then clears it. Valid slots run from 0 to
        /// Count inclusive, and Count appends a new slot. With 2 equipped, slot 1 overwrites the
        /// second entry, slot 2 grows the list to 3, and slot 3 is ignored. Nothing happens when
        /// there is no pending accessory.
        /// </summary>
        public void ReplaceAccessory(int pReplacedSlot)
        {
            if (ManufacturedAccessory == null)
            {
                return;
            }

            if (pReplacedSlot < 0 || pReplacedSlot > EquippedAccessories.Count)
            {
                return;
            }

            // Appends a placeholder so the assignment on the next line stays in range.
            if(pReplacedSlot >= EquippedAccessories.Count)
            {
                EquippedAccessories.Add(null);
            }
            EquippedAccessories[pReplacedSlot] = ManufacturedAccessory;
            ManufacturedAccessory = null;
        }
    }

    /// <summary>
    /// A distinct type so the WEAPON case in ChangeWearing can cast to it; it adds no members.
    /// </summary>
    public class WeaponData : WearingData
    {

    }

    /// <summary>
    /// A distinct type so the EQUIP case in ChangeWearing can cast to it; it adds no members.
    /// </summary>
    public class EquipData : WearingData
    {

    }

    /// <summary>
    /// One team member: the worn Weapon and Equip, plus GoodsContainer, an inventory list for each
    /// wearing type. One goods Id can be both worn and in inventory, so the changes below go to
    /// each copy found.
    /// </summary>
    public class TeamMemberData
    {
        [JsonProperty]
        public string Id;
        [JsonProperty]
        public string AllyId;
        [JsonProperty]
        public int Exp;

        // Weapon
        [JsonProperty]
        public WeaponData Weapon;
        [JsonProperty]
        public EquipData Equip;

        [JsonProperty]
        public Dictionary<CharacterWearing, List<WearingData>> GoodsContainer;
        

        /// <summary>
        /// Caps at pMaximum: Exp 90 plus 20 with a maximum of 100 gives 100.
        /// </summary>
        public void AddExp(int pAmount, int pMaximum)
        {
            Exp += pAmount;
            if (Exp >= pMaximum)
            {
                Exp = pMaximum;
            }
        }

        /// <summary>
        /// The current worn item goes into inventory first, replacing any entry with the same Id,
        /// and then the new item takes the slot. Types other than WEAPON and EQUIP throw
        /// ArgumentException in GetWearing before anything changes. pWearingData must be the
        /// matching subclass, or the cast throws.
        /// </summary>
        public void ChangeWearing(CharacterWearing pWearing, object pWearingData)
        {
            WearingData tWearingData = GetWearing(pWearing);
            PlaceToInventory(pWearing, tWearingData);

            switch (pWearing)
            {
                case CharacterWearing.WEAPON:
                    Weapon = (WeaponData)pWearingData;
                    break;
                case CharacterWearing.EQUIP:
                    Equip = (EquipData)pWearingData;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes any entry with the same Id before adding, so that Id is left with one entry: the
        /// incoming object.
        /// </summary>
        private void PlaceToInventory(CharacterWearing pWearing, WearingData pGoodsData)
        {
            if (!GoodsContainer.ContainsKey(pWearing))
            {
                GoodsContainer.Add(pWearing, new List<WearingData>());
            }

            var tInventoryWeapon = GetInventoryGoods(pWearing, pGoodsData.Id);
            if (tInventoryWeapon != null)
            {
                GoodsContainer[pWearing].Remove(tInventoryWeapon);
            }
            GoodsContainer[pWearing].Add(pGoodsData);
        }

        /// <summary>
        /// Returns the worn item only when its Id matches; the methods below use this to copy
        /// changes onto the worn item.
        /// </summary>
        private WearingData GetWearingWithId(CharacterWearing pWearing, string pGoodsId)
        {
            var tResult = GetWearing(pWearing);
            if(tResult.Id == pGoodsId)
            {
                return tResult;
            }
            return null;
        }

        private WearingData GetWearing(CharacterWearing pWearing)
        {
            switch (pWearing)
            {
                case CharacterWearing.WEAPON:
                    return Weapon;
                case CharacterWearing.EQUIP:
                    return Equip;
                default:
                    throw new ArgumentException(string.Format("Don't support wearing type: {0}", pWearing));
            }
        }

        /// <summary>
        /// Adds a level-1 inventory entry only when none with that Id exists; buying the same goods
        /// again changes nothing.
        /// </summary>
        public void AddGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            CreateInventoryGoodsIfNeeded(pGoodsType, pGoodsId);
        }

        /// <summary>
        /// Creates a plain WearingData, not a WeaponData or EquipData. It starts at Level 1 with an
        /// empty accessory list and a null ManufacturedAccessory.
        /// </summary>
        private WearingData CreateInventoryGoodsIfNeeded(CharacterWearing pGoodsType, string pGoodsId)
        {
            if (!GoodsContainer.ContainsKey(pGoodsType))
            {
                GoodsContainer.Add(pGoodsType, new List<WearingData>());
            }

            var tGoodsData = GetInventoryGoods(pGoodsType, pGoodsId);
            if (tGoodsData == null)
            {
                tGoodsData = new WearingData()
                {
                    Id = pGoodsId,
                    Level = 1,
                    EquippedAccessories = new List<AccessoryProductionData>()
                };
                GoodsContainer[pGoodsType].Add(tGoodsData);
            }
            return tGoodsData;
        }

        public bool HasGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            var tGoodsData = GetGoods(pGoodsType, pGoodsId);
            return (tGoodsData != null);
        }

        /// <summary>
        /// Looks in inventory first and falls back to the worn item. Unknown goods report level 1.
        /// </summary>
        public int GetGoodsLevel(CharacterWearing pGoodsType, string pGoodsId)
        {
            var tGoodsData = GetGoods(pGoodsType, pGoodsId);
            if(tGoodsData != null)
            {
                return tGoodsData.Level;
            }
            return 1;
        }

        /// <summary>
        /// Creates a missing inventory entry at level 1 before upgrading it, so a first upgrade
        /// gives level 2. The worn item with the same Id is upgraded as well.
        /// </summary>
        public void UpgradeGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            WearingData tInventoryGoods = CreateInventoryGoodsIfNeeded(pGoodsType, pGoodsId);
            tInventoryGoods.Upgrade();

            WearingData tWaringGoods = GetWearingWithId(pGoodsType, pGoodsId);
            if (tWaringGoods != null)
            {
                tWaringGoods.Upgrade();
            }
        }

        /// <summary>
        /// Inventory takes precedence; the worn item is checked only when no inventory entry
        /// matches.
        /// </summary>
        private WearingData GetGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            var tResult = GetInventoryGoods(pGoodsType, pGoodsId);
            if(tResult == null)
            {
                return GetWearingWithId(pGoodsType, pGoodsId);
            }
            return tResult;
        }

        /// <summary>
        /// Linear search; returns null when the type has no list yet or no entry matches.
        /// </summary>
        private WearingData GetInventoryGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            if (GoodsContainer.ContainsKey(pGoodsType))
            {
                foreach (var tGoodsData in GoodsContainer[pGoodsType])
                {
                    if (tGoodsData.Id == pGoodsId)
                    {
                        return tGoodsData;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the same accessory object to the inventory entry, created if missing, and to a
        /// matching worn item.
        /// </summary>
        public void SetManufacturedAccessory(CharacterWearing pGoodsType, string pGoodsId, AccessoryProductionData pAccessory)
        {
            WearingData tInventoryGoods = CreateInventoryGoodsIfNeeded(pGoodsType, pGoodsId);
            tInventoryGoods.SetManufacturedAccessory(pAccessory);

            WearingData tWaringGoods = GetWearingWithId(pGoodsType, pGoodsId);
            if (tWaringGoods != null)
            {
                tWaringGoods.SetManufacturedAccessory(pAccessory);
            }
        }

        /// <summary>
        /// Unlike SetManufacturedAccessory, this does not create a missing inventory entry. Each
        /// copy found moves its own pending accessory into the slot.
        /// </summary>
        public void ReplaceMemberAccessory(CharacterWearing pGoodsType, string pGoodsId, int pReplacedSlot)
        {
            var tInventoryGoods = GetInventoryGoods(pGoodsType, pGoodsId);
            if(tInventoryGoods != null)
            {
                tInventoryGoods.ReplaceAccessory(pReplacedSlot);
            }

            var tWaringGoods = GetWearingWithId(pGoodsType, pGoodsId);
            if (tWaringGoods != null)
            {
                tWaringGoods.ReplaceAccessory(pReplacedSlot);
            }
        }
    }
}
