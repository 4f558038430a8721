/*
 * Keeps the state of one match behind a lazily created shared instance: a player count held at one
 * or more, a per-player setup table built from the local team formation, stage settings read for
 * the current stage, and timed battlefield buffs grouped by battlefield ID. InitFormationData
 * should run before players are looked up, because it fills the player table and also parses the
 * stage's comma-separated drop-buff IDs into StageRandomBuffList and DropSkillEffectLists. Most
 * stage getters read BattleData's current stage ID afresh on every call and fall back to stage 0
 * when that ID is not known. The battlefield buff dictionary is never created here and must be
 * assigned before buffs are added or read.
 */
using EvtaRio.Extension;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gunplay.Data;
using Gunplay.DataTransferObject;

namespace Gunplay.Feature
{
    public class MatchData
    {
        #region Constant value

        private const int MINIMUM_PLAYER_COUNT = 1;
        private const int ONE = 1;
        public const int TWO = 2;
        private const int THREE = 3;
        private const int FOUR = 4;
        #endregion

        /// <summary>
        /// Backing field for Instance; it is created on the first read and nothing here resets it.
        /// </summary>
        private static MatchData instance;

        public int LocalCharacterSelectionIndex { get; private set; }
        public Dictionary<byte, PlayerStaticDataInfo> PlayerStaticDataInfoDict { get; private set; }


        /// <summary>
        /// Maps a battlefield ID to its timed buffs in insertion order; it is null until assigned
        /// from outside, and only GetBattlefieldEffectDataListForGameplay checks for null.
        /// </summary>
        public Dictionary<string, List<BuffTime>> BattlefieldBuffDictionary;


        /// <summary>
        /// Starts at one, so a fresh match counts as single-player.
        /// </summary>
        private int _playerCount = MINIMUM_PLAYER_COUNT;
        public int PlayerCount
        {
            get
            {
                return _playerCount;
            }
            // Clamps instead of rejecting: setting 0 or -3 stores 1, while setting 6 stores 6
            // because there is no upper bound.
            set
            {
                _playerCount = value;
                if (_playerCount < MINIMUM_PLAYER_COUNT)
                {
                    _playerCount = MINIMUM_PLAYER_COUNT;
                }
            }
        }

        public bool AreTwoPlayers
        {
            get
            {
                return _playerCount == TWO;
            }
        }

        public bool AreThreePlayers
        {
            get
            {
                return _playerCount == THREE;
            }
        }

        public bool AreFourPlayers
        {
            get
            {
                return _playerCount == FOUR;
            }
        }

        /// <summary>
        /// True for any count above one, including counts above four that none of the AreTwo,
        /// AreThree or AreFour properties match.
        /// </summary>
        public bool AreMultiPlayer
        {
            get
            {
                return _playerCount > MINIMUM_PLAYER_COUNT;
            }
        }
        /// <summary>
        /// Read live from BattleData, so changing the stage there changes what every stage getter
        /// returns without re-initialising this object.
        /// </summary>
        private int CurStageID
        {
            get
            {
                return BattleData.Instance.CurStageID;
            }
        }
        #region Constructor/Destructor
        /// <summary>
        /// Starts with an empty player table, so GetPlayerStaticDataInfo finds nothing until
        /// InitFormationData runs.
        /// </summary>
        public MatchData()
        {
            PlayerStaticDataInfoDict = new Dictionary<byte, PlayerStaticDataInfo>();
        }
        #endregion
        /// <summary>
        /// Created on first access without locking; the public constructor still lets callers make
        /// separate instances that do not share this one's state.
        /// </summary>
        public static MatchData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MatchData();
                }

