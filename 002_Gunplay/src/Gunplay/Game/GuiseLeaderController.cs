/*
 * Turns a spawned character into a hostage "guise leader" that players can walk up to and capture,
 * run over a shared event bus and timers. Spawn sets up the transform, camp, speech bubbles and
 * physics and subscribes StartRandomNewPos to GAME_PLAY_FIND_ERROR; Update then checks player
 * range each frame until the character has been kidnapped. WasKidnapped is gated by a static flag
 * that all instances share, so only one capture runs until a relocation finishes. Capturing the
 * real leader drops a hostage event; capturing a decoy fires GAME_PLAY_FIND_ERROR, which makes
 * every remaining instance vanish and reappear near a new spot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TrueSync;
using UnityEngine.UI;
using EvtaRio.Library;
using CynoFen;

namespace Gunplay.Game
{
    public class GuiseLeaderController : BasedController
    {
        /// <summary>
        /// Only NORMAL and SCARING start the repeating help bubbles in RestartSaying; CallBack and
        /// NONE leave them off.
        /// </summary>
        public enum Emotion
        {
            NONE = 0,
            NORMAL = 1,
            SCARING = 2,
            CallBack = 3
        };

        /// <summary>
        /// Every guise leader sets this when a decoy is captured, and it is cleared when that
        /// instance reappears; while true, players entering range get no prompt.
        /// </summary>
        public bool flying = false;
        private UnityEngine.AI.NavMeshAgent Agent;
        private Emotion EmotionStatus;
        public bool IsLeader;
        /// <summary>
        /// Static, so one value covers every instance: WasKidnapped clears it and the relocation
        /// callback or the next Awake sets it again, letting only one capture proceed at a time.
        /// </summary>
        private static bool trigger = true;
        private TrueSyncBaseBehaviour Kidnapper;
        protected Gunplay.Data.GameMode GameMode;
        List<Gunplay.UI.DialogAnimation> ListComicDialog;
        public GameObject NowPositionObject;

        private void Awake()
        {
            GameMode = Gunplay.Feature.MatchData.Instance.GetStageGameMode();
            trigger = true;
        }

        /// <summary>
        /// Set by WasKidnapped; a captured non-leader with this set hides for good on the next
        /// relocation event instead of moving.
        /// </summary>
        public bool KidnapperType = false;
        /// <summary>
        /// Must run before the controller is used, because it creates the dialog list, state
        /// controller and simulator that Update, SetEmotion and StopSaying rely on.
        /// </summary>
        public void Spawn(int index, Vector3 pos, GameObject parent, GameplayCamp dialogAnimationType)
        {
            name = string.Format("GuiseLeader_{0}", index + 1);
            // The int overload of Random.Range excludes the max, so the yaw is a whole number from
            // 90 to 269 degrees.
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(90, 270), 0f));
            gameObject.transform.position = pos;
            gameObject.transform.SetParent(parent.transform, false);
            gameObject.AddComponent<TSTransform>();

            // The nav agent exists only in GUISE_LEADER mode; in other modes Agent stays null.
            if (Gunplay.Feature.MatchData.Instance.GetStageGameMode() == Gunplay.Data.GameMode.GUISE_LEADER)
            {
                Agent = gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
                Agent.radius = 2f; //影響最短距離
                Agent.height = 8.5f;// 高度
                Agent.speed = 10f;
                Agent.angularSpeed = 360f;
                Agent.acceleration = 210f;
                Agent.autoBraking = true;
            }
            // The character spawned with index 0 is the real leader; every other index is a decoy.
            IsLeader = index == 0 ? true : false;
            Index = index;

            SetCamp(1);
            // The state controller must be fetched before the dialog setup, which needs its head
            // anchor, and both must exist before OnNewInitialization, whose SetEmotion call
            // reaches RestartSaying and SayHelp.
            BasedStateController = gameObject.GetComponent<Gunplay.Character.LeaderStateController>();
            ListComicDialog = Gunplay.UI.UIService.GameHUD.InitializeComicDialog(dialogAnimationType, BasedStateController.GetHeadAnchor());
            OnInitialization();
            OnNewInitialization();
            EventCenter.AddListener(GameEvent.GAME_PLAY_FIND_ERROR, StartRandomNewPos);
        }

        /// <summary>
        /// Handler for GAME_PLAY_FIND_ERROR, which every subscribed instance receives, including
        /// the one whose capture raised it.
        /// </summary>
        private void StartRandomNewPos(EventData eventData)
        {
            // A captured decoy leaves the game here and unsubscribes, so later relocations skip
            // it.
            if (KidnapperType && !IsLeader)
            {
                this.gameObject.SetActive(false);
                EventCenter.RemoveListener(GameEvent.GAME_PLAY_FIND_ERROR, StartRandomNewPos);
                return;
            }
            GuiseLeaderEvent EventData = eventData as GuiseLeaderEvent;
            GameObject particleSystemObj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
            particleSystemObj.transform.position = this.gameObject.transform.position;
            ParticleSystemAnimation UIPSA = particleSystemObj.GetComponent<ParticleSystemAnimation>();
            if (UIPSA == null)
                UIPSA = particleSystemObj.AddComponent<ParticleSystemAnimation>();
            particleSystemObj.layer = LayerMask.NameToLayer("PROJECTILE_1");
            UIPSA.time = 0.8f;
            ParticleSystem particleSystem = particleSystemObj.GetComponentInChildren<ParticleSystem>();
            // When the 0.8 s vanish effect ends, the character is hidden, moved and shown again
            // behind a second 0.8 s effect, so a relocation takes about 1.6 s.
            UIPSA.TimeOutCallback = () =>
            {
                this.gameObject.SetActive(false);
                Vector3 NextPosition = EventData.GetNextPosition();
                // Updates NowPositionObject by ref so that the next decoy capture passes the
                // current spot in its event.
                GetGuiseLeaderRoot().GetNowPosObject(NextPosition, ref NowPositionObject);
                // Scatters instances around the shared target: for a target of (50, 3, 20) the new
                // position lies with x in 40..60 and z in 10..30, at y 0.
                NextPosition = new Vector3(UnityEngine.Random.Range(NextPosition.x - 10f, NextPosition.x + 10f), 0, UnityEngine.Random.Range(NextPosition.z - 10f, NextPosition.z + 10f));
                this.gameObject.transform.position = NextPosition;
                GameObject particleSystemObjNew = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
                particleSystemObjNew.transform.position = this.gameObject.transform.position;
                ParticleSystemAnimation UIPSANew = particleSystemObjNew.GetComponent<ParticleSystemAnimation>();
                if (UIPSANew == null)
                    UIPSANew = particleSystemObjNew.AddComponent<ParticleSystemAnimation>();
                particleSystemObjNew.layer = LayerMask.NameToLayer("PROJECTILE_1");
                UIPSANew.time = 0.8f;
                ParticleSystem particleSystemNew = particleSystemObjNew.GetComponentInChildren<ParticleSystem>();
                UIPSANew.TimeOutCallback = () =>
                {
                    // Clearing both flags here reopens captures and range prompts only once the
                    // character is visible again.
                    trigger = true;
                    flying = false;
                    this.gameObject.SetActive(true);
                    UIPSANew.Stop();
                };
                particleSystemNew.Play();
                UIPSA.Stop();
            };
            particleSystem.Play(); 
        }


        /// <summary>
        /// Range checks stop once a kidnapper is set, so a captured character no longer raises
        /// enter or exit events.
        /// </summary>
        public override void Update()
        {
            if (!HasKidnapped())
            {
                CheckPlayersAreInRange("Leader_Capture_Range");
            }
        }

        /// <summary>
        /// No prompt is raised while a decoy relocation is in progress.
        /// </summary>
        protected override void OnPlayerEnterRange(CharacterInputController pPlayerController)
        {
            if (flying)
            {
                return;
            }

            // The system message key makes the hint appear once; OnAllPlayersExitRange removes the
            // key so it can show again on the next approach.
            if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER) && Gunplay.Feature.MatchData.Instance.GetStageGameMode() == Gunplay.Data.GameMode.GUISE_LEADER)
            {
                UIManager.SystemLogUI(91178, VIM_KEY.ENTER_LEADER);
            }

            EventCenter.Notify(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        /// <summary>
        /// In multiplayer, exit handling goes to the shared game object rather than the local
        /// event.
        /// </summary>
        protected override void OnPlayerExitRange(CharacterInputController pPlayerController)
        {
            if (Gunplay.Feature.MatchData.Instance.AreMultiPlayer)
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
            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_LEADER))
            {
                SystemMessage.SystemManger.Remove(VIM_KEY.ENTER_LEADER);
            }

            if (Gunplay.Feature.MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRange(this);
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }
        }

        /// <summary>
        /// Kidnapped means a kidnapper reference has been stored; nothing in this class clears it.
        /// </summary>
        public bool HasKidnapped()
        {
            return Kidnapper != null;
        }

        /// <summary>
        /// Marks this character as captured by pKidnapper, closes any range UI, and then either
        /// drops the hostage, for the leader, or starts a decoy relocation.
        /// </summary>
        public void WasKidnapped(TrueSyncBaseBehaviour pKidnapper)
        {
            // A second capture arriving before the shared flag is reset is ignored.
            if (trigger == false)
            {
                return;
            }
            trigger = false;
            Kidnapper = pKidnapper;
            // Collision is turned off so the captured character no longer interacts physically.
            SchedulerService.DisableCollision(this.Simulator);

            if (Gunplay.Feature.MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.OnAllPlayersExitStakingRangeImmediate();
            }
            else
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }

            KidnapperType = true;

            StopSaying();


            // The old GET_LEADER key is removed first, so the ContainsKey checks below always pass
            // and the new message is shown.
            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER))
            {
                SystemMessage.SystemManger.Remove(VIM_KEY.GET_LEADER);
            }

            // The message id depends on the mode; in any other mode the leader is hidden without a
            // message.
            if (IsLeader)
            {
                switch (Gunplay.Feature.MatchData.Instance.GetStageGameMode())
                {
                    case Gunplay.Data.GameMode.GUISE_LEADER:
                        if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER))
                        {
                            UIManager.SystemLogUI(91179, VIM_KEY.GET_LEADER);
                        }
                        break;
                    case Gunplay.Data.GameMode.FIND_TREASURE:
                        if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER))
                        {
                            UIManager.SystemLogUI(91184, VIM_KEY.GET_LEADER);
                        }
                        break;
                }  

                this.gameObject.SetActive(false);
                // The hostage is put down at the leader's last position for its camp.
                EventCenter.Notify(GameEvent.PUT_DOWN_HOSTAGE, new PutDownHostageEventData(this.gameObject.transform.position.ToTSVector(), this.Camp));              
            }
            else
            {
                if (!SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_LEADER))
                {
                    UIManager.SystemLogUI(91180, VIM_KEY.GET_LEADER);
                }
                // A decoy plays its own vanish effect, and the effect stops itself after 0.8 s.
                GameObject particleSystemObj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.GuiseName);
                particleSystemObj.transform.position = this.gameObject.transform.position;
                ParticleSystemAnimation UIPS = particleSystemObj.GetComponent<ParticleSystemAnimation>();
                if (null == UIPS)
                {
                    UIPS = particleSystemObj.AddComponent<ParticleSystemAnimation>();
                }
                ParticleSystem particleSystem = particleSystemObj.GetComponentInChildren<ParticleSystem>();
                UIPS.time = 0.8f;
                UIPS.TimeOutCallback = () =>
                {
                    UIPS.Stop();
                };
                particleSystem.Play();
                this.gameObject.SetActive(false);
                // The exact type comparison flags only GuiseLeaderController instances and skips
                // subclasses; each flagged instance ignores range entry until it reappears.
                for (int i = 0; i < GameObjectHolder.Instance.BasedControllerManager.Controllers.Count; i++)
                {
                    BasedController obj = ((BasedController)GameObjectHolder.Instance.BasedControllerManager.Controllers[i]);
                    if (typeof(GuiseLeaderController) == obj.GetType())
                    {
                        GuiseLeaderController guiseLeader = (GuiseLeaderController)obj;
                        guiseLeader.flying = true;
                    }
                }
                // Broadcasting this event starts StartRandomNewPos on every subscribed instance,
                // all moving around one random position.
                EventCenter.Notify(GameEvent.GAME_PLAY_FIND_ERROR, new GuiseLeaderEvent(NowPositionObject, GetGuiseLeaderRoot().GetRandomPos()));
            }
        }
        /// <summary>
        /// Finds the root by child name under the camp configuration each call; it throws if the
        /// child is missing.
        /// </summary>
        GuiseLeaderRoot GetGuiseLeaderRoot()
        {
            GameObject obj = GameObjectHolder.Instance.CampConfiguration.transform.Find("GuiseLeaderRoot").gameObject;
            return obj.GetComponent<GuiseLeaderRoot>();
        }

        /// <summary>
        /// Stops the repeating help timer and hides every speech bubble.
        /// </summary>
        public void StopSaying()
        {
            if (helpTimer != null)
            {
                MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(helpTimer);
            }

            for (int i = 0; i < ListComicDialog.Count; i++)
            {
                ListComicDialog[i].Stop();
            }           
        }

        /// <summary>
        /// Restarting speech only on a change avoids resetting the help loop when the same emotion
        /// is set again.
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
        /// Speech starts only for a non-zero camp, an uncaptured character, an existing state
        /// controller and a state whose SayType is true.
        /// </summary>
        private void RestartSaying()
        {
            if(Camp == 0)
            {
                return;
            }
            if (HasKidnapped())
            {
                return;
            }
            if(null == BasedStateController)
            {
                return;
            }
            Gunplay.Character.LeaderStateController State = (Gunplay.Character.LeaderStateController)BasedStateController;
            if (false == State.SayType)
            {
                return;
            }
            switch (EmotionStatus)
            {
                case Emotion.NORMAL:
                case Emotion.SCARING:
                    SayHelp();
                    break;
                case Emotion.CallBack:
                    break;
            }
        }

        Timer helpTimer;
        const float HELP_LOOP_TIME = 3f;
        /// <summary>
        /// Shows every bubble, then schedules itself again after HELP_LOOP_TIME, so bubbles repeat
        /// every 3 s until StopSaying removes the timer.
        /// </summary>
        void SayHelp()
        {
            for (int i = 0; i < ListComicDialog.Count; i++)
            {
                ListComicDialog[i].Show(1);
            }
            Timer newTimer = new CountDownTimer(HELP_LOOP_TIME, () => { SayHelp(); });
            // ReplaceTimer swaps the new countdown into helpTimer by ref, so only the latest timer
            // is held.
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref helpTimer, newTimer);
        }

        /// <summary>
        /// Builds the physics simulator at the current synced position and turns on collision, then
        /// sets NORMAL, which starts the help bubbles.
        /// </summary>
        public override void OnNewInitialization()
        {
            Simulator = new LeaderPhysicalSimulator(this.name, tsTransform.position);
            Simulator.SetClassOwner(this);
            SchedulerService.EnableCollision(this.Simulator);
            SetEmotion(Emotion.NORMAL);
        }

        /// <summary>
        /// Unsubscribing here keeps a destroyed object from receiving relocation events.
        /// </summary>
        void OnDestroy()
        {
            MonoBehaviorSingleton<TimerManager>.Instance.RemoveHeartbeat(helpTimer);
            EventCenter.RemoveListener(GameEvent.GAME_PLAY_FIND_ERROR, StartRandomNewPos);
        }
    }
}
