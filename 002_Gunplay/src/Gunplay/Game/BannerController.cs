/*
 * Runs a capturable banner. Characters whose side is allowed by the Target bit mask enter its
 * range, one of them holds it for a countdown, and when the countdown ends the banner switches to
 * that character's side. Status (None, On, Off) is the one piece of state that picks which pooled
 * model, one-shot effect, loop effect, sound and defend UI row are shown, and it maps to the
 * neutral, player and enemy camps. Initialize preloads every assigned prefab into the shared
 * object pool by name and, when HasReloadUI is set, builds the head anchor and the defend UIs that
 * the later defend methods index into. A hold starts with HoldOnBanner and is advanced every frame
 * by UpdateCountdownHold. It ends either in HoldOffBanner, when the holder leaves, or in
 * HoldTimeUpCallback, when the timer fires, which reassigns Camp and Status, swaps the visuals and
 * posts on-screen messages.
 */
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.Feature;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;
using CynoFen;

namespace Gunplay.Game
{
    /// <summary>
    /// Declares its own ObjectLayer and TriggerRange, which hide the base ones; Awake copies the
    /// values across once, so later edits to these fields don't reach the base range check.
    /// </summary>
    public class BannerController : BasedController
    {
        /// <summary>
        /// Bit flags combined into Target: Player is 2 and Enemy is 4, so Target 6 lets both sides
        /// interact, 2 only the player side, and 0 neither, because IsInteractiveTarget needs a
        /// nonzero AND.
        /// </summary>
        [System.Serializable]
        public enum InteractiveTarget
        {
            None = 0,
            Player = (1 << 1),
            Enemy = (1 << 2),
        }

        [System.Serializable]
        public enum InteractiveType
        {
            Touch = 0,
            CableSwitch = 1,
        }

        /// <summary>
        /// Owner of the banner: None, On and Off correspond to GameplayCamp.None, PlayerCamp and
        /// EnemyCamp through SetCampToStatus and GetStatusToCamp, and every visual lookup below
        /// switches on it.
        /// </summary>
        [System.Serializable]
        public enum TriggerStatus
        {
            None = 0,
            On = 1,
            Off = 2
        }

        [HideInInspector]
        public string ObjectLayer;
        [HideInInspector]
        public InteractiveType Type;
        /// <summary>
        /// Copied into the base class in Awake only.
        /// </summary>
        [HideInInspector]
        public float TriggerRange = 5.0f;
        /// <summary>
        /// Hold length handed to StartCountdownHold, which keeps it as the float TotalHoldTime used
        /// both as the timer length and as the denominator of the hold progress shown to the
        /// holder.
        /// </summary>
        [HideInInspector]
        public int TriggerTime = 5;
        /// <summary>
        /// Local position given to the HeadAnchor that EnableHeadAnchor creates when none is
        /// assigned; unused once HeadAnchor exists.
        /// </summary>
        [HideInInspector]
        public Vector3 HeadAnchorOffset;
        /// <summary>
        /// Point the state controller and the defend UIs follow; may stay null until
        /// EnableHeadAnchor(true) builds one.
        /// </summary>
        public GameObject HeadAnchor;
        [HideInInspector]
        public GameObject NoneTriggerObject;
        [HideInInspector]
        public GameObject NoneTriggerLoopEffect;
        [HideInInspector]
        public GameObject OffTriggerObject;
        [HideInInspector]
        public GameObject OffTriggerEffect;
        [HideInInspector]
        public AudioClip OffTriggerSound;
        [HideInInspector]
        public GameObject OffTriggerLoopEffect;
        [HideInInspector]
        public GameObject OnTriggerObject;
        [HideInInspector]
        public GameObject OnTriggerEffect;
        [HideInInspector]
        public AudioClip OnTriggerSound;
        [HideInInspector]
        public GameObject OnTriggerLoopEffect;
        /// <summary>
        /// Bit mask of InteractiveTarget values; change it through EnableInteractiveTarget to
        /// toggle one side without clearing the other.
        /// </summary>
        [HideInInspector]
        public int Target;
        [HideInInspector]
        public TriggerStatus Status;
        /// <summary>
        /// When set, Initialize builds the defend UIs and the defend UI methods act on them; when
        /// clear those methods return at once.
        /// </summary>
        [HideInInspector]
        public bool HasReloadUI;
        /// <summary>
        /// Pooled instance currently showing the model for Status; returned to the pool before each
        /// replacement.
        /// </summary>
        [HideInInspector]
        public GameObject TriggerObject;
        /// <summary>
        /// Pooled looping effect for the current Status, replaced the same way as TriggerObject.
        /// </summary>
        [HideInInspector]
        public GameObject TriggerLoopEffect;

