/*
 * Runs TrueSync-style behaviours locally on Unity's frame loop, with no network, in place of a
 * synced manager. Awake makes a character root and one shared input object; DoInitialization reads
 * match data, spawns player and AI characters through SyncedInstantiate, registers each by its
 * owner ID and sorts IDs into player groups. Each Update first starts newly spawned behaviours,
 * then runs input and update callbacks on every active one. Time, delta and tick values come
 * straight from Unity's clock. Group queries walk an ID array in either direction, wrapping
 * around, to find a living teammate.
 */
using UnityEngine;
using System.Collections.Generic;
using TrueSync;
using Gunplay.Game;
using System;
using Gunplay.Feature;

public class NoSyncManager : MonoBehaviour, ITrueSyncManager
{
    /// <summary>
    /// Every registered behaviour, in spawn order; Update calls them in this order each frame.
    /// </summary>
    private List<TrueSyncBehaviour> behaviourList = new List<TrueSyncBehaviour>();

    /// <summary>
    /// Behaviours spawned since the last Update, still waiting for OnSyncedStart.
    /// </summary>
    private List<TrueSyncBehaviour> queuedBehaviourList = new List<TrueSyncBehaviour>();

    private Dictionary<byte, TSPlayerInfo> allPlayerInfo = new Dictionary<byte, TSPlayerInfo>();

    /// <summary>
    /// All spawned characters keyed by owner ID, whatever their camp. Camp 0 and camp 1 characters
    /// go into the two dictionaries below only once AddCharacterAtferInitStaticData is called.
    /// </summary>
    private Dictionary<byte, CharacterInputController> allCharactersDict = new Dictionary<byte, CharacterInputController>();

    private Dictionary<byte, CharacterInputController> allControllers = new Dictionary<byte, CharacterInputController>();

    private Dictionary<byte, CharacterInputController> allNoneControllers = new Dictionary<byte, CharacterInputController>();

    public GameObject CharacterRoot { get; private set; }

    private TSPlayerInfo localPlayerInfo;

    public TrueSyncConfig Config
    {
        // Always null, because this manager has no TrueSync configuration.
        get { return null; }
    }

    private EscortTarget EscortTarget;

    public FP DeltaTime
    {
        // This is Unity's scaled frame delta, while Time below uses unscaled time.
        get { return (FP)UnityEngine.Time.deltaTime; }
    }

    public int Ticks
    {
        get { return UnityEngine.Time.frameCount; }
    }

    public int PlayerCount
    {
        get { return this.allPlayerInfo.Count; }
    }

    public FP Time
    {
        get { return (FP)UnityEngine.Time.unscaledTime; }
    }

    public List<TSPlayerInfo> Players
    {
        // Builds a new list on each call, so changing it leaves allPlayerInfo untouched.
        get { return new List<TSPlayerInfo>(allPlayerInfo.Values); }
    }

    private byte NextPlayerID
    {
        // One more than the number of characters, so with 3 characters this gives 4.
        get { return (byte)(this.allCharactersDict.Count + 1); }
    }

    public Dictionary<byte, CharacterInputController> Controllers
    {
        get { return this.allControllers; }
    }

    public Dictionary<byte, CharacterInputController> NoneControllers
    {
        get { return this.allNoneControllers; }
    }

    public CharacterInputController GetControler(byte Id)
    {
        // TryGetValue leaves v null when the ID isn't a camp 0 controller.
        CharacterInputController v = null;
        this.allControllers.TryGetValue(Id, out v);
        return v;
    }

    public CharacterInputController GetNoneControler(byte Id)
    {
        CharacterInputController v = null;
        this.allNoneControllers.TryGetValue(Id, out v);
        return v;
    }

    private List<CharacterInputController> aliveControllers = new List<CharacterInputController>();
    public List<CharacterInputController> AliveControllers
    {
        get { return aliveControllers; }
    }

    private List<CharacterInputController> aliveNoneControllers = new List<CharacterInputController>();
    public List<CharacterInputController> AliveNoneControllers
    {
        get { return aliveNoneControllers; }
    }

    public TSPlayerInfo LocalPlayer
    {
        get { return localPlayerInfo; }
        set { localPlayerInfo = value; }
    }

