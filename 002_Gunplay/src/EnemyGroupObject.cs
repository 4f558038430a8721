/*
 * Spawns and respawns a group of NPC enemies laid out as child slots named "1" to EnemyNumber.
 * Awake reads each child's EnemyObject, builds EnemyNumber × MaxPeople enemy records and registers
 * them in MatchData. Once InitialState.IsInit is true, OnStart adds the records to TrueSyncHolder
 * as inactive players and subscribes to the event chosen by condition. Each firing of that event
 * runs showGroupEnemy, which wakes inactive members and, when ReTimeType is set, reschedules
 * itself every ReTime seconds. Static counters shared by all groups track spawn caps and electric
 * tower and BOSS totals, and OnDestroy removes the subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TrueSync;
using Gunplay.Data;
using Gunplay.Feature;
using EvtaRio.Library;
using Gunplay.Game;
using Gunplay.UI;
using Gunplay.DataTransferObject;
using EquipData = Gunplay.DataTransferObject.EquipData;

//TransForm資訊：敵人群組物件 EnemyGroupObject
public class EnemyGroupObject : MonoBehaviour
{
    //群組名稱
    public string GroupName;
    //敵人的個數
    public int EnemyNumber;
    //何時出現
    public int condition;
    /// <summary>
    /// Values are compared against the int field condition, and ConditionName holds one label per
    /// value in the same order, so a new value needs a label at the same index.
    /// </summary>
    public enum Condition
    {
        AppearDirectly = 0,
        OnLeaderCaptured,
        OnEnemyKilledCount,
        OnBannerCaptured,
        OnTimeLeft,
        OnScoreAchieved,
        OnPlayerPassedBy,
        OnTimePassed,
        GuiseLeader,
        OnVehicleEntered,
    }
    //啾名
    public static string[] ConditionName = new string[] { "直接出現", "當玩家劫持到領導人時", "玩家殺死X隻敵人後", "當玩家搶得旗子時", "當剩下X秒時", "當積分達到X分時", "當玩家經過某位置", "當關卡經過X秒", "偽裝領導人", "當玩家進入載具" };
    //重生類型
    public bool ReTimeType;
    //重生時間
    public float ReTime;
    //敵人隨機？
    public bool RandomEnemyIdType;
    //敵人ID
    public string RandomEnemyId;
    //啟動要求
    public string conditionValue;
    //同時間重生人數
    public int MaxPeople = 1;

    //数据
    List<CharacterInputController> thisGroupEnemyObjs = new List<CharacterInputController>();
    /// <summary>
    /// Player id per child slot, with slot k at index k-1; CreateEnemyInfo fills it, and a later
    /// MaxPeople round overwrites the slot with the newer id.
    /// </summary>
    byte[] thisGroupEnemyID;
    /// <summary>
    /// Enemy ids read from the children, repeated once per MaxPeople round; EnemyNumber 3 with
    /// MaxPeople 2 gives six entries from children 1,2,3,1,2,3.
    /// </summary>
    public List<int> AllEnemyId = new List<int>();
    /// <summary>
    /// Counts members woken since the last wrap; showGroupEnemy wakes no one once it reaches
    /// AllEnemyId.Count and then resets it to 0.
    /// </summary>
    private byte PeopleIndex = 0;
    /// <summary>
    /// One record per AllEnemyId entry, in the same order; AddGroupEnemy turns each into a TrueSync
    /// player.
    /// </summary>
    List<PlayerStaticDataInfo> enemyInfoList = new List<PlayerStaticDataInfo>();

    //模式計次功能
    public static int MaxSpawnAmount = 0;
    /// <summary>
    /// When MaxSpawnAmount is above 0, showGroupEnemy raises CurSpawnAmount to CurKillAmount if
    /// kills have overtaken it, and stops spawning once it reaches the cap; these statics are
    /// shared by every group.
    /// </summary>
    public static int CurSpawnAmount = 0;
    public static int CurKillAmount = 0;

    //電塔模式數字
    public static int AllElectrTowerNum = 0;
    public static List<int> AllDeadElectrTowerNum = new List<int>();
    /// <summary>
    /// GetEnemyIdByChild sets this from each child in turn, so it ends up holding the last child's
    /// value; IsBOSS and BossSize work the same way.
    /// </summary>
    private bool IsElectrTower = false;

    //殲滅模式數字
    public static List<int> AllDeadEnemyID = new List<int>();
    public static int AllDeadEnemyNum = 0;
    /// <summary>
    /// Incremented once per BOSS child per MaxPeople round, so one BOSS child with MaxPeople 2 adds
    /// 2; AllElectrTowerNum counts tower children the same way.
    /// </summary>
    public static int AllBOSSNum = 0;
    public static int AllDeadBOSSNum = 0;
    private bool IsBOSS = false;
    private Vector3 BossSize;

    #region 初始化
    /// <summary>
    /// Copies editor settings onto the fields; InitAwake reads EnemyNumber, MaxPeople,
    /// RandomEnemyIdType and RandomEnemyId, so these must be set before it runs.
    /// </summary>
    public void Init(string GName,int ENumber,int Ctype,bool RTT,float RTime,bool REIT,string REI,int MP)//敵人群組類型
    {
        GroupName = GName;
        EnemyNumber = ENumber;
        condition = Ctype;
        ReTimeType = RTT;
        ReTime = RTime;
        RandomEnemyIdType = REIT;
        RandomEnemyId = REI;
        MaxPeople = MP;
        // At least one round is required; with 0, AllEnemyId would stay empty and showGroupEnemy
        // would have nothing to wake.
        if(MaxPeople < 1)
        {
            MaxPeople = 1;
        }
    }

    void Awake()
    {
        InitAwake();
    }

    /// <summary>
    /// Builds the enemy records: picks random ids if asked, collects the ids from the children,
    /// then creates one PlayerStaticDataInfo per id and registers it in MatchData.
    /// </summary>
    public void InitAwake()
    {
        thisGroupEnemyID = new byte[EnemyNumber];
        for (int i = 0; i < EnemyNumber; i++)
        {
            // Clears the placeholder mesh on each slot child; if a child with that number is
            // missing, Find returns null and this line throws.
            gameObject.transform.Find((i + 1).ToString()).GetComponent<MeshFilter>().mesh = null;
        }
        SetEnemyInit();
        // counter walks slots 1..EnemyNumber and wraps, so each record gets the respawn box of the
        // child its id came from; with EnemyNumber 3, the six records of two rounds get slots
        // 1,2,3,1,2,3.
        int counter = 1;
        for (int i = 0; i < AllEnemyId.Count; i++)
        {
            EnemyData enemyData = EnemyDataManager.Instance.Find(AllEnemyId[i]);
            CharData staticCharData = CharDataManager.Instance.Find(enemyData.CharID);
            PlayerStaticDataInfo enemyInfo = this.CreateEnemyInfo(counter, enemyData.CharID, staticCharData);
            counter++;
            if (counter > EnemyNumber)
            {
                counter = 1;
            }
            // The record is added before the next CreateEnemyInfo call because the next playerID
            // is taken from this dictionary's Count.
            MatchData.Instance.PlayerStaticDataInfoDict.Add(enemyInfo.playerID, enemyInfo);
            enemyInfoList.Add(enemyInfo);
        }
    }

    public void Start()
    {
        StartCoroutine(this.WaitingForInit());
    }

    /// <summary>
    /// Checks once per frame until InitialState.IsInit is true, so players and subscriptions are
    /// only set up after that flag is set.
    /// </summary>
    private IEnumerator WaitingForInit()
    {
        while (!InitialState.IsInit)
        {
            yield return 0;
        }
        OnStart();
    }

    /// <summary>
    /// Players are created first so that any handler calling showGroupEnemy finds them;
    /// CancelInvoke at the end drops any showGroupEnemy call already scheduled.
    /// </summary>
    private void OnStart()
    {
        AddGroupEnemy();
        switch (condition)
        {
            case (int)Condition.AppearDirectly:
                //遊戲開始
                CharacterInputController.OnGameStartEvent += showGroupEnemy;
                break;
            case (int)Condition.OnLeaderCaptured:
                //玩家劫持到領導人時
                CharacterInputController.OnStakingHostageEvent += OnStakingHostage;
                break;
            case (int)Condition.OnEnemyKilledCount:
                //玩家殺死X隻敵人後
                EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, showGroupEnemyEvent);
                break;
            case (int)Condition.OnBannerCaptured:
                //當玩家搶得旗子時
                EventCenter.AddListener(GameEvent.GAME_GET_BANNER, showGroupEnemyEvent);
                break;
            case (int)Condition.OnTimeLeft:
                //當剩下X秒時
                CountdownTimerAnimation.UpdateTime += OnUpdateTime;
                break;
            case (int)Condition.OnScoreAchieved:
                //當玩家積分達到X分時
                EventCenter.AddListener(GameEvent.CHECK_GAME_ACCUMULATED_SCORE, showGroupEnemyEvent);
                break;
            case (int)Condition.OnPlayerPassedBy:
                //當玩家經過某位置
                this.SetTrigger();
                break;
            case (int)Condition.OnTimePassed:
                //當關卡經過X秒
                CountdownTimerAnimation.UpdateTime += OnUpdateTime;
                break;
            case (int)Condition.GuiseLeader:
                //偽裝領導人
                EventCenter.AddListener(GameEvent.GAME_PLAY_FIND_ERROR, showGroupEnemyEvent);
                break;
            case (int)Condition.OnVehicleEntered:
                //當玩家進入載具
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, showGroupEnemyEvent);
                break;
        }

        //電塔模式事件
        switch (MatchData.Instance.GetStageGameMode())
        {
            // The tower and BOSS listeners are added only if the last child read was flagged,
            // because IsElectrTower and IsBOSS hold that child's value.
            case GameMode.ELECTRIC_TOWER:
                if (IsElectrTower)
                {
                    EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CheckElectrTowerNumber);
                }
                break;
            case GameMode.KILL_BOSS:
                if (IsBOSS)
                {
                    EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CheckBOSSNumber);
                }
                break;
        }

        Hid();
        CancelInvoke();
    }
    #endregion

    /* 初始化敵人 */
    void SetEnemyInit()
    {
        //隨機產生敵人ID
        SetEnemyIDRandom();

        //增加同時出現人數
        for (int i = 0,j = MaxPeople; i < j; i++)
        {
            for (int k = 1; k <= EnemyNumber; k++)
            {
                AllEnemyId.Add(GetEnemyIdByChild(k.ToString()));
            }
        }
    }

    /// <summary>
    /// Reads one slot child's EnemyObject and updates the group flags and static totals as a side
    /// effect; it runs once per child per round, so a tower child with MaxPeople 2 adds 2 to
    /// AllElectrTowerNum.
    /// </summary>
    int GetEnemyIdByChild(string name)
    {
        EnemyObject enemyObject = gameObject.transform.Find(name).GetComponent<EnemyObject>();
        IsElectrTower = enemyObject.IsElectrTower;
        if (IsElectrTower)
        {
            AllElectrTowerNum += 1;
        }
        IsBOSS = enemyObject.IsBOSS;
        if (IsBOSS)
        {
            AllBOSSNum += 1;
            BossSize = enemyObject.ThisSize;
        }
        return enemyObject.EnemyId;
    }

    /// <summary>
    /// Registers each record as an NPC player, marks it as a boss if the group is a BOSS group, and
    /// prepares the projectile effects its weapon needs; the player then stays inactive until
    /// showGroupEnemy wakes it.
    /// </summary>
    void AddGroupEnemy()
    {
        for (int i = 0; i < enemyInfoList.Count; i++)
        {
            //這一次進來會把所有敵人的ID資訊放上去，然後暫時跟可控敵人相同處理
            TrueSyncHolder.Instance.AddNPCPlayer(enemyInfoList[i]);
            var player = TrueSyncHolder.Instance.GetPlayer(enemyInfoList[i].playerID);
            if (IsBOSS)
            {
                player.IsBoss = true;
            }

            //處理火焰瓶或火箭
            Gunplay.DataTransferObject.WeaponData weaponData = enemyInfoList[i].weaponData;
            Gunplay.Data.WeaponData CheckStaticWeaponData = WeaponDataManager.Instance.Find(weaponData.Id.ToInt());
            // Weapon types 6 and 8 each call their own GameObjectHolder initializer with null.
            if (CheckStaticWeaponData.Type == 6)
            {
                GameObjectHolder.Instance.InitializeProjectilesAOEEffect(null);
            }
            if (CheckStaticWeaponData.Type == 8)
            {
                GameObjectHolder.Instance.InitializeProjectilesRPGAOEEffect(null);
            }

            thisGroupEnemyObjs.Add(player);
            // The player is deactivated here; HideCharController finishes its setup once the model
            // has spawned.
            player.SetCharActive(false);
            StartCoroutine(HideCharController(player));
        }
    }

    /// <summary>
    /// Only when RandomEnemyIdType is set, overwrites each child's EnemyId with one entry from
    /// RandomEnemyId; this runs before the ids are read, so the choice holds for all MaxPeople
    /// rounds.
    /// </summary>
    void SetEnemyIDRandom()
    {
        for (int i = 1; i <= EnemyNumber; i++)
        {
            if (RandomEnemyIdType)
            {
                string[] EnemyIds = RandomEnemyId.ToArrayString();
                // Integer Random.Range excludes the upper bound, so the index stays inside
                // EnemyIds; an entry that is not an integer makes int.Parse throw.
                gameObject.transform.Find(i.ToString()).GetComponent<EnemyObject>().EnemyId = int.Parse(EnemyIds.GetValue(UnityEngine.Random.Range(0, EnemyIds.Length)).ToString());
            }
        }
    }

    /* 重複呼叫生產敵人 */
    void showGroupEnemy()
    {
        // Inactive members are woken only while PeopleIndex is below the total, and each call
        // wakes at most EnemyNumber of them.
        if (PeopleIndex < AllEnemyId.Count)
        {
            var runList = GetLiveGroupEnemys(thisGroupEnemyObjs);

            // Takes at most one slot's worth: with EnemyNumber 3 and 5 inactive members, 3 are
            // woken; with 2 inactive members, 2 are woken.
            int MaxInvoker = EnemyNumber < runList.Count ? EnemyNumber : runList.Count;

            for (int i = 0; i < MaxInvoker; i++)
            {
                //是否超過派生總數
                if (MaxSpawnAmount > 0)
                {
                    // Kills count as spawns already used: with a cap of 10, CurSpawnAmount 4 and
                    // CurKillAmount 6, the counter first jumps to 6 and then becomes 7 for this
                    // spawn.
                    if (CurKillAmount > CurSpawnAmount)
                    {
                        CurSpawnAmount = CurKillAmount;
                    }
                    if (CurSpawnAmount >= MaxSpawnAmount)
                    {
                        break;
                    }
                    CurSpawnAmount += 1;
                }

                CharacterInputController CharController = runList[i];
                if (CharController.IsDead)
                {
                    // Members killed earlier are reused by reviving them, so no new players are
                    // created.
                    CharController.Revive();
                }

                CharController.AI.SetNoneControlerAIUpdateRate();
                CharController.SetCharActive(true);
                CharController.SetCharVisible(true);
                //開啟之後把世界座標的動畫CONTROLLER塞回>>跑正常的動畫
                CharController.GetComponentInChildren<AnimationLoader>().UseIdGetActionTypeToSetCharacterAnimator(CharController.ID);
                if (IsBOSS)
                {
                    // The icon anchor is created once per member and found by name on later
                    // spawns, so each HUD icon uses the same anchor.
                    Transform trans = CharController.StateController.HeadAnchor.parent.Find("BOSSIconHeadAnchor");
                    if (trans == null)
                    {
                        trans = Object.Instantiate(CharController.StateController.HeadAnchor);
                        trans.SetParent(CharController.StateController.HeadAnchor.parent,false);
                        trans.name = "BOSSIconHeadAnchor";
                        // Places the copied anchor 8 units above the head anchor's world position.
                        trans.position = new UnityEngine.Vector3(trans.position.x, trans.position.y+8, trans.position.z);
                    }
                    GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                    gameHUD.CreateBOSSIcon(trans);
                }
                PeopleIndex++;
            }

        }

        // Wraps so that the next call can wake the group again from the start.
        if (PeopleIndex >= AllEnemyId.Count)
        {
            PeopleIndex = 0;
        }

        if (ReTimeType)
        {
            if (MaxSpawnAmount > 0)
            {
                if (CurSpawnAmount == MaxSpawnAmount)
                {
                    return;
                }
            }
            // Invoke finds the method by its name string, so renaming showGroupEnemy stops
            // respawning; rescheduling ends only when CurSpawnAmount equals a non-zero cap.
            Invoke("showGroupEnemy", ReTime);
        }   
    }

    void showGroupEnemyEvent(EventData ed)//敵人群組類型//入侵者類型
    {
        // Shared handler for every EventCenter-based condition; it switches on condition rather
        // than on the event, and some cases unsubscribe after firing so the group starts only
        // once.
        switch (condition)
        {
            // Fires only when the camp 1 death count equals conditionValue exactly, and the
            // handler stays subscribed.
            case (int)Condition.OnEnemyKilledCount:
                //玩家殺死X隻敵人後
                if (TrueSyncHolder.Instance.GetAllDeadCampNumber(1) == conditionValue.ToInt())
                {
                    showGroupEnemy();
                }
                break;
            case (int)Condition.OnBannerCaptured:
                //當玩家搶得旗子時
                showGroupEnemy();
                EventCenter.RemoveListener(GameEvent.GAME_GET_BANNER, showGroupEnemyEvent);
                break;
            case (int)Condition.OnScoreAchieved:
                //當玩家積分達到X分時
                AccumulatedScoreEventData acsdata = ed as AccumulatedScoreEventData;
                // Uses >=, so a score that jumps past the threshold still fires; the event data
                // must be AccumulatedScoreEventData, or the access throws.
                if (acsdata.GameScore >= conditionValue.ToInt())
                {
                    showGroupEnemy();
                    EventCenter.RemoveListener(GameEvent.CHECK_GAME_ACCUMULATED_SCORE, showGroupEnemyEvent);
                }
                break;
            case (int)Condition.GuiseLeader:
                //偽裝領導人
                GuiseLeaderEvent GLeadata = ed as GuiseLeaderEvent;
                // Compares the second '_'-separated part of both names, so "Pos_2" and "Group_2"
                // match; a name with no underscore makes the [1] index throw.
                if (GLeadata.GetNowPositionObject().name.Split('_')[1] == gameObject.name.Split('_')[1])
                {
                    showGroupEnemy();
                }
                break;
            case (int)Condition.OnVehicleEntered:
                //當玩家進入載具
                showGroupEnemy();
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, showGroupEnemyEvent);
                break;
        }
    }
    /* 取得在空白單位 */
    List<CharacterInputController> GetLiveGroupEnemys(List<CharacterInputController> GElist)
    {
        // Collects members whose GameObject is inactive, which are the ones free to be woken.
        var list = new List<CharacterInputController>();
        foreach (var o in GElist)
        {
            if (!o.gameObject.activeSelf)
            {
                list.Add(o);
            }
        }
        return list;
    }
   
    IEnumerator HideCharController(CharacterInputController charController)
    {
        // Waits until the model exists; the branch below is chosen by the group-wide flags, not by
        // the member itself.
        while (charController.Unit == null || charController.IsSpawnModelDone == false)
        {
            yield return new WaitForEndOfFrame();
        }

        if (IsElectrTower)
        {
            // A tower member stays in place: its navigation and weapon input are disabled, and an
            // ElectrTower component is attached and kept in CurElectrTower for
            // CheckElectrTowerNumber.
            charController.GetComponentInChildren<UnityEngine.AI.NavMeshAgent>().enabled = false;
            charController.GetComponentInChildren<WeaponInputController>().enabled = false;
            //充能塔
            charController.CurElectrTower = charController.gameObject.AddComponent<ElectrTower>();
            // Integer Random.Range gives a yaw between 90 and 269 degrees.
            charController.CharacterModel.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(90, 270), 0));
        }
        else if (IsBOSS)
        {
            // BOSS members are scaled to the slot's ThisSize, converted to a TrueSync vector.
            charController.tsTransform.scale = BossSize.ToTSVector();
        }
        else
        {
            // Only ordinary members get SetCharVisible(false) here; tower and BOSS members are
            // left visible.
            charController.SetCharVisible(false);
        }

        yield break;
    }

    void OnStakingHostage()//敵人群組類型
    {
        showGroupEnemy();
        CharacterInputController.OnStakingHostageEvent -= OnStakingHostage;
    }

    void OnOccupyBanner()//入侵者類型
    {
        showGroupEnemy();
        CharacterInputController.OnOccupyBannerEvent -= OnOccupyBanner;
    }

    void OnTriggerEnter(Collider other)//入侵者類型
    {
        // Starts a passing-by group (condition 6) when a ready camp 0 character enters; destroying
        // the group's BoxCollider keeps it from firing again.
        if (other.gameObject.GetComponent<CharacterInputController>() && other.gameObject.GetComponent<CharacterInputController>().camp == 0 && other.gameObject.GetComponent<CharacterInputController>().GetReadyType() && condition==6)
        {
            Destroy(gameObject.GetComponent<BoxCollider>());
            showGroupEnemy();
        }
        // Any object with an EscortTarget also starts the group, whatever condition is set.
        if (other.gameObject.GetComponent<EscortTarget>())
        {
            Destroy(gameObject.GetComponent<BoxCollider>());
            showGroupEnemy();
        }
    }
    //隱藏輔助人物模型
    void Hid()
    {
        // Find returns null when there is no Target child, so groups without one are left
        // unchanged.
        if (gameObject.transform.Find("Target") != null)
            gameObject.transform.Find("Target").gameObject.SetActive(false);
    }
    //依照target設定
    void SetTrigger()
    {
        // Requires a Target child with a BoxCollider, and copies that box onto the group object
        // with the same isTrigger flag.
        Vector3[] oldpos = new Vector3[EnemyNumber];
        BoxCollider box = gameObject.transform.Find("Target").GetComponent<BoxCollider>();
        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        // Center and size are converted from the Target's local position and scale, ignoring its
        // rotation: center (0,0,0), local position (2,0,0), size (1,1,1) and scale (3,1,1) give
        // center (2,0,0) and size (3,1,1).
        bc.center = new Vector3(box.center.x + box.transform.localPosition.x, box.center.y + box.transform.localPosition.y, box.center.z + box.transform.localPosition.z);
        bc.size= new Vector3(box.size.x * box.transform.localScale.x, box.size.y * box.transform.localScale.y, box.size.z * box.transform.localScale.z);
        // Rotating the group would move the slot children, so their world positions are saved
        // first and restored after the group takes the Target's rotation.
        for(int i = 0; i < oldpos.Length; i++)
        {
            oldpos[i] = gameObject.transform.Find((i + 1).ToString()).transform.position;
        }
        gameObject.transform.rotation = box.transform.rotation;
        for (int i = 0; i < oldpos.Length; i++)
        {
            gameObject.transform.Find((i + 1).ToString()).transform.position = oldpos[i];
        }
        
        bc.isTrigger = box.isTrigger;

        // The Target's own collider is destroyed and the child hidden, leaving only the group's
        // copy.
        Destroy(box);
        
        gameObject.transform.Find("Target").gameObject.SetActive(false);
    }

    /* 生產TrueSyncHolder敵人編號資料 */
    PlayerStaticDataInfo CreateEnemyInfo(int index, int CharID, CharData staticCharData)
    {
        // Builds a camp 1 NPC record with the character's weapon and equipment at level 1, and
        // uses the slot child's BoxCollider as the respawn range.
        PlayerStaticDataInfo enemyInfo = new PlayerStaticDataInfo();
        enemyInfo.camp = 1;
        // The id follows the dictionary size: with 4 entries already registered, this record gets
        // 5; the byte cast wraps, so 255 entries would give 0.
        enemyInfo.playerID = (byte)(MatchData.Instance.PlayerStaticDataInfoDict.Count + 1);
        enemyInfo.weaponData = new Gunplay.DataTransferObject.WeaponData { Id = staticCharData.WeaponID.ToString(), Level = 1 };
        enemyInfo.charID = CharID;
        enemyInfo.equipData = new EquipData { Id = staticCharData.EquipID.ToString(), Level = 1 };
        enemyInfo.AI = staticCharData.AI;
        enemyInfo.AIMode = staticCharData.AIMode;
        enemyInfo.RespawnRange = gameObject.transform.Find(index.ToString()).GetComponent<BoxCollider>();
        enemyInfo.Group = gameObject;

        thisGroupEnemyID[index - 1] = enemyInfo.playerID;

        return enemyInfo;
    }

    void OnUpdateTime(string type,int s)
    {
        // Both timer conditions share this handler; it checks only the type string and s, not
        // condition, and unsubscribes after firing.
        switch (type)
        {
            case "ElapsedTime"://當關卡經過X秒
                // int.Parse throws if conditionValue is not an integer, and s must equal it
                // exactly for the group to start.
                if (s == int.Parse(conditionValue))
                {
                    showGroupEnemy();
                    CountdownTimerAnimation.UpdateTime -= OnUpdateTime;
                }
                break;
            case "TimeLeft"://當剩下X秒時
                if (s == int.Parse(conditionValue))
                {
                    showGroupEnemy();
                    CountdownTimerAnimation.UpdateTime -= OnUpdateTime;
                }
                break;
        }
    }

    void CheckElectrTowerNumber(EventData ed)
    {
        // Acts only when this group is a tower group and the dead character still carries a tower
        // component.
        if (ed is EnemyEventData && IsElectrTower && (ed as EnemyEventData).DeadCharData.CurElectrTower != null)
        {
            // The tower component is destroyed and the reference cleared before the loop checks
            // whether the character belongs to this group.
            Destroy((ed as EnemyEventData).DeadCharData.CurElectrTower);
            (ed as EnemyEventData).DeadCharData.CurElectrTower = null;
            for (int i = 0; i < thisGroupEnemyObjs.Count; i++)
            {
                if (thisGroupEnemyObjs[i] == (ed as EnemyEventData).DeadCharData)
                {
                    EventCenter.Notify(GameEvent.CHECK_ELECTR_TOWER, ed);
                    // Logs 91176 while the dead-tower list is shorter than AllElectrTowerNum and
                    // 91177 once they match; this method itself never adds to that list.
                    if (AllDeadElectrTowerNum.Count != AllElectrTowerNum)
                    {
                        UIManager.SystemLogUI(91176, VIM_KEY.ENEMY_DEAD);
                    }
                    else
                    {
                        UIManager.SystemLogUI(91177, VIM_KEY.ENEMY_DEAD);
                    }
                }
            }
        }
    }

    void CheckBOSSNumber(EventData ed)
    {
        // For a dead member of this BOSS group, forwards the event as CHECK_BOSS and logs message
        // 91197; the event data must be EnemyEventData, or the access throws.
        for (int i = 0; i < thisGroupEnemyObjs.Count; i++)
        {
            if (thisGroupEnemyObjs[i] == (ed as EnemyEventData).DeadCharData && IsBOSS)
            {
                EventCenter.Notify(GameEvent.CHECK_BOSS, ed);
                if (AllDeadBOSSNum != AllBOSSNum)
                {
                    UIManager.SystemLogUI(91197, VIM_KEY.ENEMY_DEAD);
                }
                else
                {
                    UIManager.SystemLogUI(91197, VIM_KEY.ENEMY_DEAD);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the subscriptions made in OnStart so that static events stop calling into a
    /// destroyed group; CancelInvoke stops a pending respawn.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
        thisGroupEnemyObjs = new List<CharacterInputController>();
        switch (condition)
        {
            case (int)Condition.AppearDirectly:
                CharacterInputController.OnGameStartEvent -= showGroupEnemy;
                break;
            case (int)Condition.OnLeaderCaptured:
                CharacterInputController.OnStakingHostageEvent -= OnStakingHostage;
                break;
            case (int)Condition.OnEnemyKilledCount:
                EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, showGroupEnemyEvent);
                break;
            case (int)Condition.OnBannerCaptured:
                EventCenter.RemoveListener(GameEvent.GAME_GET_BANNER, showGroupEnemyEvent);
                break;
            case (int)Condition.OnTimeLeft:
                CountdownTimerAnimation.UpdateTime -= OnUpdateTime;
                break;
            case (int)Condition.OnScoreAchieved:
                EventCenter.RemoveListener(GameEvent.CHECK_GAME_ACCUMULATED_SCORE, showGroupEnemyEvent);
                break;
            case (int)Condition.OnTimePassed:
                CountdownTimerAnimation.UpdateTime -= OnUpdateTime;
                break;
            case (int)Condition.GuiseLeader:
                EventCenter.RemoveListener(GameEvent.GAME_PLAY_FIND_ERROR, showGroupEnemyEvent);
                break;
            case (int)Condition.OnVehicleEntered:
                // Only vehicle-entry groups clear the shared spawn counters when destroyed.
                MaxSpawnAmount = 0;
                CurSpawnAmount = 0;
                CurKillAmount = 0;
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, showGroupEnemyEvent);
                break;
        }

        //電塔模式事件
        switch (MatchData.Instance.GetStageGameMode())
        {
            case GameMode.ELECTRIC_TOWER:
                if (IsElectrTower)
                {
                    EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CheckElectrTowerNumber);
                }
                break;
            case GameMode.KILL_BOSS:
                if (IsBOSS)
                {
                    EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, CheckBOSSNumber);
                }
                break;
        }
    }

    /// <summary>
    /// These statics outlive every group, so each Reset method returns its counters to zero or an
    /// empty list before they are reused.
    /// </summary>
    public static void ResetCurModeAmount()
    {
        MaxSpawnAmount = 0;
        CurSpawnAmount = 0;
        CurKillAmount = 0;
    }

    public static void ResetElectrTowerNum()
    {
        AllElectrTowerNum = 0;
        AllDeadElectrTowerNum = new List<int>();
    }

    public static void ResetBOSSNum()
    {
        AllBOSSNum = 0;
        AllDeadBOSSNum = 0;
    }

    public static void ResetEnemyID()
    {
        AllDeadEnemyID = new List<int>();
        AllDeadEnemyNum = 0;
    }
}