        /// <summary>
        /// Label arrays indexed by enum value: InteractiveTypeText follows InteractiveType,
        /// Trigger3StatusText follows all of TriggerStatus, and Trigger2StatusText stops before
        /// Off.
        /// </summary>
        public static string[] InteractiveTypeText = { "觸碰", "中間開關" };
        public static string[] Trigger3StatusText = { "無 None", "開 On", "關 Off" };
        public static string[] Trigger2StatusText = { "無 None", "開 On" };

        /// <summary>
        /// Number of rows in DefendReloadUI: row 0 is the player-camp UI shown while Status is On,
        /// row 1 the enemy-camp UI shown while Off.
        /// </summary>
        private const int BANNER_COUNT = 2;

        /// <summary>
        /// Character currently holding the banner, or null when free; there is at most one because
        /// HoldOnBanner refuses while it is set.
        /// </summary>
        private TrueSyncBaseBehaviour Kidnapper;
        /// <summary>
        /// Set after a completed hold so HoldOffBanner becomes a no-op; StartCountdownHold clears
        /// it for the next hold.
        /// </summary>
        private bool IsHoldTimeUP;
        /// <summary>
        /// Running countdown; while it is non-null a second StartCountdownHold does nothing, and
        /// StopCountdownHold nulls it.
        /// </summary>
        private Timer HoldCountdownTimer;
        private float TotalHoldTime;
        /// <summary>
        /// Indexed as [camp row][player index], with one column per player in the match, as built
        /// by InitDefendReloadUI.
        /// </summary>
        private ReloadUI[][] DefendReloadUI;

        /// <summary>
        /// Adds the banner state controller that the anchor, model and UI methods all call through,
        /// so it must exist before EnableHeadAnchor or Initialize runs.
        /// </summary>
        private void Awake()
        {
            BasedStateController = gameObject.AddComponent<BannerStateController>();

            // Pushes the inspector values into the hidden base fields, which the base range check
            // reads.
            base.ObjectLayer = ObjectLayer;
            base.TriggerRange = TriggerRange;
        }

        /// <summary>
        /// Reuses an assigned anchor, registering it again with the state controller and toggling
        /// it. With no anchor, a disable request does nothing, while an enable request creates one
        /// under this transform at HeadAnchorOffset with unit scale.
        /// </summary>
        public void EnableHeadAnchor(bool enable)
        {
            if (null != HeadAnchor)
            {
                BasedStateController.SetHeadAnchor(HeadAnchor.transform);
                HeadAnchor.SetActive(enable);
            }
            else
            {
                if (false == enable)
                {
                    return;
                }

                HeadAnchor = new GameObject("HeadAnchor");
                HeadAnchor.transform.SetParent(transform);
                HeadAnchor.transform.localPosition = HeadAnchorOffset;
                HeadAnchor.transform.localScale = Vector3.one;
                HeadAnchor.SetActive(enable);

                BasedStateController.SetHeadAnchor(HeadAnchor.transform);
            }
        }

        /// <summary>
        /// True when any bit of target is in Target; for example Target 4 checked against Player
        /// (2) gives 2 &amp; 4 = 0, so false.
        /// </summary>
        public bool IsInteractiveTarget(InteractiveTarget target)
        {
            return (0 < (Target & (int)target));
        }

        /// <summary>
        /// Takes the model for the current Status from the pool and places it on the banner.
        /// Returns null when the prefab for that Status is unassigned or Status is outside the
        /// three values, leaving the banner without a model.
        /// </summary>
        private GameObject GetTriggereObject()
        {
            GameObject obj;
            switch (Status)
            {
                case TriggerStatus.None:
                    if (null == NoneTriggerObject)
                    {
                        return null;
                    }

                    // Pools are keyed by prefab name, matching the key LoadToCache used.
                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(NoneTriggerObject.name);
                    break;

                case TriggerStatus.On:
                    if (null == OnTriggerObject)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OnTriggerObject.name);
                    break;

                case TriggerStatus.Off:
                    if (null == OffTriggerObject)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OffTriggerObject.name);
                    break;

                default:
                    return null;
            }

            // Parenting without keeping the world position, then resetting local position and
            // scale, puts a reused pool object exactly on the banner wherever it last was.
            obj.SetActive(true);
            obj.transform.SetParent(transform, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            ParticleSystemExtension ps_ext = obj.GetComponent<ParticleSystemExtension>();
            if (null != ps_ext)
            {
                ps_ext.Play(false);
            }

            // A model with its own HeadAnchor child hands that child to the state controller and
            // hides the standalone anchor; a model without one shows the standalone anchor, which
            // is created if missing.
            Transform anchor = obj.transform.Find("HeadAnchor");
            if (null != anchor)
            {
                BasedStateController.SetHeadAnchor(anchor.transform);
                EnableHeadAnchor(false);
            }
            else
            {
                EnableHeadAnchor(true);
            }

            return obj;
        }

