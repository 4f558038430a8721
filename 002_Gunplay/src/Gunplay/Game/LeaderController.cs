/*
 * Drives a leader character that players can pick up, carry and put down, tying together its
 * networked simulator, NavMesh walking, animation, speech bubbles and system messages. Spawn
 * builds the view and, for camp 1, the go-back UI, say targets and NavMeshAgent;
 * OnNewInitialization then creates the simulator and dialog bubbles and records StartPosition.
 * Each Update copies the kidnapper's position while carried, walks the leader back toward
 * StartPosition once it has been moved, and flips the emotion between SCARING and NORMAL, which
 * restarts the looping speech timers. WasPutDown reads Kidnapper before clearing it, so it must
 * follow a WasKidnapped call.
 */
using EvtaRio.Library;
using System.Collections.Generic;
using TrueSync;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Gunplay.UI;
using Gunplay.Feature;
using Gunplay.Character;
using Gunplay.Data;

namespace Gunplay.Game
{
    public class LeaderController : BasedController
    {
        /// <summary>
        /// The emotion picks the speech loop in RestartSaying: NORMAL loops SayGo, SCARING loops
        /// SayHelp, CallBack stops speaking.
        /// </summary>
        public enum Emotion
        {
            NONE,
            NORMAL,
            SCARING,
            CallBack,
        }
        /// <summary>
        /// Starts as NONE, so the first SetEmotion(NORMAL) in OnNewInitialization counts as a
        /// change and starts speech.
        /// </summary>
        Emotion EmotionStatus;
        GameObject GoBackAnim;
        GameObject characterObject;
        /// <summary>
        /// TSVector.zero means not yet recorded: WasKidnapped only fills it while zero, and Update
        /// skips the walk-back while it converts to Vector3.zero.
        /// </summary>
        TSVector StartPosition; //當被抓起來又放下時 回覆的地點        
        [SerializeField]
        GameObject LeaderGoBackUIPrefab;
        GameObject LeaderGoBackUI;
        Image LeaderGoBackTimeLine;
        Text LeaderGoBackTimeText;

        int goBackTime_MAX = 15;
        float goBackTime_f = 15f;
        int goBackTime_i;
        /// <summary>
        /// Only filled in Spawn for camp 1 leaders whose SayType is false; otherwise null, so every
        /// loop over it checks for null first.
        /// </summary>
        List<GameObject> ListSayTargetObj;
        /// <summary>
        /// Built once by CreateComicDialog and reused by both speech loops.
        /// </summary>
        List<DialogAnimation> ListComicDialog;
        NavMeshAgent navMeshAgent;
        protected GameMode GameMode;

        /// <summary>
        /// While true, Update disables the NavMeshAgent each frame, forces the idle animation and
        /// RestartSaying does nothing.
        /// </summary>
        public bool InRoom = false;

        /// <summary>
        /// Non-null exactly while the leader is being carried; HasKidnapped tests this.
        /// </summary>
        TrueSyncBaseBehaviour Kidnapper;

        const int LEADER_COUNT = 3;
        /// <summary>
        /// goTimer and helpTimer hold the pending repeat of SayGo (every 5 s) and SayHelp (every 3
        /// s); StopSaying and OnDestroy remove them.
        /// </summary>
        Timer goTimer;
        const float GO_LOOP_TIME = 5f;
        Timer helpTimer;
        const float HELP_LOOP_TIME = 3f;

        /// <summary>
        /// Set by PlayTransfer; while true OnPlayerEnterRange ignores players.
        /// </summary>
        public bool flying = false;