    void Awake()
    {
        CharacterRoot = new GameObject("CharacterRoot");
        TSRandom.Init();
        TrueSyncInput.CurrentInputData = new InputData();
        // Both properties then point at the same InputData object. Update keeps them tied to it.
        TrueSyncInput.CurrentSimulationData = TrueSyncInput.CurrentInputData;
        SingletonHolder.Instance.DoInitialization();
    }

    private void OnDestroy()
    {
        allCharactersDict.Clear();
        allControllers.Clear();
        allNoneControllers.Clear();
        aliveControllers.Clear();
        aliveNoneControllers.Clear();
    }

    private GameObject InitialPlayerGobj(PlayerStaticDataInfo obj)
    {
        // localPlayerInfo is set before SyncedInstantiate, which stamps this info as owner on
        // every behaviour. That makes owner.Id equal playerID when AddCharacterController keys the
        // character.
        localPlayerInfo = new TSPlayerInfo(obj.playerID, string.Empty);
        // Dictionary.Add throws if this player ID has already been added.
        allPlayerInfo.Add(obj.playerID, localPlayerInfo);
        var gobj = SyncedInstantiate(CharacterCreator.GobjController, Vector3.zero.ToTSVector(), Quaternion.identity.ToTSQuaternion());
        gobj.tag = "Player";
        gobj.GetComponent<CharacterInputController>().IsAIController = false;
        gobj.GetComponent<WeaponInputController>().IsAIController = false;
        TrueSyncBehaviour[] tsbs = gobj.GetComponentsInChildren<TrueSyncBehaviour>();
        for (int i = 0, cnt = tsbs.Length; i < cnt; i++)
        {
            TrueSyncBehaviour tsb = tsbs[i];
            tsb.camp = obj.camp;
        }
        gobj.GetComponent<CharacterInputController>().SetCharActive(true);
        gobj.transform.SetParent(CharacterRoot.transform);
        return gobj;
    }

    private GameObject InitialNPCGobj(PlayerStaticDataInfo obj)
    {
        var gobj = SyncedInstantiate(CharacterCreator.GobjController, Vector3.zero.ToTSVector(), Quaternion.identity.ToTSQuaternion());
        allPlayerInfo.Add(obj.playerID, new TSPlayerInfo(obj.playerID, string.Empty));
        // Camp 0 is tagged Partner and any other camp Enemy.
        gobj.tag = (obj.camp == 0) ? "Partner" : "Enemy";
        gobj.GetComponent<CharacterInputController>().IsAIController = true;
        gobj.GetComponent<WeaponInputController>().IsAIController = true;
        TrueSyncBehaviour[] tsbs = gobj.GetComponentsInChildren<TrueSyncBehaviour>();
        for (int i = 0, cnt = tsbs.Length; i < cnt; i++)
        {
            TrueSyncBehaviour tsb = tsbs[i];
            // SyncedInstantiate set owner to the local player, so it is replaced here with the
            // NPC's own ID. AddCharacterController then keys the character by that ID.
            tsb.localOwner = localPlayerInfo;
            tsb.owner = new TSPlayerInfo(obj.playerID, string.Empty);
            tsb.camp = obj.camp;
        }
        // Only camp 0 NPCs are activated here. Camp 1 NPCs get skill caches instead.
        if (obj.camp == 0) {
            gobj.GetComponent<CharacterInputController>().SetCharActive(true);
        }
        if (obj.camp == 1)
        {
            GameObjectHolder.Instance.InitializeSkillCaches(obj.camp, obj.playerID, obj.charID);
        }
        gobj.transform.SetParent(CharacterRoot.transform);
        return gobj;
    }