                return instance;
            }
        }
        public bool ReviveType = true;

        public List<StageRandomBuffData> StageRandomBuffList;
        /// <summary>
        /// Distinct skill IDs taken from the stage's drop buffs; SetStageRandomBuffData rebuilds it
        /// on every call.
        /// </summary>
        public HashSet<int> DropSkillEffectLists;
        public void DoInitialization(int pLocalCharacterSelectionIndex)
        {
            LocalCharacterSelectionIndex = pLocalCharacterSelectionIndex;
        }

        /// <summary>
        /// Replaces the player table with a new one built in formation order, then reloads the
        /// stage random buffs; any reference to the old dictionary held elsewhere keeps the old
        /// data.
        /// </summary>
        public void InitFormationData()
        {
            PlayerStaticDataInfoDict = new Dictionary<byte, PlayerStaticDataInfo>();
            PlayerStaticDataInfo data;
            ClientTeamMemberData clientMember;
            CharData clientChar;
            for (int i = 0; i < MainData.Instance.Formation.Length; i++)
            {
                string ID = MainData.Instance.Formation[i];
                clientMember = MainData.Instance.GetClientTeamMemberData(ID);
                clientChar = CharDataManager.Instance.Find(clientMember.AllyData.CharID);
                data = new PlayerStaticDataInfo();
                // Player IDs are one-based formation slots: a three-member formation gives IDs 1,
                // 2 and 3, all in the Self camp.
                byte playerID = (byte)(i + 1);
                data.camp = (int)TeamType.Self;
                data.playerID = playerID;
                data.charID = clientChar.ID;
                data.rankHpUp = clientMember.GetTotalHpUp();
                data.AI = clientChar.AI;
                data.AIMode = clientChar.AIMode;
                data.weaponData = clientMember.TeamMemberData.Weapon;
                data.equipData = clientMember.TeamMemberData.Equip;
                PlayerStaticDataInfoDict.Add(playerID, data);
            }

            // Recreated on each call so a repeated initialisation drops buffs from an earlier
            // stage; a null drop-buff string leaves the list empty and DropSkillEffectLists
            // unchanged.
            StageRandomBuffList = new List<StageRandomBuffData>();
            string ids = GetStageDropBuff();
            if (ids != null)
            {
                SetStageRandomBuffData(ids);
            }
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an ID outside the formation, for
        /// example 4 when the formation has three members.
        /// </summary>
        public PlayerStaticDataInfo GetPlayerStaticDataInfo(byte playerID)
        {
            return PlayerStaticDataInfoDict[playerID];
        }

        public string GetCurArtSceneName()
        {
            StageData stageData = null;
            // Pattern shared by most stage getters: use the current stage if the manager knows it,
            // otherwise use stage 0, which must exist for the lookup to succeed.
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.Map;
        }

        public GameMode GetStageGameMode()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.StageType;
        }
        public string GetStageSetUp()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.StageSetUp;
        }

        /// <summary>
        /// Unlike the other stage getters, Value1 and Value2 do not fall back to stage 0; an
        /// unknown stage yields 0.
        /// </summary>
        public int GetStageValue1()
        {
            StageData stageData;
            if (!StageDataManager.Instance.TryGetValue(CurStageID, out stageData))
            {
                return 0;
            }

            return stageData.Value1;
        }
        public int GetStageValue2()
        {
            StageData stageData;
            if (!StageDataManager.Instance.TryGetValue(CurStageID, out stageData))
            {
                return 0;
            }

            return stageData.Value2;
        }
        /// <summary>
        /// Returns the raw StageTime of the current stage, or of stage 0 when the current one is
        /// unknown, without converting units.
        /// </summary>
        public int GetStageTime()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.StageTime;
        }

        public string GetStageDropBuff()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.DropBuff;
        }
        public string GetStageName()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            // The stage name is a localization key, resolved to display text here.
            return LocalizationManager.Instance.GetLocalizedString(stageData.Name);
        }
        public string GetStageBGM()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.BGM;
        }
        /// <summary>
        /// Returns the first buff in insertion order whose effect has a matching launch reason, or
        /// null when the battlefield has no list or no entry matches.
        /// </summary>
        public BuffTime GetBattlefieldBuffTime(string pBattlefieldID, BattlefieldEffectData.LaunchReason pReason)
        {
            if (!BattlefieldBuffDictionary.ContainsKey(pBattlefieldID))
            {
                return null;
            }

            List<BuffTime> buffTimeList = BattlefieldBuffDictionary[pBattlefieldID];
            for (int i = 0; i < buffTimeList.Count; i++)
            {
                BuffTime buff = buffTimeList[i];
                BattlefieldEffectData data = BattlefieldEffectDataManager.Instance.Find(buff.EffectID);
                // EffectLaunchReason is stored as an int, so the enum value is cast for the
                // comparison.
                if (data.EffectLaunchReason == (int)pReason)
                {
                    return buff;
                }

            }

            return null;
        }

        /// <summary>
        /// Matches on effect ID alone; if the same effect was added twice, the earlier entry is
        /// returned.
        /// </summary>
        public BuffTime GetBattlefieldBuffTime(string pBattlefieldID, string pEffectID)
        {
            if (!BattlefieldBuffDictionary.ContainsKey(pBattlefieldID))
            {
                return null;
            }

            List<BuffTime> buffTimeList = BattlefieldBuffDictionary[pBattlefieldID];
            for (int i = 0; i < buffTimeList.Count; i++)
            {
                BuffTime buff = buffTimeList[i];
                if (buff.EffectID == pEffectID)
                {
                    return buff;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps only the two match-only property types, attack and HP speed, and always returns a
        /// new list, which is empty when the dictionary is null or the battlefield has no entry.
        /// </summary>
        public List<BattlefieldEffectData> GetBattlefieldEffectDataListForGameplay(string pBattlefieldID)
        {
            List<BattlefieldEffectData> dataList = new List<BattlefieldEffectData>();

            if (BattlefieldBuffDictionary == null)
            {
                return dataList;
            }

            if (!BattlefieldBuffDictionary.ContainsKey(pBattlefieldID))
            {
                return dataList;
            }

            List<BuffTime> buffTimeList = BattlefieldBuffDictionary[pBattlefieldID];
            for (int i = 0; i < buffTimeList.Count; i++)
            {
                BuffTime buff = buffTimeList[i];
                BattlefieldEffectData data = BattlefieldEffectDataManager.Instance.Find(buff.EffectID);
                switch (data.AffectPropertyType)
                {
                    case (int)BattlefieldEffectData.PropertyType.ATK:
                    case (int)BattlefieldEffectData.PropertyType.MaxHP:
                        dataList.Add(data);
                        break;
                }
            }

            return dataList;
        }

        public void AddBattlefieldBuffTime(string pBattlefieldID, string pEffectID)
        {
            BattlefieldEffectData data = BattlefieldEffectDataManager.Instance.Find(pEffectID);
            // TimeSpan takes hours, minutes and seconds, so DurationTime counts minutes: a value
            // of 30 gives a buff lasting 30 minutes.
            TimeSpan buffedAmount = new TimeSpan(0, data.DurationTime, 0);

            BuffTime buffTime = new BuffTime(pEffectID, buffedAmount);
            // The expiry time is computed from the moment this call runs.
            buffTime.SetClientExpireTime(TimeUtility.CalculateClientExpireTime(buffedAmount));

            List<BuffTime> buffTimeList;
            // Creates the battlefield's list on first use; adding the same effect again appends a
            // second entry instead of extending the first.
            if (BattlefieldBuffDictionary.ContainsKey(pBattlefieldID))
            {
                buffTimeList = BattlefieldBuffDictionary[pBattlefieldID];
            }
            else
            {
                buffTimeList = new List<BuffTime>();
                BattlefieldBuffDictionary.Add(pBattlefieldID, buffTimeList);
            }
            buffTimeList.Add(buffTime);
        }

        /// <summary>
        /// Experience also falls back to stage 0's value when the current stage is unknown.
        /// </summary>
        public int GetStageExp()
        {
            StageData stageData = null;
            if (StageDataManager.Instance.ContainsKey(CurStageID))
            {
                stageData = StageDataManager.Instance.Find(CurStageID);
            }
            else
            {
                stageData = StageDataManager.Instance.Find(0);
            }
            return stageData.Exp;
        }

        /// <summary>
        /// Turns the comma-separated stage random buff IDs into list entries and a set of distinct
        /// skill IDs; StageRandomBuffList must already exist, as InitFormationData ensures.
        /// </summary>
        public void SetStageRandomBuffData(string ids)
        {
            string[] infoIDArray;
            if (ids.Split(',').Length == 0)
            {
                infoIDArray = new string[1];
                infoIDArray[1] = ids;
            }
            else
            {
                infoIDArray = ids.Split(',');
            }
            DropSkillEffectLists = new HashSet<int>();
            for (int j = 0; j < infoIDArray.Length; j++)
            {
                // Each ID's entry is appended ten times to StageRandomBuffList, so "5,9" gives
                // twenty entries, while the HashSet keeps each skill ID only once.
                for (int k = 0; k < 10; k++)
                {
                    StageRandomBuffData data = StageRandomBuffDataManager.Instance.Find(infoIDArray[j]);
                    if (data != null && !DropSkillEffectLists.Contains(data.SkillID))
                    {
                        DropSkillEffectLists.Add(data.SkillID);
                    }
                    // Appended even when Find returns null, so the list can hold null entries that
                    // the skill set skips.
                    StageRandomBuffList.Add(data);
                }
            }
        }

        /// <summary>
        /// Reads and splits the drop-buff string again on each call instead of using
        /// DropSkillEffectLists, so order and duplicates are kept: "3,7,3" gives three skill IDs,
        /// with the first one repeated at the end.
        /// </summary>
        public List<int> GetDropSkillEffectList()
        {
            List<string> infoIDList = new List<string>();
            List<int> result = new List<int>();

            string ids = this.GetStageDropBuff();
            if (ids.Split(',').Length == 0)
            {
                infoIDList.Add(ids);
            }
            else
            {
                for (int j = 0; j < ids.Split(',').Length; j++)
                {
                    infoIDList.Add(ids.Split(',')[j]);
                }
            }

            for (int j = 0; j < infoIDList.Count; j++)
            {
                StageRandomBuffData data = StageRandomBuffDataManager.Instance.Find(infoIDList[j]);
                if (data != null)
                {
                    result.Add(data.SkillID);
                }
            }
            return result;
        }
    }
}