        public override void Update()
        {
            // While carried, the view snaps to the kidnapper's simulated position every frame.
            if (Kidnapper)
            {
                gameObject.transform.position = Kidnapper.Simulator.Movement.Position.ToVector();
            }

            // The walk-back needs both x and z to differ from the start, a recorded start, and a
            // SayType leader (the only kind whose agent gets enabled); e.g. at (5,0,3) with start
            // (2,0,3) z matches, so the else branch runs instead.
            if (gameObject.transform.position.x != StartPosition.ToVector().x
                && gameObject.transform.position.z != StartPosition.ToVector().z
                && StartPosition.ToVector() != Vector3.zero
                && (BasedStateController as LeaderStateController).SayType == true)
            {
                // The agent is disabled while carried or in a room, and SetDestination needs an
                // enabled agent.
                if (navMeshAgent.enabled == true)
                {
                    navMeshAgent.SetDestination(StartPosition.ToVector());
                }

                Animator animator = gameObject.GetComponentInChildren<Animator>();
                if (animator != null && (BasedStateController as LeaderStateController).PlayAnimationType == true && !InRoom)
                {
                    SetEmotion(Emotion.SCARING);
                    animator.SetBool("Run", true);
                }
            }
            else
            {
                // Near or at the start: stop running and go NORMAL; since SetEmotion ignores
                // repeats, the go loop restarts only on the first such frame.
                if ((BasedStateController as LeaderStateController).SayType == true)
                {
                    Animator animator = gameObject.GetComponentInChildren<Animator>();
                    if (animator != null && ((BasedStateController as LeaderStateController).PlayAnimationType == true || InRoom == true))
                    {
                        SetEmotion(Emotion.NORMAL);
                        animator.SetBool("Run", false);
                    }
                }
            }

            // Only an uncarried leader checks for players, using the config entry named
            // Leader_Capture_Range.
            if (!HasKidnapped())
            {
                CheckPlayersAreInRange("Leader_Capture_Range");
            }

            if (InRoom)
            {
                navMeshAgent.enabled = false;
            }
        }