        /// <summary>
        /// One-shot effect for a change of status; None has no such effect, so only On and Off can
        /// return an object, placed and played like the model.
        /// </summary>
        private GameObject GetTriggereEffect()
        {
            GameObject obj = null;
            switch (Status)
            {
                case TriggerStatus.None:
                    return null;

                case TriggerStatus.On:
                    if (null == OnTriggerEffect)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OnTriggerEffect.name);
                    break;

                case TriggerStatus.Off:
                    if (null == OffTriggerEffect)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OffTriggerEffect.name);
                    break;

                default:
                    return null;
            }

            obj.SetActive(true);
            obj.transform.SetParent(transform, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            ParticleSystemExtension ps_ext = obj.GetComponent<ParticleSystemExtension>();
            if (null != ps_ext)
            {
                ps_ext.Play(false);
            }

            return obj;
        }

        /// <summary>
        /// Same placement as the model, for the looping effect, which None may also have.
        /// </summary>
        private GameObject GetTriggereLoopEffect()
        {
            GameObject obj;
            switch (Status)
            {
                case TriggerStatus.None:
                    if (null == NoneTriggerLoopEffect)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(NoneTriggerLoopEffect.name);
                    break;

                case TriggerStatus.On:
                    if (null == OnTriggerLoopEffect)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OnTriggerLoopEffect.name);
                    break;

                case TriggerStatus.Off:
                    if (null == OffTriggerLoopEffect)
                    {
                        return null;
                    }

                    obj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(OffTriggerLoopEffect.name);
                    break;

                default:
                    return null;
            }

            obj.SetActive(true);
            obj.transform.SetParent(transform, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            ParticleSystemExtension ps_ext = obj.GetComponent<ParticleSystemExtension>();
            if (null != ps_ext)
            {
                ps_ext.Play(false);
            }

            return obj;
        }

        /// <summary>
        /// Plays the On or Off clip by name through the audio controller; None leaves the name
        /// empty and falls through to the empty check, so it plays nothing.
        /// </summary>
        private void PlayTriggereSound()
        {
            string sound = string.Empty;
            switch (Status)
            {
                case TriggerStatus.None:
                    break;

                case TriggerStatus.On:
                    if (null == OnTriggerSound)
                    {
                        return;
                    }

                    sound = OnTriggerSound.name;
                    break;

                case TriggerStatus.Off:
                    if (null == OffTriggerSound)
                    {
                        return;
                    }

                    sound = OffTriggerSound.name;
                    break;

                default:
                    return;
            }

            if (string.IsNullOrEmpty(sound))
            {
                return;
            }

            AudioController.Instance.PlaySound(sound);
        }

        /// <summary>
        /// Prepares the banner before play: records its index, seeds a pool for every assigned
        /// prefab and, when HasReloadUI is on, sets up the anchor and defend UIs.
        /// </summary>
        public void Initialize(int index)
        {
            Index = index;

            LoadToCache(NoneTriggerObject);
            LoadToCache(NoneTriggerLoopEffect, true);
            LoadToCache(OffTriggerObject);
            // The true flag marks effects, whose pooled copies get a stopped particle helper.
            LoadToCache(OffTriggerEffect, true);
            LoadToCache(OffTriggerLoopEffect, true);
            LoadToCache(OnTriggerObject);
            LoadToCache(OnTriggerEffect, true);
            LoadToCache(OnTriggerLoopEffect ,true);

            if (HasReloadUI)
            {
                // The anchor must exist first, since InitDefendReloadUI attaches every defend UI
                // to BasedStateController.GetHeadAnchor().
                EnableHeadAnchor(true);
                InitDefendReloadUI();
            }
        }

        /// <summary>
        /// Creates at most one pool per prefab name: null prefabs and names already pooled are
        /// skipped, otherwise a fresh instance of the prefab seeds a new pool.
        /// </summary>
        private void LoadToCache(GameObject obj, bool isEffect = false)
        {
            if (null == obj)
            {
                return;
            }

            if (GameObjectHolder.Instance.ObjectPool.HasPools(obj.name))
            {
                return;
            }

            GameObject poolObj = Instantiate(obj);

            // Effect copies get a ParticleSystemExtension and are stopped, which lets the Get
            // methods call Play on them later; models are played only if their prefab already
            // carries the component.
            if (isEffect)
            {
                ParticleSystemExtension ps_ext = poolObj.AddComponent<ParticleSystemExtension>();
                ps_ext.Stop();
            }

            GameObjectHolder.Instance.ObjectPool.CreatePools(obj.name, poolObj, 1, false, true);
        }

        /// <summary>
        /// Resets the index and camp, then swaps only the model for the current Status; effects and
        /// sound are left to ChangeObject.
        /// </summary>
        override public void Spawn(int pIndex, GameObject Model)
        {
            Index = pIndex;

            SetCamp(9);

            // Returning the old instance first means each banner holds at most one model taken
            // from the pool.
            if (null != TriggerObject)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(TriggerObject);
            }

            TriggerObject = GetTriggereObject();
        }

        override public void OnNewInitialization()
        {
            // Places the simulator at the Unity transform's position converted to TrueSync
            // fixed-point values, then hands it to the scheduler for collision checks.
            Simulator = new InteractiveObjectPhysicalSimulator(gameObject.name, new TSVector((FP)transform.position.x, (FP)transform.position.y, (FP)transform.position.z));
            Simulator.SetClassOwner(this);
            SchedulerService.EnableCollision(Simulator);
        }

        /// <summary>
        /// Ignores pIndex and rebuilds the whole visual set through ChangeObject.
        /// </summary>
        override public void SpawnModel(int pIndex)
        {
            ChangeObject();
        }

        /// <summary>
        /// Rebuilds everything tied to Status: returns the old model, takes a new one, fires the
        /// one-shot effect, replaces the loop effect and plays the sound. Call it after changing
        /// Status, as HoldTimeUpCallback does.
        /// </summary>
        public void ChangeObject()
        {
            if (null != TriggerObject)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(TriggerObject);
                TriggerObject = null;
            }

            TriggerObject = GetTriggereObject();
            GetTriggereEffect();

            if (null != TriggerLoopEffect)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(TriggerLoopEffect);
                TriggerLoopEffect = null;
            }

            TriggerLoopEffect = GetTriggereLoopEffect();
            PlayTriggereSound();
        }

        /// <summary>
        /// Each frame runs the base range check with the occupy-range name, then advances the hold
        /// countdown display.
        /// </summary>
        override public void Update()
        {
            CheckPlayersAreInRange("King_Of_The_Hill_Occupy_Range");
            UpdateCountdownHold();
        }

        /// <summary>
        /// Camp values other than the three listed leave Status unchanged.
        /// </summary>
        public void SetCampToStatus(byte camp)
        {
            switch (camp)
            {
                case (byte)GameplayCamp.None:
                    Status = TriggerStatus.None;
                    break;

                case (byte)GameplayCamp.PlayerCamp:
                    Status = TriggerStatus.On;
                    break;

                case (byte)GameplayCamp.EnemyCamp:
                    Status = TriggerStatus.Off;
                    break;
            }
        }

        /// <summary>
        /// Inverse of SetCampToStatus; any Status outside the three cases reads as
        /// GameplayCamp.None.
        /// </summary>
        public GameplayCamp GetStatusToCamp()
        {
            switch ((byte)Status)
            {
                case (byte)TriggerStatus.None:
                    return GameplayCamp.None;

                case (byte)TriggerStatus.On:
                    return GameplayCamp.PlayerCamp;

                case (byte)TriggerStatus.Off:
                    return GameplayCamp.EnemyCamp;
            }

            return GameplayCamp.None;
        }

        /// <summary>
        /// With one player in the match, only the local player's character is handled and every
        /// other character's entry is ignored. Characters whose side is not in Target are ignored
        /// too.
        /// </summary>
        protected override void OnPlayerEnterRange(CharacterInputController pPlayerController)
        {
            if (Feature.MatchData.Instance.PlayerCount == 1 &&
                TrueSyncHolder.Instance.LocalPlayer != pPlayerController.owner)
            {
                return;
            }

            // Side is taken from the character's camp flag: player camp maps to Player, anything
            // else to Enemy.
            InteractiveTarget target = pPlayerController.IsPlayerCamp ? InteractiveTarget.Player : InteractiveTarget.Enemy;

            if (false == IsInteractiveTarget(target))
            {
                return;
            }


            // The enter prompt appears only while the banner isn't already player-owned, nobody
            // holds it and no ENTER_BANNER message is showing. It uses the stage's own message id
            // when the stage has an entry, else a fixed fallback id.
            if (Status != TriggerStatus.On)
            {
                if (null == Kidnapper && false == SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_BANNER))
                {
                    if (CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
                    {
                        EvtaRio.Library.UIManager.SystemLogUI(CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).VIMs[(int)RunningSMD.ENTERBANNER].ToInt(), VIM_KEY.ENTER_BANNER);
                    }
                    else
                    {
                        EvtaRio.Library.UIManager.SystemLogUI(91146, VIM_KEY.ENTER_BANNER);
                    }
                }
            }

            // Sent for every character that passed the filters, whatever the Status.
            EventCenter.Notify(GameEvent.LOCAL_PLAYER_ENTER_BANNER_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        /// <summary>
        /// Filters the same way as on entry; a departing holder loses the hold, and both the
        /// occupied and enter prompts are cleared.
        /// </summary>
        protected override void OnPlayerExitRange(CharacterInputController pPlayerController)
        {
            if (Feature.MatchData.Instance.PlayerCount == 1 &&
                TrueSyncHolder.Instance.LocalPlayer != pPlayerController.owner)
            {
                return;
            }

            InteractiveTarget target = pPlayerController.IsPlayerCamp ? InteractiveTarget.Player : InteractiveTarget.Enemy;

            if (false == IsInteractiveTarget(target))
            {
                return;
            }

            if (Kidnapper == pPlayerController)
            {
                HoldOffBanner();
            }

            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.OCCUPIED))
            {
                SystemMessage.SystemManger.Remove(VIM_KEY.OCCUPIED);
            }

            if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENTER_BANNER))
            {
                SystemMessage.SystemManger.Remove(VIM_KEY.ENTER_BANNER);
            }

            EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        /// <summary>
        /// Starts a hold for pKidnapper unless another character already holds the banner or this
        /// one is dead; the countdown length is TriggerTime.
        /// </summary>
        public void HoldOnBanner(TrueSyncBaseBehaviour pKidnapper)
        {
            if (null != Kidnapper)
            {
                return;
            }

            if ((pKidnapper as CharacterInputController).IsDead)
            {
                return;
            }

            Kidnapper = pKidnapper;
            StartCountdownHold(TriggerTime);
        }

        public bool HasHoldOnBanner()
        {
            return null != Kidnapper;
        }

        /// <summary>
        /// Also false when the holder and playerController are both null, since the final check
        /// needs a holder.
        /// </summary>
        public bool HasHoldOnBanner(CharacterInputController playerController)
        {
            if (Kidnapper != playerController)
            {
                return false;
            }

            return null != Kidnapper;
        }

        /// <summary>
        /// Ignores a release request from anyone but the current holder.
        /// </summary>
        public void HoldOffBanner(CharacterInputController playerController)
        {
            if (Kidnapper != playerController)
            {
                return;
            }

            HoldOffBanner();
        }

        /// <summary>
        /// Releases the current hold: clears the base isEnter flag, shows the model again, stops
        /// the countdown, resets the holder's banner index and avoidance priority, then forgets the
        /// holder.
        /// </summary>
        public void HoldOffBanner()
        {
            if (IsHoldTimeUP)
            {
                return;
            }

            if (false == HasHoldOnBanner())
            {
                return;
            }

            isEnter = false;
            BasedStateController.SetModelActive(true);
            // Must come before Kidnapper is cleared, because StopCountdownHold uses it to destroy
            // the holder's hold UI.
            StopCountdownHold();

            // The cast gives null when the holder isn't a CharacterInputController, in which case
            // the resets are skipped.
            CharacterInputController ckidnapper = Kidnapper as CharacterInputController;
            if (null != ckidnapper)
            {
                ckidnapper.ResetHoldOnBannerIndex();
                ckidnapper.ResetAvoidancePriority();
            }

            Kidnapper = null;
        }

        /// <summary>
        /// Only one countdown runs at a time; a call while the timer exists keeps the running one
        /// and its TotalHoldTime.
        /// </summary>
        private void StartCountdownHold(int totalHoldTime)
        {
            if (null != HoldCountdownTimer)
            {
                return;
            }

            IsHoldTimeUP = false;
            TotalHoldTime = totalHoldTime;
            Timer timer = new CountDownTimer(
                TotalHoldTime,
                HoldTimeUpCallback);
            // The field is passed by reference to the manager together with the new countdown,
            // whose end calls HoldTimeUpCallback.
            MonoBehaviorSingleton<TimerManager>.Instance.ReplaceTimer(ref HoldCountdownTimer, timer);

            // Multiplayer reaches the staking button through the shared multiplayer game, single
            // player through the GameHUD.
            if (Gunplay.Feature.MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.DisableStakingButton();
            }
            else
            {
                Gunplay.UI.GameHUD gameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
                gameHUD.DisableStakingButton();
            }
        }

        private void StopCountdownHold()
        {
            if (null != HoldCountdownTimer)
            {
                TimerManager.Instance.RemoveHeartbeat(HoldCountdownTimer);
                HoldCountdownTimer = null;
            }

            if (Gunplay.Feature.MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.DisableStakingButton();
            }
            else
            {
                Gunplay.UI.GameHUD gameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
                gameHUD.DisableStakingButton();
            }
            // Kidnapper is still set here when called from HoldOffBanner, so the holder's hold UI
            // is removed along with the timer.
            if (null != Kidnapper)
            {
                CharacterInputController ckidnapper = Kidnapper as CharacterInputController;
                ckidnapper.DestroyHoldReloadUI();
            }
        }

        /// <summary>
        /// While a hold is running, feeds the timer's elapsed time and the total to the holder's
        /// hold UI every frame.
        /// </summary>
        private void UpdateCountdownHold()
        {
            if (null != Kidnapper && null != HoldCountdownTimer)
            {
                CharacterInputController ckidnapper = Kidnapper as CharacterInputController;
                ckidnapper.UpdateHoldReloadUI(HoldCountdownTimer.elapsedTimer, TotalHoldTime);

                // Only the local holder sees the occupied message, posted for five seconds and
                // keyed by OCCUPIED so it isn't posted again while one is showing.
                if (ckidnapper.IsLocalOwner() && false == SystemMessage.SystemManger.ContainsKey(VIM_KEY.OCCUPIED))
                {
                    if (CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
                    {
                        EvtaRio.Library.UIManager.SystemLogUI(CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).VIMs[(int)RunningSMD.OCCUPIED].ToInt(), VIM_KEY.OCCUPIED, 5.0f);
                    }
                    else
                    {
                        EvtaRio.Library.UIManager.SystemLogUI(91147, VIM_KEY.OCCUPIED, 5.0f);
                    }
                }
            }
        }

        private bool IsStartCountdownHold()
        {
            return (null != HoldCountdownTimer);
        }

        /// <summary>
        /// Runs when the countdown ends and transfers the banner to the holder's side.
        /// </summary>
        private void HoldTimeUpCallback()
        {
            // Order matters: Camp is read from Kidnapper before HoldOffBanner clears it, and
            // IsHoldTimeUP is set only after HoldOffBanner, which would otherwise return early and
            // leave the holder attached. For example a player-camp holder gives Camp PlayerCamp,
            // Status On, the On model and row 0 of the defend UI.
            Camp = Kidnapper.camp;
            SetCampToStatus(Camp);
            ChangeObject();
            SetDefendReloadUI();
            HoldOffBanner();
            IsHoldTimeUP = true;

			EventCenter.Notify(GameEvent.GAME_GET_BANNER, new EventData());

            // On posts the capture message once and clears any enemy-capture message; Off plays a
            // warning, posts the enemy-capture message and clears the player one. On gets no sound
            // or message in game modes other than the two listed, and None posts nothing.
            switch (Status)
            {
                case TriggerStatus.On:
                    if (false == SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_BANNER))
                    {
                        switch (Feature.MatchData.Instance.GetStageGameMode())
                        {
                            case GameMode.KING_OF_THE_HILL:
									AudioController.Instance.PlaySound(SoundType.mission_flag_01.ToString());
                                if (CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
                                {
                                    EvtaRio.Library.UIManager.SystemLogUI(CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).VIMs[(int)RunningSMD.GETBANNER].ToInt(), VIM_KEY.GET_BANNER);
                                }
                                else
                                {
                                    EvtaRio.Library.UIManager.SystemLogUI(91148, VIM_KEY.GET_BANNER);
                                }
                                break;
                            case GameMode.ACCUMULATED_SCORE:
									AudioController.Instance.PlaySound(SoundType.mission_flag_01.ToString());
                                EvtaRio.Library.UIManager.SystemLogUI(91153, VIM_KEY.GET_BANNER);
                                break;
                        }
                    }
                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENEMY_GET_BANNER))
                    {
                        SystemMessage.SystemManger.Remove(VIM_KEY.ENEMY_GET_BANNER);
                    }
                    break;

                case TriggerStatus.Off:
					AudioController.Instance.PlaySound(SoundType.mission_warning_01.ToString());

                    if (false == SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENEMY_GET_BANNER))
                    {
                        if (CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
                        {
                            EvtaRio.Library.UIManager.SystemLogUI(CynoFen.StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).VIMs[(int)RunningSMD.ENEMYGETBANNER].ToInt(),
                            VIM_KEY.ENEMY_GET_BANNER);
                        }
                        else
                        {
                            EvtaRio.Library.UIManager.SystemLogUI(91149, VIM_KEY.ENEMY_GET_BANNER);
                        }
                    }

                    if (SystemMessage.SystemManger.ContainsKey(VIM_KEY.GET_BANNER))
                    {
                        SystemMessage.SystemManger.Remove(VIM_KEY.GET_BANNER);
                    }
                    break;
            }
        }

        public TrueSyncBaseBehaviour GetKidnapper()
        {
            return Kidnapper;
        }

        /// <summary>
        /// Takes the countdown off the timer manager when the banner is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            TimerManager.Instance.RemoveHeartbeat(HoldCountdownTimer);
        }

        /// <summary>
        /// Builds two hidden defend UIs per player, one for each camp, attached to the state
        /// controller's head anchor; it also deactivates the GameHUD.
        /// </summary>
        private void InitDefendReloadUI()
        {
            DefendReloadUI = new ReloadUI[BANNER_COUNT][];
            for (int index = 0; index < BANNER_COUNT; ++index)
            {
                DefendReloadUI[index] = new ReloadUI[Feature.MatchData.Instance.PlayerCount];
            }

            Gunplay.UI.GameHUD gameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
            gameHUD.gameObject.SetActive(false);

            GameObject ReloadTextUI;
            // Split-screen path: each controller gets UIs bound to its own camera plus a
            // PersistentAlignAnchor holding them six units above the anchor, while single player
            // adds them to the HUD without a camera.
            if (Gunplay.Feature.MatchData.Instance.PlayerCount > 1)
            {
                for (int Index = 0; Index < Gunplay.Feature.MatchData.Instance.PlayerCount; ++Index)
                {
                    MultiplayGame.ControllerSetting itor = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(Index);
                    ReloadTextUI = itor.ControllerUI.AddReloadTextUIForBanner("Defend_Player", GameplayCamp.PlayerCamp);
                    DefendReloadUI[0][Index] = ReloadTextUI.GetComponent<ReloadUI>();
                    DefendReloadUI[0][Index].Initialized(BasedStateController.GetHeadAnchor(), itor.Camera, true);
                    DefendReloadUI[0][Index].gameObject.SetActive(false);
                    PersistentAlignAnchor persist_anchor = ReloadTextUI.AddComponent<PersistentAlignAnchor>();
                    persist_anchor.SetAnchor(BasedStateController.GetHeadAnchor(), itor.Camera, true);
                    persist_anchor.SetOffset(new Vector3(0.0f, 6.0f, 0.0f));

                    ReloadTextUI = itor.ControllerUI.AddReloadTextUIForBanner("Defend_Enemy", GameplayCamp.EnemyCamp);
                    DefendReloadUI[1][Index] = ReloadTextUI.GetComponent<ReloadUI>();
                    DefendReloadUI[1][Index].Initialized(BasedStateController.GetHeadAnchor(), itor.Camera, true);
                    DefendReloadUI[1][Index].gameObject.SetActive(false);
                    persist_anchor = ReloadTextUI.AddComponent<PersistentAlignAnchor>();
                    persist_anchor.SetAnchor(BasedStateController.GetHeadAnchor(), itor.Camera, true);
                    persist_anchor.SetOffset(new Vector3(0.0f, 6.0f, 0.0f));
                }
            }
            else
            {
                ReloadTextUI = gameHUD.AddReloadTextUIForBanner("Defend_Player", GameplayCamp.PlayerCamp);
                DefendReloadUI[0][0] = ReloadTextUI.GetComponent<ReloadUI>();
                DefendReloadUI[0][0].Initialized(BasedStateController.GetHeadAnchor());
                DefendReloadUI[0][0].gameObject.SetActive(false);

                ReloadTextUI = gameHUD.AddReloadTextUIForBanner("Defend_Enemy", GameplayCamp.EnemyCamp);
                DefendReloadUI[1][0] = ReloadTextUI.GetComponent<ReloadUI>();
                DefendReloadUI[1][0].Initialized(BasedStateController.GetHeadAnchor());
                DefendReloadUI[1][0].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// For every player, shows the row of the owning side and hides the other; a neutral banner
        /// or HasReloadUI off changes nothing. Requires InitDefendReloadUI to have filled the
        /// array.
        /// </summary>
        private void SetDefendReloadUI()
        {
            if (false == HasReloadUI)
            {
                return;
            }

            if (Status != TriggerStatus.On && Status != TriggerStatus.Off)
            {
                return;
            }

            if (Gunplay.Feature.MatchData.Instance.PlayerCount > 1)
            {
                for (int Index = 0; Index < Gunplay.Feature.MatchData.Instance.PlayerCount; ++Index)
                {
                    if (Status == TriggerStatus.On)
                    {
                        DefendReloadUI[0][Index].gameObject.SetActive(true);
                        DefendReloadUI[1][Index].gameObject.SetActive(false);
                    }
                    else
                    {
                        DefendReloadUI[0][Index].gameObject.SetActive(false);
                        DefendReloadUI[1][Index].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if (Status == TriggerStatus.On)
                {
                    DefendReloadUI[0][0].gameObject.SetActive(true);
                    DefendReloadUI[1][0].gameObject.SetActive(false);
                }
                else
                {
                    DefendReloadUI[0][0].gameObject.SetActive(false);
                    DefendReloadUI[1][0].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Hides and destroys every defend UI and then nulls the array, after which
        /// SetDefendReloadUI and UpdateDefendReloadUI need another InitDefendReloadUI before use.
        /// </summary>
        private void DestroyDefendReloadUI()
        {
            if (false == HasReloadUI)
            {
                return;
            }

            if (Gunplay.Feature.MatchData.Instance.PlayerCount > 1)
            {
                for (int Index = 0; Index < Gunplay.Feature.MatchData.Instance.PlayerCount; ++Index)
                {
                    DefendReloadUI[0][Index].gameObject.SetActive(false);
                    Object.Destroy(DefendReloadUI[0][Index].gameObject);
                    DefendReloadUI[1][Index].gameObject.SetActive(false);
                    Object.Destroy(DefendReloadUI[1][Index].gameObject);
                }
            }
            else
            {
                DefendReloadUI[0][0].gameObject.SetActive(false);
                Object.Destroy(DefendReloadUI[0][0].gameObject);
                DefendReloadUI[1][0].gameObject.SetActive(false);
                Object.Destroy(DefendReloadUI[1][0].gameObject);
            }

            DefendReloadUI = null;
        }

        /// <summary>
        /// Pushes progress to the owning side's row for every player; a neutral banner or
        /// HasReloadUI off does nothing.
        /// </summary>
        public void UpdateDefendReloadUI(float time, float totalTime)
        {
            if (false == HasReloadUI)
            {
                return;
            }

            if (Status != TriggerStatus.On && Status != TriggerStatus.Off)
            {
                return;
            }

            // The label shows whole seconds plus one: time 2.4 of 5 gives Percent 0.48 and text
            // "3", and time 0 shows "1".
            float Percent = time / totalTime;
            int Second = (int)time + 1;

            // Row 0 for On, row 1 for Off, matching SetDefendReloadUI.
            int CampIndex = (Status == TriggerStatus.On) ? 0 : 1;

            if (Gunplay.Feature.MatchData.Instance.PlayerCount > 1)
            {
                for (int Index = 0; Index < Gunplay.Feature.MatchData.Instance.PlayerCount; Index++)
                {
                    DefendReloadUI[CampIndex][Index].SetCD(Percent, Second.ToString(), false);
                }
            }
            else
            {
                DefendReloadUI[CampIndex][0].SetCD(Percent, Second.ToString(), false);
            }
        }

        /// <summary>
        /// Any camp other than PlayerCamp, including None, is checked as Enemy.
        /// </summary>
        public bool IsInteractiveTarget(byte camp)
        {
            InteractiveTarget target = (camp == (byte)GameplayCamp.PlayerCamp) ? InteractiveTarget.Player : InteractiveTarget.Enemy;
            return IsInteractiveTarget(target);
        }

        /// <summary>
        /// A side may interact with a neutral banner or one owned by the other side: None allows
        /// either side, On only Enemy, Off only Player. With checkIsInteractiveTarget set, sides
        /// missing from Target are refused first.
        /// </summary>
        public bool IsCanInteractive(byte camp, bool checkIsInteractiveTarget = false)
        {
            InteractiveTarget target = (camp == (byte)GameplayCamp.PlayerCamp) ? InteractiveTarget.Player : InteractiveTarget.Enemy;

            if (checkIsInteractiveTarget && false == IsInteractiveTarget(target))
            {
                return false;
            }

            if (Status == TriggerStatus.On)
            {
                if (target == InteractiveTarget.Enemy)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.Off)
            {
                if (target == InteractiveTarget.Player)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Casts the camp to its byte value and defers to the byte overload.
        /// </summary>
        public bool IsCanInteractive(GameplayCamp camp, bool checkIsInteractiveTarget = false)
        {
            return IsCanInteractive((byte)camp, checkIsInteractiveTarget);
        }

        /// <summary>
        /// True only when the banner belongs to camp's side, On for Player and Off for Enemy; a
        /// neutral banner is never allied.
        /// </summary>
        public bool IsAllyBanner(byte camp, bool checkIsInteractiveTarget = false)
        {
            InteractiveTarget target = (camp == (byte)GameplayCamp.PlayerCamp) ? InteractiveTarget.Player : InteractiveTarget.Enemy;

            if (checkIsInteractiveTarget && false == IsInteractiveTarget(target))
            {
                return false;
            }

            if (Status == TriggerStatus.On)
            {
                if (target == InteractiveTarget.Player)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.Off)
            {
                if (target == InteractiveTarget.Enemy)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.None)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same answers as IsCanInteractive except that a neutral banner counts as enemy to nobody.
        /// </summary>
        public bool IsEmemyBanner(byte camp, bool checkIsInteractiveTarget = false)
        {
            InteractiveTarget target = (camp == (byte)GameplayCamp.PlayerCamp) ? InteractiveTarget.Player : InteractiveTarget.Enemy;

            if (checkIsInteractiveTarget && false == IsInteractiveTarget(target))
            {
                return false;
            }

            if (Status == TriggerStatus.On)
            {
                if (target == InteractiveTarget.Enemy)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.Off)
            {
                if (target == InteractiveTarget.Player)
                {
                    return true;
                }
            }
            else if (Status == TriggerStatus.None)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Clears the bits of target and sets them again only when enabling, so other sides' bits
        /// survive; for example Target 6 with Player disabled becomes 4.
        /// </summary>
        public void EnableInteractiveTarget(InteractiveTarget target, bool enable)
        {
            Target &= ~((int)target);

            if (enable)
            {
                Target |= (int)target;
            }
        }
    }
}