    public void DoInitialization()
    {

        if (MatchData.Instance.AreFourPlayers)
        {
            // Every formation slot is a human-controlled character with a group of its own, and
            // the group value is cast straight from the slot number.
            for (int i = 1; i <= MainData.Instance.Formation.Length; i++)
            {
                var isNPC = false;
                AddCharacterFromStaticData((byte)i, isNPC);
                SetPlayerGroup((PlayerGroupType)i, new byte[] { (byte)i });
            }
        }
        else if (MatchData.Instance.AreThreePlayers)
        {
            var tempID = MainData.Instance.Formation.Length;
            for (int i = 1; i <= MainData.Instance.Formation.Length; i++)
            {
                var isNPC = false;
                // The last slot becomes the NPC. With 3 slots, IDs 1 and 2 are players and ID 3 is
                // AI.
                if (i == tempID) isNPC = true;
                AddCharacterFromStaticData((byte)i, isNPC);
                SetPlayerGroup((PlayerGroupType)i, new byte[] { (byte)i });
            }
        }
        else if (MatchData.Instance.AreTwoPlayers)
        {
            //根據戰鬥模式 、自己所屬陣營與所屬分配，找出自己和合作對象為對象。
            byte[] group_1_idArray = new byte[] { 1, 2 };
            // AddCharacterGroup makes the first ID of each pair the player and the second an NPC.
            AddCharacterGroup(group_1_idArray);
            SetPlayerGroup(PlayerGroupType.Group_1, group_1_idArray);

            byte[] group_2_idArray = new byte[] { 3, 4 };
            AddCharacterGroup(group_2_idArray);
            SetPlayerGroup(PlayerGroupType.Group_2, group_2_idArray);
        }
        else
        {
            // Fallback: slot 1 is the player and every other slot an NPC, all in Group_1. With 3
            // slots, idArray ends as {1,2,3}.
            byte[] idArray = new byte[MainData.Instance.Formation.Length];
            for (int i = 1; i <= MainData.Instance.Formation.Length; i++)
            {
                if (i == 1)
                {
                    AddCharacterFromStaticData((byte)i, false);
                }
                else
                {
                    AddCharacterFromStaticData((byte)i, true);
                }
                idArray[i - 1] = (byte)i;
            }

            // Must come after the characters are added, because SetPlayerGroup looks each ID up in
            // allCharactersDict.
            SetPlayerGroup(PlayerGroupType.Group_1, idArray);
        }
    }

    /// <summary>
    /// Maps each group to its ID array. The array order sets the cycling order used by
    /// GetPreviousIdInGroup and GetNextIdInGroup.
    /// </summary>
    private Dictionary<PlayerGroupType, byte[]> PlayerGroups = new Dictionary<PlayerGroupType, byte[]>();

    private List<PlayerGroupInformation> PlayerGroupInformationList = new List<PlayerGroupInformation>();

    private byte[] _idGroup;

    /// <summary>
    /// Scratch fields shared by the group lookups below. They are overwritten on every call.
    /// </summary>
    private int _currentIndex, _previousIndex, _nextIndex;

    private PlayerGroupInformation _playerGroupInformation;

    private PlayerGroupType _playerGroup;

    private void SetPlayerGroup(PlayerGroupType pType, byte[] pIdArray)
    {
        if (!PlayerGroups.ContainsKey(pType))
        {
            PlayerGroups.Add(pType, null);
        }

        // Replaces any earlier array for this group.
        PlayerGroups[pType] = pIdArray;

        // The list is appended on every call even when the group already exists. GetPlayerGroup
        // returns the first entry that matches.
        PlayerGroupInformationList.Add(new PlayerGroupInformation(pType, pIdArray));
        for (int i = 0; i < pIdArray.Length; i++)
        {
            var playID = pIdArray[i];
            // Throws KeyNotFoundException if the ID was never spawned.
            var playCharacter = allCharactersDict[playID];
            playCharacter.SetPlayerGroup(pType);
        }
    }

    private int FindIndexFromIdGroup(byte[] pIdGroup, byte pId)
    {
        // Scans the _idGroup field, not the parameter, so callers must set _idGroup first, as both
        // Get...IdInGroup methods do.
        for (int i = 0; i < _idGroup.Length; i++)
        {
            if (_idGroup[i] == pId) return i;
        }
        return -1;
    }

    private int FindAliveIndex(byte[] pIdGroup, int pIndex, FindDirection pFindDirection, int pSearchCount)
    {
        // Wraps one step past either end: -1 becomes the last index and Length becomes 0.
        if (pIndex < 0)
        {
            pIndex = (pIdGroup.Length - 1);
        }
        else if (pIndex >= pIdGroup.Length)
        {
            pIndex = 0;
        }
        var Id = pIdGroup[pIndex];
        // Looks only in allControllers, so every ID in the group must already be registered there
        // as camp 0, or this throws.
        var c = allControllers[Id];
        if (c.IsDead == false)
        {
            return pIndex;
        }
        else
        {
            // Callers start the count at 1, so at most Length slots are checked, the caller's own
            // slot included. In group {1,2,3} searching forward from ID 1 with IDs 2 and 3 dead,
            // index 0 is reached with count 3. ID 1 is returned if it is alive, and -1 if it is
            // dead.
            if (pSearchCount >= pIdGroup.Length) return -1;
            if (pFindDirection == FindDirection.BACK)
            {
                return this.FindAliveIndex(pIdGroup, --pIndex, pFindDirection, ++pSearchCount);
            }
            else if (pFindDirection == FindDirection.FORWARD)
            {
                return this.FindAliveIndex(pIdGroup, ++pIndex, pFindDirection, ++pSearchCount);
            }
            else
            {
                throw new ArgumentException();
            }
        }
    }