        /// <summary>
        /// Each mode shows its message once; the ENTER_LEADER key blocks repeats until
        /// OnAllPlayersExitRange removes it. Then the enter event carries this leader and the
        /// player.
        /// </summary>
        protected override void OnPlayerEnterRange(CharacterInputController pPlayerController)
        {
            if (flying)
                return;

            switch (GameMode)
            {
                case Gunplay.Data.GameMode.HIJACKED_LEADERS:
                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER) == false)
                        UIManager.SystemLogUI(91133, VIM_KEY.ENTER_LEADER);
                    break;
                case Gunplay.Data.GameMode.HIJACKED_NUMBER:
                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER) == false)
                        UIManager.SystemLogUI(91137, VIM_KEY.ENTER_LEADER);
                    break;
                case Gunplay.Data.GameMode.SEND_BOMB:
                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER) == false)
                        UIManager.SystemLogUI(91142, VIM_KEY.ENTER_LEADER);
                    break;
            }

            EventCenter.Notify(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        /// <summary>
        /// Multiplayer routes through MultiplayGame; single player posts the exit event with no
        /// payload.
        /// </summary>
        protected override void OnPlayerExitRange(CharacterInputController pPlayerController)
        {
            if (MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRange(this);
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }
        }

        protected override void OnAllPlayersExitRange()
        {
            // Removing the key lets the enter message show again the next time a player comes
            // close.
            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER))
            {
                SystemMessage.SystemManger.Remove(VIM_KEY.ENTER_LEADER);
            }

            if (MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRange(this);
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }
        }

        /// <summary>
        /// Builds the view from Model under this transform and copies Model's position and
        /// rotation. Only camp 1 gets UI, say targets and agent setup; camp 0 is a bot and is
        /// deactivated.
        /// </summary>
        public override void Spawn(int pIndex, GameObject Model)
        {
            Index = pIndex;
            Debug.Log("Initialize Leader: " + pIndex);
            characterObject = GameObjectSpawner.Spawn(Model, transform, Vector3.zero);
            BasedStateController = characterObject.GetComponent<LeaderStateController>();

            gameObject.transform.position = Model.transform.position;
            gameObject.gameObject.transform.rotation = Model.transform.rotation;

            //建立說話視窗
            if (Camp == 1)
            {
                GameHUD gameHUD = UIManager.GetUI("GameHUD") as GameHUD;
                gameHUD.gameObject.SetActive(false);

                // The go-back UI starts hidden, sits under the HUD's CallBackUI shifted 20 units
                // down, and follows the head anchor through PersistentAlignAnchor.
                LeaderGoBackUI = GameObject.Instantiate(LeaderGoBackUIPrefab);
                LeaderGoBackUI.SetActive(false);
                LeaderGoBackUI.name = "GoBackUI";
                LeaderGoBackUI.transform.SetParent(gameHUD.CallBackUI.transform, false);
                LeaderGoBackUI.transform.position = new Vector3(LeaderGoBackUI.transform.position.x,
                                                              LeaderGoBackUI.transform.position.y - 20
                                                          , LeaderGoBackUI.transform.position.z);
                LeaderGoBackTimeLine = LeaderGoBackUI.transform.Find("TimeLine").gameObject.GetComponent<Image>();
                LeaderGoBackTimeText = LeaderGoBackUI.transform.Find("TimeText").gameObject.GetComponent<Text>();

                PersistentAlignAnchor align = LeaderGoBackUI.AddComponent<PersistentAlignAnchor>();
                align.SetAnchor(this.BasedStateController.GetHeadAnchor());

                LeaderStateController leaderState = BasedStateController as LeaderStateController;
                // SayType false leaders stand still and speak through head-anchored say targets;
                // SayType true leaders walk with the Leader_Move_Speed config value as agent
                // speed.
                if (leaderState.SayType == false)
                {
                    ListSayTargetObj = UIService.GameHUD.AddSayTargetObject(this.BasedStateController.GetHeadAnchor());
                }

                if (leaderState.SayType == true)
                {
                    navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
                    ConfigData ZombieMoveSpeed = ConfigDataManager.Instance.Find("Leader_Move_Speed");
                    navMeshAgent.speed = ZombieMoveSpeed.Value.ToFloat();
                    navMeshAgent.enabled = true;
                }
                else
                {
                    navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
                    navMeshAgent.enabled = false;
                }
                // GameMode is only assigned here, for camp 1 leaders.
                GameMode = MatchData.Instance.GetStageGameMode();
            }

            if (Camp == 0)     //是bot
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Acting only on change keeps Update, which calls this every frame, from restarting speech
        /// each frame.
        /// </summary>
        public void SetEmotion(Emotion pEmotionStatus)
        {
            if (EmotionStatus != pEmotionStatus)
            {
                EmotionStatus = pEmotionStatus;
                RestartSaying();
            }
        }

        /// <summary>
        /// Returns early for bots, carried leaders and leaders in a room. Leaders without SayType
        /// just reactivate their say targets; the rest pick a speech loop from EmotionStatus.
        /// </summary>
        void RestartSaying()
        {
            if (Camp == 0)
            {
                return;
            }

            if (HasKidnapped())
            {
                return;
            }

            if (InRoom)
            {
                return;
            }

            LeaderStateController leaderState = BasedStateController as LeaderStateController;
            if (leaderState.SayType == false)
            {
                if (!InRoom)
                {
                    if (ListSayTargetObj != null)
                    {
                        for (int i = 0; i < ListSayTargetObj.Count; i++)
                        {
                            ListSayTargetObj[i].SetActive(true);
                        }
                    }
                }
                return;
            }
            //----------------------------
            switch (EmotionStatus)
            {
                case Emotion.NORMAL:
                    SayGo();
                    break;
                case Emotion.SCARING:
                    SayHelp();
                    break;
                case Emotion.CallBack:
                    StopSaying();
                    break;
            }
        }

        /// <summary>
        /// 被指揮官抓起來
        /// </summary>
        public void WasKidnapped(TrueSyncBaseBehaviour pKidnapper)
        {
            // Keeps the first recorded start, so being carried again does not move the return
            // point.
            if (StartPosition == TSVector.zero)
            {
                StartPosition = GetCurrentPosition();
            }
            Kidnapper = pKidnapper;

            // Collision is off while carried and comes back in WasPutDown.
            SchedulerService.DisableCollision(Simulator);

            // 移除掉地塊
            if (MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRange(this);
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }

            // 隱藏動畫
            BasedStateController.SetModelActive(false);

            // 相對位置
            Simulator.StartFollow(pKidnapper.Simulator);
            // Speech and the agent stop because the leader is hidden and moved by its kidnapper's
            // simulator.
            StopSaying();

            // 關掉AI
            if (navMeshAgent != null)
            {
                navMeshAgent.enabled = false;
            }

            // The pick-up message shows once per GET_LEADER key; removing LOSE_LEADER lets the
            // drop message appear on the next put-down.
            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER) == false)
                switch (GameMode)
                {
                    case Gunplay.Data.GameMode.HIJACKED_LEADERS:
                        UIManager.SystemLogUI(91134, VIM_KEY.GET_LEADER);
                        break;
                    case Gunplay.Data.GameMode.HIJACKED_NUMBER:
                        UIManager.SystemLogUI(91138, VIM_KEY.GET_LEADER);
                        break;
                    case Gunplay.Data.GameMode.SEND_BOMB:
                        UIManager.SystemLogUI(91143, VIM_KEY.GET_LEADER);
                        break;
                }
            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.LOSE_LEADER))
                SystemMessage.SystemManger.Remove(VIM_KEY.LOSE_LEADER);

            AudioController.Instance.PlaySound(SoundType.mission_wrap_01.ToString());
        }

        public bool HasKidnapped()
        {
            return Kidnapper != null;
        }

        /// <summary>
        /// 被指揮官放下來
        /// </summary>
        public void WasPutDown()
        {
            // Kidnapper is still set here: the drop position is read from it before it is cleared.
            SchedulerService.EnableCollision(Simulator);

            // 顯示動畫
            BasedStateController.SetModelActive(true);

            Simulator.StopFollow();
            gameObject.transform.position = Kidnapper.Simulator.Movement.Position.ToVector();
            Kidnapper = null;

            // CallBack stops speech for walking leaders; the emotion stays CallBack until Update
            // sets SCARING while walking back or NORMAL on arrival.
            SetEmotion(Emotion.CallBack);
            RestartSaying();

            // Only SayType leaders get their agent back, matching how Spawn set it up.
            if (navMeshAgent != null && (BasedStateController as LeaderStateController).SayType == true)
            {
                navMeshAgent.enabled = true;
            }

            // No drop message inside a room; removing GET_LEADER lets the pick-up message appear
            // again.
            if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.LOSE_LEADER) && !InRoom)
            {
                switch (GameMode)
                {
                    case Gunplay.Data.GameMode.HIJACKED_LEADERS:
                        UIManager.SystemLogUI(91135, VIM_KEY.LOSE_LEADER);
                        break;
                    case Gunplay.Data.GameMode.HIJACKED_NUMBER:
                        UIManager.SystemLogUI(91139, VIM_KEY.LOSE_LEADER);
                        break;
                    case Gunplay.Data.GameMode.SEND_BOMB:
                        UIManager.SystemLogUI(91144, VIM_KEY.LOSE_LEADER);
                        break;
                }
            }

            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER))
                SystemMessage.SystemManger.Remove(VIM_KEY.GET_LEADER);

            AudioController.Instance.PlaySound(SoundType.mission_drop_01.ToString());
        }

        /// <summary>
        /// Creates the simulator at the synced transform position with collision on, sets up the
        /// HUD icon and dialogs, starts NORMAL speech and records StartPosition.
        /// </summary>
        public override void OnNewInitialization()
        {
            Simulator = new LeaderPhysicalSimulator(name, tsTransform.position);
            Simulator.SetClassOwner(this);
            SchedulerService.EnableCollision(Simulator);
            UIService.GameHUD.InitializeLeaderIcon(Camp, Index);
            CreateComicDialog();
            SetEmotion(Emotion.NORMAL);
            StartPosition = GetCurrentPosition();
        }

        /// <summary>
        /// Loads from Resources by prefab name used as both folder and file; e.g. index 0 gives
        /// "Prefab/Leader/Lead001/Lead001".
        /// </summary>
        public override void SpawnModel(int pIndex)
        {
            string Name = GetPrefabName(pIndex);

            string Folder = Name;
            string Path = string.Format("Prefab/Leader/{0}/{1}", Folder, Name);

            GameObject Leader_Prefab = Resources.Load(Path) as GameObject;
            GameObject leaderView = GameObjectSpawner.Spawn(Leader_Prefab, transform, Vector3.zero);
            BasedStateController = leaderView.GetComponent<LeaderStateController>();
        }

        void CreateComicDialog()
        {
            // Returning when the list exists makes repeated calls from SayGo and SayHelp reuse the
            // same bubbles.
            if (ListComicDialog != null)
            {
                return;
            }
            ListComicDialog = UIService.GameHUD.InitializeComicDialog((GameplayCamp)Camp, BasedStateController.GetHeadAnchor());
        }

        public override string GetPrefabName(int pIndex)
        {
            // D3 zero-pads to three digits: index 11 gives "Lead012".
            return "Lead" + (pIndex + 1).ToString("D3");
        }

        /// <summary>
        /// Stops all speech first so only one loop runs, shows NoticeMe on every bubble, then
        /// schedules itself again after GO_LOOP_TIME; ReplaceTimer puts the new timer into goTimer.
        /// </summary>
        void SayGo()
        {
            StopSaying();
            CreateComicDialog();
            for (int i = 0; i < ListComicDialog.Count; i++)
            {
                ListComicDialog[i].Show((int)DialogAnimation.Type.NoticeMe);
            }
            Timer timer = new CountDownTimer(GO_LOOP_TIME,
                () =>
                {
                    SayGo();
                });
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref goTimer, timer);
        }

        /// <summary>
        /// Same loop as SayGo but with the Emergency animation every HELP_LOOP_TIME, stored in
        /// helpTimer.
        /// </summary>
        void SayHelp()
        {
            StopSaying();
            CreateComicDialog();
            for (int i = 0; i < ListComicDialog.Count; i++)
            {
                ListComicDialog[i].Show((int)DialogAnimation.Type.Emergency);
            }
            Timer timer = new CountDownTimer(HELP_LOOP_TIME,
                () =>
                {
                    SayHelp();
                });
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref helpTimer, timer);
        }

        /// <summary>
        /// Hides say targets, removes both pending timers and stops every bubble; null lists and
        /// timers are skipped.
        /// </summary>
        public void StopSaying()
        {
            if (ListSayTargetObj != null)
            {
                for (int i = 0; i < ListSayTargetObj.Count; i++)
                {
                    ListSayTargetObj[i].SetActive(false);
                }
            }

            if (goTimer != null)
            {
                MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(goTimer);
            }
            if (helpTimer != null)
            {
                MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(helpTimer);
            }

            if (ListComicDialog != null)
            {
                for (int i = 0; i < ListComicDialog.Count; i++)
                {
                    ListComicDialog[i].Stop();
                }
            }
        }

        /// <summary>
        /// Teleport sequence: clears the staking range, plays GoBackAnim at the current spot, turns
        /// off input and collision and stops speech; after 0.8 s the model toggles hidden, after
        /// 2.5 s it moves to the start.
        /// </summary>
        void GoBackToStartPos()
        {
            // 地塊檢查
            if (MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRange(this);
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }

            // Deactivating first makes SetActive(true) below restart the effect if it was already
            // playing.
            if (GoBackAnim.activeSelf)
            {
                GoBackAnim.SetActive(false);
            }
            GoBackAnim.transform.position = GetCurrentPosition().ToVector();
            SetInputActive(false);
            SchedulerService.DisableCollision(Simulator);
            GoBackAnim.SetActive(true);
            StopSaying();

            Invoke("ShowHidLeader", 0.8f);
            Invoke("GoBackToStartPosition", 2.5f);
        }
        /// <summary>
        /// Toggles rather than sets, so the call from GoBackToStartPos hides the model and the one
        /// from GoBackToStartPosition shows it; sibling "Shadow(Clone)" objects toggle with it.
        /// </summary>
        void ShowHidLeader()
        {
            for (int i = 0; i < BasedStateController.BasedAnimator.transform.parent.childCount; i++)
            {
                if (BasedStateController.BasedAnimator.transform.parent.GetChild(i).name.Equals("Shadow(Clone)"))
                {
                    BasedStateController.BasedAnimator.transform.parent.GetChild(i).gameObject.SetActive(
                        !BasedStateController.BasedAnimator.transform.parent.GetChild(i).gameObject.activeSelf);
                }
            }
            BasedStateController.SetModelActive(!BasedStateController.BasedAnimator.gameObject.activeSelf);
        }
        void GoBackToStartPosition()
        {
            // The simulator is moved, not the transform, so the synced position is the one that
            // jumps to StartPosition.
            LeaderPhysicalSimulator simulator = Simulator as LeaderPhysicalSimulator;
            simulator.SetPosition(StartPosition);

            GoBackAnim.SetActive(false);
            GoBackAnim.transform.position = StartPosition.ToVector();
            GoBackAnim.SetActive(true);

            // Shows the model again 0.8 s after the effect replays at the start, then ends the
            // sequence at 2.5 s.
            Invoke("ShowHidLeader", 0.8f);

            Invoke("HidGoBackAnim", 2.5f);
        }

        /// <summary>
        /// Parks the effect at (-1000,0,-1000), restores collision and input, and NORMAL restarts
        /// the go speech.
        /// </summary>
        void HidGoBackAnim()
        {
            GoBackAnim.SetActive(false);
            GoBackAnim.transform.position = new Vector3(-1000, 0, -1000);
            SchedulerService.EnableCollision(Simulator);
            SetInputActive(true);
            SetEmotion(Emotion.NORMAL);
        }

        public void SetLeaderCampName(byte pCamp, int index)
        {
            Camp = pCamp;
            // The index comes before the old name: camp 1, name "Leader", index 2 gives
            // "Camp1_2_Leader".
            name = string.Format("Camp{0}_{2}_{1}", Camp, name, index);
        }

        public bool InSitu()
        {
            // Unity's Vector3 == treats vectors within about 1e-5 as equal.
            return gameObject.transform.position == StartPosition.ToVector();
        }

        public override void PlayTransfer(System.Action Callback)
        {
            // Sets flying so range entries are ignored, reuses a cached revive effect at the
            // leader, and after its 0.8 s timeout hides the leader, runs Callback and stops the
            // effect.
            flying = true;

            // 啟用動畫並設定位置
            GameObject UIParticle = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
            UIParticle.transform.position = this.gameObject.transform.position;
            ParticleSystemAnimation UIPSA = UIParticle.GetComponent<ParticleSystemAnimation>();
            if (UIPSA == null)
                UIPSA = UIParticle.AddComponent<ParticleSystemAnimation>();
            UIParticle.layer = LayerMask.NameToLayer("PROJECTILE_1");
            UIPSA.time = 0.8f;
            ParticleSystem m_particle = UIParticle.GetComponentInChildren<ParticleSystem>();

            UIPSA.TimeOutCallback = () =>
            {
                this.gameObject.SetActive(false);
                if (Callback != null)
                    Callback();
                UIPSA.Stop();
            };
            m_particle.Play();
        }

        /// <summary>
        /// Removes both speech timers so no pending repeat calls into this object after it is
        /// destroyed.
        /// </summary>
        void OnDestroy()
        {
            MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(goTimer);
            MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(helpTimer);
        }
    }
}
