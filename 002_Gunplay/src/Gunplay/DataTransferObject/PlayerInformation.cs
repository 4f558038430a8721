/*
 * Models the player's state as sent by the server, plus helpers that query it. PlayerInformation
 * holds currencies, team members, formation, completed stages and battlefields, and materials.
 * Each TeamMemberData holds a worn weapon and equip plus an inventory of goods keyed by wearing
 * type. Goods lookups check the inventory first and fall back to the worn item, and ToString and
 * ToDebugMessage render the data as JSON or readable text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// Base for anything with an id and a level; the wearing classes below extend it.
    /// </summary>
    public class UpgradableData
    {
        [JsonProperty]
        public string Id;

        [JsonProperty]
        public int Level;
    }

    public class GenerativeProperty
    {
        [JsonProperty]
        public string PropertyId;

        [JsonProperty]
        public float Value;
    }

    /// <summary>
    /// An accessory with its generated properties; ToString yields its JSON, which other debug
    /// reports print.
    /// </summary>
    public class AccessoryProductionData
    {
        [JsonProperty]
        public string Id;

        [JsonProperty]
        public GenerativeProperty[] Properties;

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    /// <summary>
    /// Adds a manufactured accessory, replaceable through SetManufacturedAccessory, and a list of
    /// equipped accessories.
    /// </summary>
    public class WearingData : UpgradableData
    {
        [JsonProperty]
        public AccessoryProductionData ManufacturedAccessory;

        [JsonProperty]
        public List<AccessoryProductionData> EquippedAccessories;

        public void SetManufacturedAccessory(AccessoryProductionData pManufacturedAccessory)
        {
            ManufacturedAccessory = pManufacturedAccessory;
        }
    }

    /// <summary>
    /// Empty subclasses; WeaponData and EquipData only give the two worn items their own types.
    /// </summary>
    public class WeaponData : WearingData
    {

    }

    public class EquipData : WearingData
    {

    }

    public class TeamMemberData
    {
        [JsonProperty]
        public string Id;
        [JsonProperty]
        public string AllyId;
        [JsonProperty]
        public int Exp;

        [JsonProperty]
        public WeaponData Weapon;
        [JsonProperty]
        public EquipData Equip;

        /// <summary>
        /// Goods grouped by wearing type; GetGoods searches here before the worn items, so it must
        /// be non-null.
        /// </summary>
        [JsonProperty]
        public Dictionary<CharacterWearing, List<WearingData>> GoodsContainer;

        /// <summary>
        /// True when GetGoods finds the goods; it throws in the same cases GetGoods does.
        /// </summary>
        public bool HasGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            WearingData goods = GetGoods(pGoodsType, pGoodsId);
            return (goods != null);
        }

        /// <summary>
        /// If a type other than WEAPON or EQUIP is missing from the inventory, the worn-item lookup
        /// throws ArgumentException.
        /// </summary>
        public WearingData GetGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            WearingData goods = GetInventoryGoods(pGoodsType, pGoodsId);
            if (goods == null)
            {
                goods = GetWearingWithId(pGoodsType, pGoodsId);
            }
            return goods;
        }

        private WearingData GetInventoryGoods(CharacterWearing pGoodsType, string pGoodsId)
        {
            if (GoodsContainer.ContainsKey(pGoodsType))
            {
                // Returns the first goods with a matching id; ids are compared with string ==, so
                // case matters.
                foreach (WearingData goods in GoodsContainer[pGoodsType])
                {
                    if (goods.Id == pGoodsId)
                    {
                        return goods;
                    }
                }
            }
            return null;
        }

        private WearingData GetWearingWithId(CharacterWearing pWearing, string pGoodsId)
        {
            WearingData goods = GetWearing(pWearing);
            // The worn item's Id is read with no null check, so that item must be present whenever
            // the inventory search misses.
            if (goods.Id == pGoodsId)
            {
                return goods;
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
        /// Serializes the whole member, inventory included; PlayerInformation.ToDebugMessage relies
        /// on this when listing members.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

	public class PlayerInformation
	{
        /// <summary>
        /// 玩家名字
        /// </summary>
        [JsonProperty]
        public string Name;

        /// <summary>
        /// 玩家擁有的貨幣
        /// </summary>
        [JsonProperty]
        public Dictionary<byte, int> Currencies;

        /// <summary>
        /// 玩家擁有的戰友資訊
        /// </summary>
        [JsonProperty]
        public List<TeamMemberData> Members;

        /// <summary>
        /// 玩家的出戰隊形
        /// </summary>
        [JsonProperty]
        public string[] Formation;

        /// <summary>
        /// 玩家已完成的關卡清單
        /// </summary>
        [JsonProperty]
        public List<string> StageCompletedList;

        /// <summary>
        /// 玩家已完成的戰場清單
        /// </summary>
        [JsonProperty]
        public List<string> BattlefieldCompletedList;

        /// <summary>
        /// 玩家擁有的材料
        /// </summary>
        [JsonProperty]
        public Dictionary<string, int> Materials;

        /// <summary>
        /// 不需要達成前置關卡即可進入的關卡參考數值
        /// </summary>
        private const string NO_CONDITION = "0";

        /// <summary>
        /// Linear search by id; with no match it logs an error through Unity and returns null, so
        /// callers must handle null.
        /// </summary>
        public TeamMemberData GetTeamMember(string pId)
        {
            foreach (TeamMemberData data in Members)
            {
                if (data.Id == pId)
                {
                    return data;
                }
            }
            Debug.LogError(string.Format("Not found id[{0}] from Members.", pId));
            return null;
        }

        /// <summary>
        /// Adds the stage only once, so repeated completions leave the list unchanged.
        /// </summary>
        public void Complete(string pStageId)
        {
            if (!StageCompletedList.Contains(pStageId))
            {
                StageCompletedList.Add(pStageId);
            }
        }

        public bool IsStageCompleted(string pStageId)
        {
            // Returns true for "0" even when it is absent from the list.
            if (pStageId == NO_CONDITION)
            {
                return true;
            }

            return StageCompletedList.Contains(pStageId);
        }

        /// <summary>
        /// 玩家所有資訊的debug字串
        /// </summary>
        public string ToDebugMessage()
        {
            // Every collection below is read, so Currencies, Members, Formation,
            // StageCompletedList and Materials must be non-null; BattlefieldCompletedList is not
            // printed.
            string debugMessage = string.Format("\nPlayer Name: {0}", Name);

            debugMessage += "\n\nPlayer Currencies";
            debugMessage += ResourcesDebugger.ToDebugMessage(Currencies);

            debugMessage += "\n\nPlayer Members";
            for (int i = 0; i < Members.Count; i++)
            {
                debugMessage += string.Format("\n {0}", Members[i]);
            }

            debugMessage += "\n\nPlayer Formation";
            for (int i = 0; i < Formation.Length; i++)
            {
                // Example: a Formation of ["a","b"] prints Slot[0]: Member Id[a] and Slot[1]:
                // Member Id[b].
                debugMessage += string.Format("\n Slot[{0}]: Member Id[{1}]", i, Formation[i]);
            }

            debugMessage += "\n\nPlayer Stage Completed List";
            // An empty stage list prints NONE. instead of leaving the section blank.
            if (StageCompletedList.Count == 0)
            {
                debugMessage += "\n NONE.";
            }
            else
            {
                for (int i = 0; i < StageCompletedList.Count; i++)
                {
                    debugMessage += string.Format("\n Stage[{0}]", StageCompletedList[i]);
                }
            }

            debugMessage += "\n\nPlayer Materials";
            foreach (var item in Materials)
            {
                debugMessage += string.Format("\n {0}: {1}", item.Key, item.Value);
            }

            debugMessage += "\n";

            return debugMessage;
        }
    }
}
