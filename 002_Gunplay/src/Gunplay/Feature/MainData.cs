/*
 * Holds one lazily created, process-wide player profile that UpdatePlayerInformation fills from a
 * PlayerInformation snapshot; the rest of the game then reads and changes it in place. Team
 * members are wrapped as ClientTeamMemberData, kept in ascending ally ID order, and found by
 * member id or by ally ID through linear scans. Stage results flow from AddCompletedStage into
 * BattlefieldCompletedList. GetUnlockedBattlefield compares that list's count with a snapshot to
 * report the next map once. The player id and current location persist through PlayerPrefsManager,
 * currencies, materials and gear live only in memory, and profile and currency changes are
 * announced through EventCenter.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using CynoFen;
using WeaponData = Gunplay.DataTransferObject.WeaponData;

namespace Gunplay.Feature
{
    public class MainData
    {
        /// <summary>
        /// Config key that GetMaterialMaxAmount looks up once to get the cap shared by every
        /// material.
        /// </summary>
        private const string MATERIAL_MAX_AMOUNT = "Material_Maximum";

        /// <summary>
        /// Created on first access with no locking, so all callers share one object; it holds no
        /// profile until UpdatePlayerInformation runs.
        /// </summary>
        public static MainData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainData();
                }
                return instance;
            }
        }

        /// <summary>
        /// Builds a new BaseUserData on every read from the stored or freshly generated player id,
        /// an empty string and 1, so the first read may write to PlayerPrefs.
        /// </summary>
        public EvtaRio.Library.DataTransmission.BaseUserData UserData
        {
            get
            {
                string orCreatePlayerId = GetOrCreatePlayerId();
                UnityEngine.Debug.Log("Player Id: " + orCreatePlayerId);
                return new EvtaRio.Library.DataTransmission.BaseUserData(orCreatePlayerId, string.Empty, 1);
            }
        }

        /// <summary>
        /// When the saved id is missing or empty, a new GUID is stored, so later calls and later
        /// sessions return the same value.
        /// </summary>
        private string GetOrCreatePlayerId()
        {
            string key = PlayerPrefsManager.GetKey<string>("PlayerId");
            if (string.IsNullOrEmpty(key))
            {
                key = Guid.NewGuid().ToString();
                PlayerPrefsManager.SetKey("PlayerId", key);
            }
            return key;
        }

        /// <summary>
        /// Raised by AddCompletedStage when a battlefield is newly added, and cleared by
        /// UpdateUnlockedBattlefieldCount; UpdatePlayerInformation leaves it unchanged.
        /// </summary>
        public bool HasNewUnlockedBattlefield { get; private set; }

        /// <summary>
        /// Member ids of the current line-up; GetLeaderAllyID treats slot 0 as the leader.
        /// </summary>
        public string[] Formation { get; private set; }

        /// <summary>
        /// Replaces the whole in-memory profile. UPDATE_CURRENCIES fires after the name and
        /// currencies are set but before the line-up and members, so its listeners still see the
        /// old team. UPDATE_PLAYER_INFO fires last. Resetting previousBattlefieldCompletedCount to
        /// the received count means battlefields completed before this snapshot are never reported
        /// as newly unlocked.
        /// </summary>
        public void UpdatePlayerInformation(PlayerInformation pPlayerInfo)
        {
            UnityEngine.Debug.Log("UpdatePlayerInformation: " + pPlayerInfo.ToDebugMessage());
            this.PlayerName = pPlayerInfo.Name;
            this.Currencies = pPlayerInfo.Currencies;
            EventCenter.Notify(MainEvent.UPDATE_CURRENCIES, null);
            this.Formation = pPlayerInfo.Formation;
            this.ProcessMemeberList(pPlayerInfo.Members);
            this.StageCompletedList = pPlayerInfo.StageCompletedList;
            this.BattlefieldCompletedList = pPlayerInfo.BattlefieldCompletedList;
            if (this.BattlefieldCompletedList != null)
            {
                this.previousBattlefieldCompletedCount = this.BattlefieldCompletedList.Count;
            }
            else
            {
                this.previousBattlefieldCompletedCount = 0;
            }
            this.SetMaterialDict(pPlayerInfo.Materials);
            EventCenter.Notify(MainEvent.UPDATE_PLAYER_INFO, null);
        }

        /// <summary>
        /// Fills CurrentLocation only while it is null. The saved PlayerPrefs value comes first,
        /// then the last completed battlefield, then the first entry of pBattlefieldIDs. With none
        /// of these the location stays null, and a derived value is not saved back.
        /// </summary>
        public void DoLocationInitializationIfNeeded(string[] pBattlefieldIDs)
        {
            if (this.CurrentLocation == null)
            {
                string key = PlayerPrefsManager.GetKey<string>("CurrentLocation");
                if (string.IsNullOrEmpty(key))
                {
                    if (this.BattlefieldCompletedList != null && this.BattlefieldCompletedList.Count > 0)
                    {
                        this.CurrentLocation = this.GetLastCompletedBattlefield();
                    }
                    else if (pBattlefieldIDs != null && pBattlefieldIDs.Length > 0)
                    {
                        this.CurrentLocation = pBattlefieldIDs[0];
                    }
                }
                else
                {
                    this.CurrentLocation = key;
                }
            }
        }

        /// <summary>
        /// Expects a non-empty list whose entries were appended in completion order, so the last
        /// entry is the most recent.
        /// </summary>
        private string GetLastCompletedBattlefield()
        {
            return this.BattlefieldCompletedList[this.BattlefieldCompletedList.Count - 1];
        }

        public string GetCurrentLocation()
        {
            return this.CurrentLocation;
        }

        /// <summary>
        /// Saved at once, so DoLocationInitializationIfNeeded prefers it in a later session.
        /// </summary>
        public void SetCurrentLocation(string pBattlefieldID)
        {
            this.CurrentLocation = pBattlefieldID;
            PlayerPrefsManager.SetKey("CurrentLocation", pBattlefieldID);
        }

        /// <summary>
        /// True when more battlefields are completed now than at the last snapshot, for example 3
        /// now against a snapshot of 2.
        /// </summary>
        public bool HasUnlockedBattlefield()
        {
            int currentBattlefieldCompletedCount = this.GetCurrentBattlefieldCompletedCount();
            return currentBattlefieldCompletedCount > this.previousBattlefieldCompletedCount;
        }

        /// <summary>
        /// Moves the snapshot forward so each unlock is reported only once.
        /// </summary>
        private void UpdateUnlockedBattlefieldCount()
        {
            int currentBattlefieldCompletedCount = this.GetCurrentBattlefieldCompletedCount();
            this.previousBattlefieldCompletedCount = currentBattlefieldCompletedCount;
            this.HasNewUnlockedBattlefield = false;
        }

        /// <summary>
        /// Returns the battlefield after the most recently completed one in pBattlefieldIDs, and
        /// uses up the unlock even when it returns null. Example: with ids [A, B, C] and B last
        /// completed, the index goes from 1 to 2, so C is returned unless the player is already at
        /// C. An id that is not in the array gives -1 and then 0, the first entry. Completing the
        /// final entry steps past the end and gives null.
        /// </summary>
        public string GetUnlockedBattlefield(string[] pBattlefieldIDs)
        {
            if (this.HasUnlockedBattlefield())
            {
                this.UpdateUnlockedBattlefieldCount();
                string lastCompletedBattlefield = this.GetLastCompletedBattlefield();
                int index = this.FindIndex(pBattlefieldIDs, lastCompletedBattlefield);
                index++;
                string battlefield = this.GetBattlefield(pBattlefieldIDs, index);
                if (battlefield != null && this.CurrentLocation != battlefield)
                {
                    return battlefield;
                }
            }
            return null;
        }

        /// <summary>
        /// An index outside the array gives null instead of throwing.
        /// </summary>
        private string GetBattlefield(string[] pBattlefieldIDs, int pIndex)
        {
            if (pIndex >= 0 && pIndex < pBattlefieldIDs.Length)
            {
                return pBattlefieldIDs[pIndex];
            }
            return null;
        }

        /// <summary>
        /// Linear search with ordinal string equality that returns the first match, or -1 when
        /// nothing matches.
        /// </summary>
        private int FindIndex(string[] pBattlefieldIDs, string pBattlefield)
        {
            int result = -1;
            for (int i = 0; i < pBattlefieldIDs.Length; i++)
            {
                if (pBattlefield == pBattlefieldIDs[i])
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// A list that was never received counts as zero completions.
        /// </summary>
        private int GetCurrentBattlefieldCompletedCount()
        {
            if (this.BattlefieldCompletedList == null)
            {
                return 0;
            }
            return this.BattlefieldCompletedList.Count;
        }

        /// <summary>
        /// Reuses the existing list by clearing it, so any other holder of the same list sees the
        /// new contents. pMembers must not be null, and members end in ascending ally ID order
        /// whatever order they arrive in.
        /// </summary>
        private void ProcessMemeberList(List<TeamMemberData> pMembers)
        {
            if (this.MemberList == null)
            {
                this.MemberList = new List<ClientTeamMemberData>(pMembers.Count);
            }
            else
            {
                this.MemberList.Clear();
            }
            for (int i = 0; i < pMembers.Count; i++)
            {
                ClientTeamMemberData item = new ClientTeamMemberData(pMembers[i]);
                this.MemberList.Add(item);
            }
            this.MemberList.Sort(new Comparison<ClientTeamMemberData>(this.SortOnAllyID));
        }

        /// <summary>
        /// Ascending comparison that returns -1, 1 or 0.
        /// </summary>
        private int SortOnAllyID(ClientTeamMemberData x, ClientTeamMemberData y)
        {
            if (x.AllyData.ID < y.AllyData.ID)
            {
                return -1;
            }
            if (x.AllyData.ID > y.AllyData.ID)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Stage 0 always counts as completed. Stage ids are stored as strings, so the int is
        /// converted before the lookup, and StageCompletedList must already be set.
        /// </summary>
        public bool IsStageCompleted(int pStageID)
        {
            return pStageID == 0 || this.StageCompletedList.Contains(pStageID.ToString());
        }

        /// <summary>
        /// A null or empty id counts as completed, so an empty requirement never blocks. A null
        /// completed list makes every real id count as not completed.
        /// </summary>
        public bool IsBattlefieldCompleted(string pBattlefieldId)
        {
            return string.IsNullOrEmpty(pBattlefieldId) || (this.BattlefieldCompletedList != null && this.BattlefieldCompletedList.Contains(pBattlefieldId));
        }

        /// <summary>
        /// False when no world war is selected (an activity stage's id is no war). Otherwise every
        /// battlefield in the current war's WarData must be completed, and an empty Battlefields
        /// array gives true.
        /// </summary>
        public bool IsAllBattlefieldCompleted()
        {
            if (string.IsNullOrEmpty(BattleData.Instance.CurActivityID) || BattleData.Instance.CurActivityType != ActivityType.WORLD_WAR)
            {
                return false;
            }
            WarData warData = StaticBase<string, WarData, WarDataManager>.Instance.Find(BattleData.Instance.CurActivityID);
            for (int i = 0; i < warData.Battlefields.Length; i++)
            {
                if (!this.IsBattlefieldCompleted(warData.Battlefields[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the enum's byte value as the dictionary key. The key must already exist, because +=
        /// reads the entry before writing it, and a negative change subtracts.
        /// </summary>
        public void UpdateCurrency(ResourceType pCurrencyType, int pChangeValue)
        {
            this.Currencies[(byte)pCurrencyType] += pChangeValue;
            EventCenter.Notify(MainEvent.UPDATE_CURRENCIES, null);
        }

        /// <summary>
        /// The key must exist in Currencies, because the indexer is used here rather than
        /// TryGetValue.
        /// </summary>
        public int GetCurrency(ResourceType pCurrencyType)
        {
            return this.Currencies[(byte)pCurrencyType];
        }

        public string GetPlayerName()
        {
            return this.PlayerName;
        }

        public void SetPlayerName(string pNewName)
        {
            this.PlayerName = pNewName;
            EventCenter.Notify(MainEvent.UPDATE_PLAYER_NAME, null);
        }

        /// <summary>
        /// Resolves Formation[0], the leader slot, and gives -1 when that member is not in
        /// MemberList.
        /// </summary>
        public int GetLeaderAllyID()
        {
            return this.GetAllyID(this.Formation[0]);
        }

        /// <summary>
        /// A null id returns null at once; an unknown id also gives null after a full scan.
        /// </summary>
        public ClientTeamMemberData GetClientTeamMemberData(string pID)
        {
            if (pID == null)
            {
                return null;
            }
            for (int i = 0; i < this.MemberList.Count; i++)
            {
                ClientTeamMemberData clientTeamMemberData = this.MemberList[i];
                if (clientTeamMemberData.TeamMemberData.Id == pID)
                {
                    return clientTeamMemberData;
                }
            }
            return null;
        }

        /// <summary>
        /// -1 marks an unknown member; IsUsingAlly compares this value against real ally IDs.
        /// </summary>
        public int GetAllyID(string pTeamMemberDataID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pTeamMemberDataID);
            if (clientTeamMemberData != null)
            {
                return clientTeamMemberData.AllyData.ID;
            }
            return -1;
        }

        public WeaponData GetCurWeaponData(string pTeamMemberDataID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pTeamMemberDataID);
            if (clientTeamMemberData != null)
            {
                return clientTeamMemberData.TeamMemberData.Weapon;
            }
            return null;
        }

        /// <summary>
        /// The string weapon id is parsed to an int, and -1 is returned when the member is unknown
        /// or has no weapon data.
        /// </summary>
        public int GetCurWeaponID(string pTeamMemberDataID)
        {
            WeaponData curWeaponData = this.GetCurWeaponData(pTeamMemberDataID);
            if (curWeaponData != null)
            {
                return int.Parse(curWeaponData.Id);
            }
            return -1;
        }

        /// <summary>
        /// Delegates to the member's GetGoods and gives null for an unknown member.
        /// </summary>
        public WearingData GetWearingData(CharacterWearing pWearingType, string pTeamMemberDataID, string pGoodsID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pTeamMemberDataID);
            WearingData result = null;
            if (clientTeamMemberData != null)
            {
                result = clientTeamMemberData.TeamMemberData.GetGoods(pWearingType, pGoodsID);
            }
            return result;
        }

        /// <summary>
        /// For every property of every equipped accessory, finds the character attribute that
        /// property affects and adds its value into pAffectAttributeDict. A missing key starts from
        /// 0, the TryGetValue default. Existing entries are added to, not replaced, so one
        /// dictionary can collect totals over several wearings. Example: two accessory properties
        /// of value 5 that map to the same attribute leave an empty dictionary with 10 under that
        /// key.
        /// </summary>
        public void CalculateAccessoryAttributeChangeDict(WearingData pWearingData, ref Dictionary<int, float> pAffectAttributeDict)
        {
            if (pWearingData.EquippedAccessories == null)
            {
                return;
            }
            for (int i = 0; i < pWearingData.EquippedAccessories.Count; i++)
            {
                AccessoryProductionData accessoryProductionData = pWearingData.EquippedAccessories[i];
                for (int j = 0; j < accessoryProductionData.Properties.Length; j++)
                {
                    GenerativeProperty generativeProperty = accessoryProductionData.Properties[j];
                    AccessoryPropertyData accessoryPropertyData = StaticBase<string, AccessoryPropertyData, AccessoryPropertyDataManager>.Instance.Find(generativeProperty.PropertyId);
                    int key = EquipService.ConvertWearingDataPropertyToCharAttribute(accessoryPropertyData.AffectWearingProperty);
                    float currentValue;
                    pAffectAttributeDict.TryGetValue(key, out currentValue);
                    pAffectAttributeDict[key] = currentValue + (float)generativeProperty.Value;
                }
            }
        }

        /// <summary>
        /// Both a null Equip.Id and an unknown member give -1; otherwise the string id is parsed to
        /// an int.
        /// </summary>
        public int GetCurEquipID(string pTeamMemberDataID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pTeamMemberDataID);
            if (clientTeamMemberData != null)
            {
                if (clientTeamMemberData.TeamMemberData.Equip.Id == null)
                {
                    return -1;
                }
                return int.Parse(clientTeamMemberData.TeamMemberData.Equip.Id);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Matches on the member's AllyId string parsed to an int, not on AllyData.ID, and gives
        /// null when the ally is not owned.
        /// </summary>
        public ClientTeamMemberData GetClientTeamMemberDataByAllyID(int pAllyID)
        {
            for (int i = 0; i < this.MemberList.Count; i++)
            {
                ClientTeamMemberData clientTeamMemberData = this.MemberList[i];
                if (int.Parse(clientTeamMemberData.TeamMemberData.AllyId) == pAllyID)
                {
                    return clientTeamMemberData;
                }
            }
            return null;
        }

        public string GetTeamMemberDataIDByAllyID(int pAllyID)
        {
            ClientTeamMemberData clientTeamMemberDataByAllyID = this.GetClientTeamMemberDataByAllyID(pAllyID);
            if (clientTeamMemberDataByAllyID != null)
            {
                return clientTeamMemberDataByAllyID.TeamMemberData.Id;
            }
            return null;
        }

        /// <summary>
        /// An ally counts as unlocked when a member record exists for it.
        /// </summary>
        public bool IsAllyUnlockd(int pAllyID)
        {
            return this.GetClientTeamMemberDataByAllyID(pAllyID) != null;
        }

        /// <summary>
        /// Resolves each formation slot's member id to an ally ID and compares it with pAllyID.
        /// </summary>
        public bool IsUsingAlly(int pAllyID)
        {
            for (int i = 0; i < this.Formation.Length; i++)
            {
                if (this.GetAllyID(this.Formation[i]) == pAllyID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for an ally that is not owned.
        /// </summary>
        public int GetAllyExp(int pAllyID)
        {
            ClientTeamMemberData clientTeamMemberDataByAllyID = this.GetClientTeamMemberDataByAllyID(pAllyID);
            if (clientTeamMemberDataByAllyID != null)
            {
                return clientTeamMemberDataByAllyID.TeamMemberData.Exp;
            }
            return 0;
        }

        /// <summary>
        /// Adds the gain in memory only, and only to members in the formation; every slot must
        /// resolve to a member.
        /// </summary>
        public void AddExpToAllTeamMember(int pExpGain)
        {
            for (int i = 0; i < this.Formation.Length; i++)
            {
                ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(this.Formation[i]);
                clientTeamMemberData.TeamMemberData.Exp += pExpGain;
            }
        }

        /// <summary>
        /// An owned ally gets the character's base MaxHP plus GetTotalHpUp. An unowned ally falls
        /// back to the base MaxHP found through the static AllyData and CharData.
        /// </summary>
        public int GetMaxHP(int pAllyID)
        {
            ClientTeamMemberData clientTeamMemberDataByAllyID = this.GetClientTeamMemberDataByAllyID(pAllyID);
            CharData charData;
            if (clientTeamMemberDataByAllyID != null)
            {
                charData = StaticBase<int, CharData, CharDataManager>.Instance.Find(clientTeamMemberDataByAllyID.AllyData.CharID);
                return charData.MaxHP + clientTeamMemberDataByAllyID.GetTotalHpUp();
            }
            AllyData allyData = StaticBase<int, AllyData, AllyDataManager>.Instance.Find(pAllyID);
            charData = StaticBase<int, CharData, CharDataManager>.Instance.Find(allyData.CharID);
            return charData.MaxHP;
        }

        /// <summary>
        /// Stores the given array reference and sends no event.
        /// </summary>
        public void UpdateFormation(string[] pNewFormation)
        {
            this.Formation = pNewFormation;
        }

        /// <summary>
        /// Goods ids are compared as strings, so pWeaponID is converted first; an unknown member
        /// gives false.
        /// </summary>
        public bool IsWeaponUnlocked(string pMemberID, int pWeaponID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pMemberID);
            return clientTeamMemberData != null && clientTeamMemberData.TeamMemberData.HasGoods(CharacterWearing.WEAPON, pWeaponID.ToString());
        }

        public bool IsEquipUnlocked(string pMemberID, int pEquipID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberData(pMemberID);
            return clientTeamMemberData != null && clientTeamMemberData.TeamMemberData.HasGoods(CharacterWearing.EQUIP, pEquipID.ToString());
        }

        /// <summary>
        /// Walks forward through every ally ID from static data, skips allies with no member
        /// record, and wraps to the start. It returns the first owned ally after the given member.
        /// Example: with static IDs [1,2,3,4] and allies 1 and 3 owned, starting at 3 moves to
        /// index 3, skips ally 4, wraps and returns ally 1. With only one owned ally the walk comes
        /// back to that same ally. An unknown member id gives null.
        /// </summary>
        public ClientTeamMemberData GetNextClientTeamMemberData(string pTeamMemberID)
        {
            this.CheckAndInitStaticAllyIDArray();
            for (int i = 0; i < this.MemberList.Count; i++)
            {
                ClientTeamMemberData clientTeamMemberData = this.MemberList[i];
                if (clientTeamMemberData.TeamMemberData.Id == pTeamMemberID)
                {
                    int index = Array.IndexOf<int>(this.staticAllyIDArray, clientTeamMemberData.AllyData.ID);
                    index++;
                    int allyID = -1;
                    ClientTeamMemberData clientTeamMemberDataByAllyID = null;
                    int tries = 0;
                    do
                    {
                        // Limits the walk to 101 lookups; leaving here returns the result of the
                        // last lookup, which may be null.
                        if (tries > 100)
                        {
                            break;
                        }
                        // Wraps back to the start of the static ID array.
                        if (index >= this.staticAllyIDArray.Length)
                        {
                            index -= this.staticAllyIDArray.Length;
                        }
                        allyID = this.staticAllyIDArray[index];
                        clientTeamMemberDataByAllyID = this.GetClientTeamMemberDataByAllyID(allyID);
                        index++;
                        tries++;
                    }
                    while (clientTeamMemberDataByAllyID == null);
                    return clientTeamMemberDataByAllyID;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetNextClientTeamMemberData, but walks backwards and wraps from the start of the
        /// array to its end.
        /// </summary>
        public ClientTeamMemberData GetPrevClientTeamMemberData(string pTeamMemberID)
        {
            this.CheckAndInitStaticAllyIDArray();
            for (int i = 0; i < this.MemberList.Count; i++)
            {
                ClientTeamMemberData clientTeamMemberData = this.MemberList[i];
                if (clientTeamMemberData.TeamMemberData.Id == pTeamMemberID)
                {
                    int index = Array.IndexOf<int>(this.staticAllyIDArray, clientTeamMemberData.AllyData.ID);
                    index--;
                    int allyID = -1;
                    ClientTeamMemberData clientTeamMemberDataByAllyID = null;
                    int tries = 0;
                    do
                    {
                        if (tries > 100)
                        {
                            break;
                        }
                        // Wraps to the end of the static ID array.
                        if (index < 0)
                        {
                            index += this.staticAllyIDArray.Length;
                        }
                        allyID = this.staticAllyIDArray[index];
                        clientTeamMemberDataByAllyID = this.GetClientTeamMemberDataByAllyID(allyID);
                        index--;
                        tries++;
                    }
                    while (clientTeamMemberDataByAllyID == null);
                    return clientTeamMemberDataByAllyID;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the ally ID list once from static AllyData and keeps it for the object's
        /// lifetime, so the cycling order follows that table's ToArray order.
        /// </summary>
        private void CheckAndInitStaticAllyIDArray()
        {
            if (this.staticAllyIDArray == null)
            {
                AllyData[] array = StaticBase<int, AllyData, AllyDataManager>.Instance.ToArray();
                this.staticAllyIDArray = new int[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    this.staticAllyIDArray[i] = array[i].ID;
                }
            }
        }

        /// <summary>
        /// An unknown material reads as 0, the TryGetValue default; MaterialDict must already be
        /// set.
        /// </summary>
        public int GetMaterialAmount(string pMaterialID)
        {
            int result;
            this.MaterialDict.TryGetValue(pMaterialID, out result);
            return result;
        }

        /// <summary>
        /// Keeps the caller's dictionary reference, so later updates change that same dictionary.
        /// </summary>
        public void SetMaterialDict(Dictionary<string, int> pDict)
        {
            this.MaterialDict = pDict;
        }

        /// <summary>
        /// -1 means the cap is not loaded yet; the config value is parsed on first use and cached.
        /// </summary>
        private int GetMaterialMaxAmount()
        {
            if (this.MaterialMaxAmount == -1)
            {
                ConfigData configData = StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find(MainData.MATERIAL_MAX_AMOUNT);
                this.MaterialMaxAmount = configData.Value.ToInt();
            }
            return this.MaterialMaxAmount;
        }

        /// <summary>
        /// Clamps only from above: adding 30 to 80 with a cap of 99 stores 99, while a negative
        /// change is stored unclamped. A material that was missing gets a new entry.
        /// </summary>
        public void UpdateMaterialAmount(string pMaterialID, int pChangeValue)
        {
            int materialAmount = this.GetMaterialAmount(pMaterialID);
            int newAmount = materialAmount + pChangeValue;
            int materialMaxAmount = this.GetMaterialMaxAmount();
            if (newAmount > materialMaxAmount)
            {
                newAmount = materialMaxAmount;
            }
            this.MaterialDict[pMaterialID] = newAmount;
        }

        /// <summary>
        /// True as soon as any one material is at or above the cap.
        /// </summary>
        public bool HasAnyMaterialReachesMax()
        {
            bool result = false;
            int materialMaxAmount = this.GetMaterialMaxAmount();
            foreach (KeyValuePair<string, int> keyValuePair in this.MaterialDict)
            {
                if (keyValuePair.Value >= materialMaxAmount)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Passes the member to AllyService.GetRank, or null when the ally is not owned.
        /// </summary>
        public int GetRank(int pAllyID)
        {
            ClientTeamMemberData clientTeamMemberData = this.GetClientTeamMemberDataByAllyID(pAllyID);
            return AllyService.GetRank(clientTeamMemberData);
        }

        /// <summary>
        /// Appends the stage id as a string with no duplicate check. It then asks the battlefield
        /// table whether pBattlefieldID is now complete, given all completed stages. The
        /// battlefield is added only once, and only then is HasNewUnlockedBattlefield raised. The
        /// count snapshot is left for GetUnlockedBattlefield to compare.
        /// </summary>
        public void AddCompletedStage(int pStageID, string pBattlefieldID)
        {
            this.StageCompletedList.Add(pStageID.ToString());
            bool flag = StaticBase<string, BattlefieldData, BattlefieldDataManager>.Instance.IsBattlefieldCompleted(pBattlefieldID, this.StageCompletedList);
            if (flag)
            {
                if (this.BattlefieldCompletedList == null)
                {
                    this.BattlefieldCompletedList = new List<string>();
                }
                if (!this.BattlefieldCompletedList.Contains(pBattlefieldID))
                {
                    this.BattlefieldCompletedList.Add(pBattlefieldID);
                    this.HasNewUnlockedBattlefield = true;
                }
            }
        }

        /// <summary>
        /// Compares each required amount with the owned amount, counting a missing material as 0.
        /// It stops at the first shortfall, and an empty requirement passes.
        /// </summary>
        public bool CheckHasEnoughMaterials(Dictionary<string, int> pDict)
        {
            bool flag = true;
            int amount = 0;
            foreach (KeyValuePair<string, int> keyValue in pDict)
            {
                amount = this.GetMaterialAmount(keyValue.Key);
                if (amount < keyValue.Value)
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }

        private static MainData instance;

        public WorldWarCamp PlayerJoinedCamp;

        private string PlayerName;

        private Dictionary<byte, int> Currencies;

        private List<ClientTeamMemberData> MemberList;

        private List<string> StageCompletedList;

        private List<string> BattlefieldCompletedList;

        private Dictionary<string, int> MaterialDict;

        private string CurrentLocation;

        /// <summary>
        /// Completed battlefield count at the last profile update or unlock report, compared by
        /// HasUnlockedBattlefield.
        /// </summary>
        private int previousBattlefieldCompletedCount;

        private int MaterialMaxAmount = -1;

        /// <summary>
        /// Every ally ID from static data, built lazily and used only for cycling between owned
        /// allies.
        /// </summary>
        private int[] staticAllyIDArray;
    }
}