    public byte GetPreviousIdInGroup(CharacterInputController pCurrentController)
    {
        _idGroup = GetIdGroup(pCurrentController.PlayerGroup);
        _currentIndex = FindIndexFromIdGroup(_idGroup, pCurrentController.ID);
        if (_currentIndex == -1)
        {
            Debug.LogError(string.Format("Id{0} not found in {1}", pCurrentController.ID, pCurrentController.PlayerGroup));
            return pCurrentController.ID;
        }
        // Starting one slot back, so index 0 wraps to the last slot. If no one is alive, the
        // caller's own ID comes back.
        _previousIndex = FindAliveIndex(_idGroup, --_currentIndex, FindDirection.BACK, 1);
        if (_previousIndex == -1)
        {
            return pCurrentController.ID;
        }
        return _idGroup[_previousIndex];
    }

    public byte GetNextIdInGroup(CharacterInputController pCurrentController)
    {
        _idGroup = GetIdGroup(pCurrentController.PlayerGroup);
        _currentIndex = FindIndexFromIdGroup(_idGroup, pCurrentController.ID);
        if (_currentIndex == -1)
        {
            Debug.LogError(string.Format("Id{0} not found in {1}", pCurrentController.ID, pCurrentController.PlayerGroup));
            return pCurrentController.ID;
        }
        // Starting one slot ahead, so the last index wraps to 0.
        _nextIndex = FindAliveIndex(_idGroup, ++_currentIndex, FindDirection.FORWARD, 1);
        if (_nextIndex == -1)
        {
            return pCurrentController.ID;
        }
        return _idGroup[_nextIndex];
    }

    public byte[] GetIdGroup(PlayerGroupType pType)
    {
        // Throws KeyNotFoundException for a group that SetPlayerGroup never set.
        return PlayerGroups[pType];
    }

    public PlayerGroupType GetPlayerGroup(byte pPlayerId)
    {
        // Stays None when no group list contains the ID.
        _playerGroup = PlayerGroupType.None;
        for (int i = 0; i < PlayerGroupInformationList.Count; i++)
        {
            _playerGroupInformation = PlayerGroupInformationList[i];
            _playerGroup = _playerGroupInformation.GetPlayerGroup(pPlayerId);
            if (_playerGroup != PlayerGroupType.None) break;
        }
        return _playerGroup;
    }

    #region PlayerGroupInformation
    /// <summary>
    /// Pairs a group with the same array reference that is stored in PlayerGroups.
    /// </summary>
    private class PlayerGroupInformation
    {
        public PlayerGroupInformation(PlayerGroupType pPlayerGroup, byte[] pPlayerIds)
        {
            this.PlayerGroup = pPlayerGroup;
            this.PlayerIds = pPlayerIds;
        }

        public PlayerGroupType PlayerGroup { get; private set; }
        public byte[] PlayerIds { get; private set; }

        public PlayerGroupType GetPlayerGroup(byte pPlayerId)
        {
            for (int i = 0; i < PlayerIds.Length; i++)
            {
                if (PlayerIds[i] == pPlayerId)
                {
                    return PlayerGroup;
                }
            }
            return PlayerGroupType.None;
        }
    }
    #endregion

    #region FindDirection
    private enum FindDirection
    {
        BACK = 0,
        FORWARD = 1,
    }
    #endregion

    #region avoidAOTCompile
    /// <summary>
    /// The first ID in the array is spawned as the player and the rest as NPCs.
    /// </summary>
    private void AddCharacterGroup(byte[] pPlayerIdArray)
    {
        for (int i = 0; i < pPlayerIdArray.Length; i++)
        {
            byte id = pPlayerIdArray[i];
            if (i == 0)
            {
                AddCharacterFromStaticData(id, false);
            }
            else
            {
                AddCharacterFromStaticData(id, true);
            }
        }
    }

    private void AddCharacterFromStaticData(byte pPlayerId, bool pIsNPC)
    {
        var info = MatchData.Instance.GetPlayerStaticDataInfo(pPlayerId);
        if (pIsNPC) this.AddCharacterController(this.InitialNPCGobj(info));
        else this.AddCharacterController(this.InitialPlayerGobj(info));
    }

    public ITrueSyncBehaviour GetPlayer(int playerId)
    {
        // The int is cast to byte, so for example 257 looks up ID 1. A missing ID throws.
        return this.allCharactersDict[(byte)playerId];
    }

    #region calculateTeammate

    public CharacterInputController GetSameGroupPlayer(byte pPlayerId)
    {
        var controller = allCharactersDict[pPlayerId];
        var realControllerID = GetSameGroupPlayerId(controller);
        return allCharactersDict[realControllerID];
    }

    private byte GetSameGroupPlayerId(CharacterInputController pInputController)
    {
        // 0 marks "not found". DoInitialization numbers characters from 1.
        byte realControllerID = 0;
        if (pInputController.PlayerGroup != PlayerGroupType.None)
        {
            // Picks the first non-AI character in group order.
            foreach (var id in PlayerGroups[pInputController.PlayerGroup])
            {
                if (!allCharactersDict[id].IsAIController)
                {
                    realControllerID = id;
                    break;
                }
            }
        }
        // Reached when the group is None or every member is AI. LocalPlayer is then used, so it
        // must already be set.
        if(realControllerID == 0)
        {
            Debug.LogError(string.Format("All Ids are AI in {0}. This situation should not be occured.", pInputController.PlayerGroup));
            realControllerID = LocalPlayer.Id;
        }
        return realControllerID;
    }

    #endregion

    public void SetEscortTarget(EscortTarget et)
    {
        EscortTarget = et;
    }

    public EscortTarget GetEscortTarget()
    {
        return EscortTarget;
    }


    #endregion

    public void AddNPCPlayer(PlayerStaticDataInfo playerInfo)
    {
        // Spawns an NPC mid-match. c.owner already holds the NPC's own ID, which keys the enemy
        // caches and hit effects below.
        var gobj = InitialNPCGobj(playerInfo);
        AddCharacterController(gobj);
        var c = gobj.GetComponent<CharacterInputController>();
        GameObjectHolder.Instance.CreateEnemyCache(c.owner);
        GameObjectHolder.Instance.CreateEnemyHitEffects(c.owner);
        // Calls the scene-ready step directly, since this character is spawned after the scene's
        // normal startup.
        c.OnSceneReady();
        c.OnInitializationDoneCallback += c.ForceInitializationForDummy;
    }

    public Dictionary<byte, CharacterInputController> GetPlayerDict()
    {
        return allCharactersDict;
    }

    public void UpdateCoroutines()
    {
    }

    public GameObject SyncedInstantiate(GameObject prefab, TSVector position, TSQuaternion rotation)
    {
        GameObject obj = Instantiate(prefab, position.ToVector(), rotation.ToQuaternion()) as GameObject;
        // Every object except a projectile goes through the single-player character setup.
        if (obj.GetComponent<ProjectileController>() == null)
        {
            CharacterCreator.InitializeForSingle(obj);
        }
        TrueSyncBehaviour[] tsbs = obj.GetComponentsInChildren<TrueSyncBehaviour>();
        if (tsbs.Length >= 2)
        {
            // When there are two or more behaviours and the first isn't a
            // CharacterInputController, the first two swap places. A controller found second in
            // the hierarchy is then registered, started and updated before the other.
            if (tsbs[0] as CharacterInputController == null)
            {
                TrueSyncBehaviour t = tsbs[0];
                tsbs[0] = tsbs[1];
                tsbs[1] = t;
            }
        }
        for (int i = 0, cnt = tsbs.Length; i < cnt; i++)
        {
            TrueSyncBehaviour tsb = tsbs[i];
            tsb.localOwner = localPlayerInfo;
            // Ownership defaults to the local player. InitialNPCGobj replaces it afterwards.
            tsb.owner = localPlayerInfo;
            // Skips behaviours already registered, so none is started or updated twice.
            if (!this.behaviourList.Contains(tsb))
            {
                this.behaviourList.Add(tsb);
                this.queuedBehaviourList.Add(tsb);
            }
        }
        return obj;
    }
    
    private void AddCharacterController(GameObject gobj)
    {
        var c = gobj.GetComponent<CharacterInputController>();
        // Keys by owner ID, so the owner must be set before this call. A duplicate ID throws.
        allCharactersDict.Add(c.owner.Id, c);
    }

    public void AddCharacterAtferInitStaticData(CharacterInputController cic)
    {
        if (cic.camp == 0)
        {
            // A repeated call for the same ID is ignored. Camps other than 0 and 1 are not stored.
            if (allControllers.ContainsKey(cic.ID))
            {
                return;
            }
            allControllers.Add(cic.ID, cic);
        }
        else if (cic.camp == 1)
        {
            if (allNoneControllers.ContainsKey(cic.ID))
            {
                return;
            }
            allNoneControllers.Add(cic.ID, cic);
        }
    }

    private void CheckQueuedBehaviours()
    {
        if (this.queuedBehaviourList.Count > 0)
        {
            // Count is read on each pass, so behaviours spawned inside OnSyncedStart are also
            // started in this pass before the list is cleared.
            for (int i = 0; i < this.queuedBehaviourList.Count; i++)
            {
                TrueSyncBehaviour tsb = this.queuedBehaviourList[i];
                tsb.SetGameInfo(this.localPlayerInfo, 1);
                tsb.OnSyncedStart();
            }
            this.queuedBehaviourList.Clear();
        }
    }

    private void Update()
    {
        // Runs first, so a behaviour spawned last frame gets OnSyncedStart before its first
        // OnSyncedInput.
        CheckQueuedBehaviours();
        TrueSyncInput.CurrentInputData.CleanUp();
        // Keeps simulation data pointing at the same cleaned input object.
        TrueSyncInput.CurrentSimulationData = TrueSyncInput.CurrentInputData;
        for (int i = 0; i < this.behaviourList.Count; i++)
        {
            TrueSyncBehaviour t = this.behaviourList[i];
            // Destroyed Unity objects compare equal to null and are skipped, but they stay in the
            // list. Count is read each pass, so behaviours added during this loop also run this
            // frame.
            if (t != null && t.isActiveAndEnabled)
            { 
                t.OnSyncedInput();
                t.OnPreSyncedUpdate();
                t.OnSyncedUpdate();
            }
        }
    }

    public void RemoveCharactersDict(byte Id)
    {
        // Removes the ID from every dictionary. Alive lists and the behaviour list keep their
        // entries.
        allPlayerInfo.Remove(Id);
        allCharactersDict.Remove(Id);
        if (allControllers.ContainsKey(Id))
        {
            allControllers.Remove(Id);
        }
        else if (allNoneControllers.ContainsKey(Id))
        {
            allNoneControllers.Remove(Id);
        }
    }

    public int GetAllCampNumber(byte camp)
    {
        int result = 0;
        foreach (var d in allCharactersDict)
        {
            // Counts every registered character in the camp, dead ones included.
            result += (d.Value.Camp == camp) ? 1 : 0;
        }
        return result;
    }

    public int GetAllDeadCampNumber(byte camp)
    {
        int result = 0;
        foreach (var d in allCharactersDict)
        {
            result += (d.Value.Camp == camp && d.Value.IsDead) ? 1 : 0;
        }
        return result;
    }

    public void AddAliveControllers(CharacterInputController cic)
    {
        // No duplicate check, so adding the same controller twice leaves two entries.
        aliveControllers.Add(cic);
    }

    public void RemoveAliveControllers(CharacterInputController cic)
    {
        // Removes only the first matching reference, and does nothing if it is absent.
        for (int i = 0; i < aliveControllers.Count; i++)
        {
            if (aliveControllers[i] == cic)
            {
                aliveControllers.RemoveAt(i);
                return;
            }
        }
    }

    public void AddAliveNoneControllers(CharacterInputController cic)
    {
        aliveNoneControllers.Add(cic);
    }

    /// <summary>
    /// Removes only the first match, like RemoveAliveControllers.
    /// </summary>
    public void RemoveAliveNoneControllers(CharacterInputController cic)
    {
        for (int i = 0; i < aliveNoneControllers.Count; i++)
        {
            if (aliveNoneControllers[i] == cic)
            {
                aliveNoneControllers.RemoveAt(i);
                return;
            }
        }
    }
}
