/*
 * Drives one networked character through the TrueSync input cycle. It gathers local stick, skill
 * and interaction input, or AI decisions, into synced input slots. Every peer then reads those
 * slots back to move the character, carry hostages, hold banners, enter vehicles and cast skills.
 * Start-up runs in stages: OnInitialization spawns the unit and hooks its events, a synced integer
 * triggers static data, agent and asynchronous model spawning, and a synced ready list starts the
 * match once all players are ready. A death queues the owner id for broadcast, and the echoed id
 * starts the revive countdown.
 */
using DG.Tweening;
using Gunplay.AI;
using Gunplay.Data;
using Gunplay.Character;
using Gunplay.Feature;
using Gunplay.UI;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TrueSync;
using UnityEngine;
using UnityEngine.AI;

namespace Gunplay.Game
{
    public class CharacterInputController : TrueSyncBaseBehaviour
    {
        /// <summary>
        /// Raised when this character picks up a hostage from another camp. It is static, so one
        /// subscription hears every character.
        /// </summary>
        public static Action OnStakingHostageEvent = null;
        public int ControllerIndex;
        /// <summary>
        /// Raw local stick direction, set from outside through UpdateMovingDirection. It only
        /// becomes synced input when OnSimulatorGetInput reads it; MovementInput below holds the
        /// value read back after syncing.
        /// </summary>
        private CharacterMovementInput MovingDirectionInput = CharacterMovementInput.Zero;

        /// <summary>
        /// Only stores the newest stick values; nothing is sent until the next OnSimulatorGetInput
        /// reads this field.
        /// </summary>
        public void UpdateMovingDirection(FP pHorizontal, FP pVertical) {
            MovingDirectionInput = MovingDirectionInput.Update(pHorizontal, pVertical);
        }

        /// <summary>
        /// Sentinel for no staking target and no held banner. Staking slots are keyed as 11 plus
        /// the target index, so a reset with no target writes into key 110.
        /// </summary>
        public const int STAKING_NONE_INDEX = 99;

        [SerializeField]
        private GameObject WasHitParticlePrefab;
        [SerializeField]
        private AudioSource SpeechAudioSource;
        [SerializeField]
        public AudioSource SkillAudioSource;

        public bool IsSpawnModelDone;
        public bool IsDead;

        // Squared distance to the character currently attacking this one
        private float AttackingMeSqlDistance = float.PositiveInfinity;

        // AI controlling this character
        private AIController _AI;

        // used for player's input only. Holds the current player's movement.
        private CharacterMovementInput MovementInput = CharacterMovementInput.Zero;
        /// <summary>
        /// Keeps the last non-zero stick direction so the character goes on facing it after the
        /// stick is released. It is cleared while the nav agent is steering.
        /// </summary>
        private CharacterMovementInput _lastMovementInput;
        /// <summary>
        /// Stick input after InputUtils reshapes it; its X and Z are the values written to synced
        /// slots 0 and 1.
        /// </summary>
        private CharacterMovementInput _movementInputAroundCircle;

        // The targeted enemy used to determine what the player is fighting, or what an enemy is fighting.
        // The setter additionally sets this enemy as an enemy attacking the checker. (see AttackingMe)
        private TrueSyncBaseBehaviour _AttackingEnemy;

        // The entity which is attacking the instance this is attached to.
        private TrueSyncBaseBehaviour AttackingMe;

        // callbacks used by UI to update the various displays.
        public Action SpawnModelFinishedCallback;
        public Action DeadCallback;
        public Action ReviveCallback;
        public Action OnInitializationDoneCallback;

        public static Action OnOccupyBannerEvent;

        // raised when all players are ready and the game starts
        public static Action OnGameStartEvent;

        /// <summary>
        /// Last goal handed to the nav agent by MoveTo. It is reset to zero when movement stops, so
        /// the same goal can be issued again later.
        /// </summary>
        private Vector3 nowTargetPosition;

        private NavMeshAgent Agent;
        private LeaderController Hostage;
        public GameObject CharacterModel;
        private PlayerObjectDetector PlayerDetector;
        private Renderer[] AllRendererArray;

        // used to give feedback when you've been shot of the model flashes red
        private List<Color> originalColorArray = new List<Color>();
        /// <summary>
        /// The running flash tween. It is killed with completion before a new flash starts, so its
        /// colour-restore callback runs first.
        /// </summary>
        private Sequence hitFlashSequence;

        private bool areAllResourcesLoaded;
        private bool isInitializationOver;
        private bool isSceneReady;

        // position the character is forced to look at for a short time
        private TSVector forceWatchingPosition;
        /// <summary>
        /// Seconds the character stays turned toward a forced watching position after it casts at a
        /// target.
        /// </summary>
        private readonly FP FORCE_WATCHING_TIME = (FP)0.33f;

        /// <summary>
        /// Counts down how long the character keeps looking at the forced watching position.
        /// </summary>
        private CountdownUpdater ForceWatchingTimer;

        /// <summary>
        /// Makes PlayerDetector.ReSearchAlly run at most once per pass over the skill slots, and
        /// only when a slot actually has input.
        /// </summary>
        private bool NeedReSearchAlly = true; 

        /// <summary>
        /// Cleared by PlayTransfer. While false, UpdateCharacterPosition returns at once, so the
        /// character no longer moves or turns.
        /// </summary>
        private bool MoveType = true;

        /// <summary>
        /// Index of the banner this character holds, or STAKING_NONE_INDEX. HoldOffBanner uses it
        /// to find the banner again once the character moves.
        /// </summary>
        private int HoldOnBannerIndex = STAKING_NONE_INDEX;

        private GameObject reviveEffect;

        /// <summary>
        /// Makes OnSendLocalBroadcast send the character selection index only on its first call.
        /// </summary>
        private bool hasBroadcastedLocalInitialization;

        /// <summary>
        /// Clears the model-dependent properties. They are filled only once the model has spawned,
        /// which is why callers such as StateControllerLocked check for null.
        /// </summary>
        private void Awake()
        {
            StateController = null;
            ChestBone = null;
            HeadBone = null;
        }

        /// <summary>
        /// Looks up the behaviour registered for the local player's id. The result is null if that
        /// behaviour is not a CharacterInputController.
        /// </summary>
        public static CharacterInputController GetLocalController()
        {
            return TrueSyncHolder.Instance.GetPlayer(TrueSyncHolder.Instance.LocalPlayer.Id) as CharacterInputController;
        }

        public static CharacterInputController GetController(byte pPlayerId)
        {
            ITrueSyncBehaviour player = TrueSyncHolder.Instance.GetPlayer(pPlayerId);
            return player as CharacterInputController;
        }

        // Gets the character index from the owner/player
        public int CharacterIndex
        {
            get;
            private set;
        }

        // the unit is the character data information
        public CharacterUnit Unit
        {
            get;
            private set;
        }

        // physical simulation of the character (location, movement)
        public override PhysicalSimulator Simulator
        {
            // The simulator belongs to the unit, so it is null until OnInitialization has spawned
            // the unit. The setter throws so the unit stays its only owner.
            get
            {
                if (Unit == null)
                {
                    return null;
                }
                return Unit.Simulator;
            }
            set
            {
                throw new InvalidOperationException("You should not change the simulator");
            }
        }

        public CharacterPhysicalSimulator CharSimulator
        {
            get
            {
                if (Unit == null)
                {
                    return null;
                }
                return Unit.Simulator as CharacterPhysicalSimulator;
            }
        }

        public byte ID
        {
            get
            {
                return owner.Id;
            }
        }

        public byte Camp
        {
            get
            {
                return camp;
            }
        }

        /// <summary>
        /// The camp opposite to this character's camp, as GameCamp computes it.
        /// </summary>
        public byte InvCamp
        {
            get
            {
                return GameCamp.InvCamp(camp);
            }
        }

        public bool IsPlayerCamp
        {
            get
            {
                return GameCamp.IsPlayerCamp(camp);
            }
        }

        public bool IsEnemyCamp
        {
            get
            {
                return GameCamp.IsEnemyCamp(camp);
            }
        }

        public bool IsCanBeAttacked
        {
            get
            {
                // Dead, invisible or inactive characters cannot be targeted. Unit must already
                // exist when this is read.
                if (IsDead || Unit.HasEffectStatus(EffectStatus.Invisible) || !gameObject.activeSelf)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsCarry
        {
            get
            {
                return StateController == null ? false : StateController.IsCarry;
            }
        }

        public WeaponInputController WeaponController
        {
            get;
            private set;
        }


        //controller state
        public CharacterStateController StateController
        {
            get;
            private set;
        }

        // Tracks whether the model is visible
        public RenderDetector ModelDetector
        {
            get;
            private set;
        }

        public Transform ChestBone
        {
            get;
            private set;
        }

        public Transform HeadBone
        {
            get;
            private set;
        }

        public Vector3 EnemyPreviousPosition
        {
            get;
            private set;
        }

        public TrueSyncBaseBehaviour AttackingEnemy
        {
            get
            {
                return _AttackingEnemy;
            }
            // Setting a character as the attacking enemy also registers this character with that
            // enemy as an attacker, so each side records the other.
            set
            {
                _AttackingEnemy = value;
                // if the enemy is a character
                if (null != _AttackingEnemy && typeof(CharacterInputController) == _AttackingEnemy.GetType())
                {
                    // the enemy is attacking this character
                    var charController = _AttackingEnemy as CharacterInputController;
                    // The check compares exact types, so only objects whose runtime type is
                    // CharacterInputController itself are registered.
                    charController.SetAttackingMe(this);
                }
            }
        }

        /// <summary>
        /// Returns the stored attacker unless it has died. In that case the slot is cleared and
        /// null is returned. The cast relies on the stored attacker being a character, which
        /// SetAttackingMe ensures by ignoring every other type.
        /// </summary>
        public TrueSyncBaseBehaviour GetAttackingMe()
        {
            // returns null if no one is attacking this character
            if (null == AttackingMe)
            {
                return null;
            }

            // if the attacking object is a character
            var attackingCharController = AttackingMe as CharacterInputController;
            // and the character is dead
            if(attackingCharController.IsDead) {
                // then there's no one attacking me
                AttackingMe = null;
            }

            return AttackingMe;
        }

        /// <summary>
        /// Keeps the closest character attacking this one. The first attacker is stored together
        /// with its squared distance. A later attacker replaces it only when IsClosest_Fast, given
        /// the stored squared distance by reference, reports it closer. For example, with the
        /// current attacker 5 units away (25 squared), a new attacker 3 units away (9 squared)
        /// takes over.
        /// </summary>
        public void SetAttackingMe(TrueSyncBaseBehaviour attacker)
        {
            // if the attacking object is a character
            if (typeof(CharacterInputController) != attacker.GetType()) {
                return;
            }

            // if no one is attacking this character's object
            if(null == AttackingMe)
            {
                // the attacker is attacking
                AttackingMe = attacker;
                // calculate the distance based on the attacker and this character's object
                AttackingMeSqlDistance = (AttackingMe.transform.position - transform.position).sqrMagnitude;
                return;
            }

            // if the new attacker is not closer than the current one
            if (false == attacker.transform.position.IsClosest_Fast(transform.position, ref AttackingMeSqlDistance))
            {
                // then don't do anything
                return;
            }

            // else switch the target to the new attacker
            AttackingMe = attacker;
        }

        public VehicleController CurVehicle { get; set; }
        public ElectrTower CurElectrTower { get; set; }
        
        public bool IsBoss { get; set; }

        // retrieves the player's targeted enemy (only for the player character)
        // or retrieves the targeted enemy for an enemy AI
        private CharacterInputController FocusEnemy
        {
            // The focus enemy comes from PlayerDetector. The detector exists only after
            // InitializeDetector has run, so this is null before the model has spawned.
            get
            {
                if (PlayerDetector != null)
                {
                    return PlayerDetector.CurrentFocusEnemy;
                }
                return null;
            }
        }

        // get the nearest ally
        public CharacterInputController NearbyAlly
        {
            get
            {
                if (PlayerDetector != null)
                {
                    return PlayerDetector.CurrentNearbyAlly;
                }
                return null;
            }
        }

        // get the player control group
        public PlayerGroupType PlayerGroup
        {
            get;
            private set;
        }

        public void SetPlayerGroup(PlayerGroupType pPlayerGroup)
        {
            PlayerGroup = pPlayerGroup;
        }

        public GamePlayerController PlayerController
        {
            get;
            private set;
        }

        #region init

        /// <summary>
        /// First stage of start-up. It spawns the unit for this camp, wires the unit and simulator
        /// callbacks, subscribes to global events and builds the spawn position cache. The cache
        /// must exist before isInitializationOver is set, because SetRandomPositionIfCan places the
        /// character at once if OnSceneReady has already run.
        /// </summary>
        public override void OnInitialization()
        {
            byte controllerCamp = camp;
            Debug.Log(string.Format("Initialize camp: {0}, owner id: {1}", controllerCamp, owner.Id));
            if (IsLocalOwner())
            {
                Debug.Log(string.Format("Self camp: {0}, owner id: {1}", controllerCamp, owner.Id));
            }
            // Renames the object to include camp and owner id: camp 1 and owner 3 give Camp1_Id3_
            // followed by the previous name.
            name = string.Format("Camp{0}_Id{1}_{2}", controllerCamp, owner.Id, name);

            Unit = CharacterUnitSpawner.Spawn(this, controllerCamp);
            // Character simulator callbacks
            CharSimulator.UseSkillCallback = OnUseSkill;

            // character controller callbacks (including base manipulations and skills)
            Unit.OnAttributeChange += OnAttributeChange;
            Unit.OnEffectBuffActivate += OnEffectBuffActivate;
            Unit.OnEffectBuffExpire += OnEffectBuffExpire;
            Unit.OnEffectStatusActivate += OnEffectStatusActivate;
            Unit.OnEffectStatusExpire += OnEffectStatusExpire;
            Unit.OnDeadCallback += SetDead;

            // One flag per active skill slot. Index i is sent through synced input key 6 + i,
            // matching keys 6, 7 and 8 read in OnSimulatorSyncedUseSkillInput.
            IsUsingSkillList = new List<bool> { false, false, false } ;

            EventCenter.AddListener(GameEvent.PLAYER_FIRED, OnPlayerFired);
            EventCenter.AddListener(GameEvent.ALL_RESOURCES_LOADED, OnAllResourcesLoaded);

            CreateRandomPositionCache();
            isInitializationOver = true;
            SetRandomPositionIfCan();
            if (OnInitializationDoneCallback != null)
            {
                OnInitializationDoneCallback();
            }

            AudioEnlarger.EnlargeIfNeeded(SpeechAudioSource);
            AudioEnlarger.EnlargeIfNeeded(SkillAudioSource);
        }

        /// <summary>
        /// Undoes the subscriptions made in OnInitialization and InitializeDetector, so global
        /// events and the unit's callbacks no longer reach a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            EventCenter.RemoveListener(GameEvent.PLAYER_FIRED, OnPlayerFired);
            EventCenter.RemoveListener(GameEvent.ALL_RESOURCES_LOADED, OnAllResourcesLoaded);
            if (PlayerDetector != null)
            {
                PlayerDetector.FocusEnemyChangedCallback = null;
                PlayerDetector.DoFinalization();
            }
            if (CharSimulator != null)
            {
                CharSimulator.UseSkillCallback = null;
            }
            if (Unit != null)
            {
                Unit.OnAttributeChange -= OnAttributeChange;
                Unit.OnEffectBuffActivate -= OnEffectBuffActivate;
                Unit.OnEffectBuffExpire -= OnEffectBuffExpire;
                Unit.OnEffectStatusActivate -= OnEffectStatusActivate;
                Unit.OnEffectStatusExpire -= OnEffectStatusExpire;
                Unit.OnDeadCallback -= SetDead;
            }
        }

        private void SetDead()
        {
            IsDead = true;
        }

        /// <summary>
        /// Scene readiness and initialization can finish in either order. Whichever comes second
        /// places the character at its first cached spawn point.
        /// </summary>
        public void OnSceneReady()
        {
            isSceneReady = true;
            SetRandomPositionIfCan();
        }
        #endregion

        private void SetRandomPositionIfCan()
        {
            if (isInitializationOver && isSceneReady)
            {
                SetRandomPosition();
            }
        }

        public bool GetReadyType()
        {
            return isSceneReady;
        }

        // retrieves the gender from the character data
        private CharacterGender GetCharacterGender()
        {
            return (CharacterGender)Unit.CharData.Gender;
        }

        /// <summary>
        /// Builds the head-anchored HUD for this character. Every character gets an HP bar. Only
        /// camp 0 gets reload bars, routed to MultiplayGame when the match has more than one player
        /// and to the game HUD otherwise. It needs StateController, so it runs only after the model
        /// has spawned.
        /// </summary>
        private void InitializeUI()
        {
            UIService.GameHUD.CreateHPBar(Unit.HPData, Camp, StateController.HeadAnchor);
            if (Camp == 0)
            {
                if (MatchData.Instance.PlayerCount > 1)
                {
                    MultiplayGame.Instance.CreateAutoReloadBar(Unit.WeaponSimulator, Camp, StateController.HeadAnchor);
                    MultiplayGame.Instance.CreateReloadBar(Unit.WeaponSimulator, Camp, StateController.HeadAnchor);
                }
                else
                {
                    UIService.GameHUD.CreateAutoReloadBar(Unit.WeaponSimulator, Camp, StateController.HeadAnchor);
                    UIService.GameHUD.CreateReloadBar(Unit.WeaponSimulator, Camp, StateController.HeadAnchor);
                }
            }

            // A boss HP bar is made three times wider while keeping its height: a width of 120
            // becomes 360.
            if (IsBoss)
            {
                if (MatchData.Instance.PlayerCount > 1)
                {
                    MultiplayGame.Instance.SetHPBarSizeDelta(Unit.HPData,3);
                }
                else
                {
                    GameObject hpBarGObj = UIService.GameHUD.GetHPBarGobj(Unit.HPData);
                    if(null != hpBarGObj)
                    {
                        RectTransform rectTrans = hpBarGObj.transform as RectTransform;
                        float targetWidth = rectTrans.sizeDelta.x * 3;
                        rectTrans.sizeDelta = new Vector2(targetWidth, rectTrans.sizeDelta.y);
                    }
                }

            }
        }

        /// <summary>
        /// FocusEnemy is null when no enemy is focused, so callers check HasWatchingEnemy first.
        /// </summary>
        public byte GetFocusEnemyId()
        {
            return FocusEnemy.owner.Id;
        }

        public bool HasWatchingEnemy()
        {
            return FocusEnemy != null;
        }

        /// <summary>
        /// Same rule as above: callers check HasNearbyAlly first.
        /// </summary>
        public byte GetNearbyAllyID()
        {
            return NearbyAlly.owner.Id;
        }

        public bool HasNearbyAlly()
        {
            return NearbyAlly != null;
        }

        /// <summary>
        /// Turns the transform straight at the current target: the AI's attack target, or the focus
        /// enemy for a player-controlled character. An AI without an attack target turns toward the
        /// world origin, because the position stays at zero. A player character needs a focus
        /// enemy, which SpawnSkillProjectile checks before calling.
        /// </summary>
        public void LookAtEnemyDirectly()
        {
            Vector3 enemyPosition = Vector3.zero;
            if (IsAIController && AI.GetAttackTarget() != null)
            {
                enemyPosition = AI.GetAttackTarget().transform.position;
            }
            else if (!IsAIController)
            {
                enemyPosition = GetEnemyPosition().ToVector();
            }

            transform.LookAt(enemyPosition);
        }

        /// <summary>
        /// Returns the unit direction a shot should leave in. An AI leads its target by the
        /// target's movement since UpdateEnemyPreviousPosition last ran: a target now at (10,0,0)
        /// that was at (8,0,0) is aimed at as (12,0,0). A player aims straight at the focus enemy.
        /// An AI with only an escort target leads it the same way. With nothing to aim at, the
        /// current forward is returned.
        /// </summary>
        public TSVector GetExpectedMuzzleFacing()
        {
            if (IsAIController && AI.GetAttackTarget() != null)
            {
                Vector3 enemyPosition = AI.GetAttackTarget().transform.position
                    + (AI.GetAttackTarget().transform.position - EnemyPreviousPosition);

                TSVector vec = enemyPosition.ToTSVector() - tsTransform.position;

                vec.Normalize();

                return vec;
            }
            else if (!IsAIController && HasWatchingEnemy())
            {
                TSVector vec = GetEnemyPosition() - tsTransform.position;

                vec.Normalize();

                return vec;
            }

            // implement OnAttackEscort
            if (IsAIController && AI.GetAttackEscortTarget() != null)
            {
                Vector3 enemyPosition = AI.GetAttackEscortTarget().transform.position
                    + (AI.GetAttackEscortTarget().transform.position - EnemyPreviousPosition);

                TSVector vec = enemyPosition.ToTSVector() - tsTransform.position;

                vec.Normalize();

                return vec;
            }

            return tsTransform.forward;
        }

        /// <summary>
        /// Reads the focus enemy through PlayerDetector, so it must only be called while
        /// HasWatchingEnemy is true.
        /// </summary>
        private TSVector GetEnemyPosition()
        {
            return FocusEnemy.tsTransform.position;
        }

        /// <summary>
        /// Turns the character toward the given controller and holds that facing for
        /// FORCE_WATCHING_TIME, 0.33 seconds. While the position is set, UpdateCharacterPosition
        /// skips the normal rotation.
        /// </summary>
        public void CreateForceWatchingTimer(byte pControllerId)
        {
            StartForceWatchingTimer();
            var charController = GetController(pControllerId);
            forceWatchingPosition = charController.tsTransform.position;
            tsTransform.LookAt(forceWatchingPosition);
        }

        private void ResetWatchingPosition()
        {
            forceWatchingPosition = TSVector.zero;
        }

        /// <summary>
        /// The zero vector serves as the no-position marker, so a watching position exactly at the
        /// origin counts as none.
        /// </summary>
        private bool HasWatchingPosition()
        {
            return forceWatchingPosition != TSVector.zero;
        }

        /// <summary>
        /// The timer object is created once and reset on later calls, then handed to
        /// SchedulerService to be ticked.
        /// </summary>
        private void StartForceWatchingTimer()
        {
            if (ForceWatchingTimer == null)
            {
                SpawnForceWatchingTimer();
            }
            else
            {
                ForceWatchingTimer.Reset();
            }
            SchedulerService.EnableUpdate(ForceWatchingTimer);
        }

        private void SpawnForceWatchingTimer()
        {
            // Counts FORCE_WATCHING_TIME down in steps of the TrueSync delta time.
            ForceWatchingTimer = new CountdownUpdater(FORCE_WATCHING_TIME, TrueSyncHolder.Instance.DeltaTime);
            ForceWatchingTimer.TimeUpCallback = OnForceWatchingTimeUp;
        }

        /// <summary>
        /// When time is up, the timer is unscheduled and the watch position cleared. Rotation then
        /// follows movement or the focus enemy again.
        /// </summary>
        private void OnForceWatchingTimeUp()
        {
            StopForceWatchingTimer();
            ResetWatchingPosition();
        }

        private void StopForceWatchingTimer()
        {
            if (ForceWatchingTimer != null)
            {
                SchedulerService.DisableUpdate(ForceWatchingTimer);
            }
        }

        ///////////////////////////////////
        // Normal Update
        ///////////////////////////////////


        public override void OnSendLocalBroadcast()
        {
            // Sends this peer's shared state through TrueSyncInput. Key 100 carries the selected
            // character index once. Key 101 carries every owner id that finished spawning since
            // the last send. Keys 102, 103 and 104 carry this owner's death and revive position.
            // These keys must match the ones read in DoBroadcastedInitialization.
            if (!hasBroadcastedLocalInitialization)
            {
                TrueSyncInput.SetInt(100, MatchData.Instance.LocalCharacterSelectionIndex);
                hasBroadcastedLocalInitialization = true;
            }
            // The ready queue is drained in full, so each id is sent once.
            if (GameDataHolder.Instance.Data.OwnerReadyQueue.Count > 0)
            {
                byte[] ownerReadyArray = GameDataHolder.Instance.Data.OwnerReadyQueue.ToArray();
                TrueSyncInput.SetByteArray(101, ownerReadyArray);
                GameDataHolder.Instance.Data.OwnerReadyQueue.Clear();
            }
            // The whole queue is cleared once checked; only this owner's own id, if it was queued,
            // goes out under key 102.
            if (GameDataHolder.Instance.Data.OwnerDeadQueue.Count > 0)
            {
                if (GameDataHolder.Instance.Data.OwnerDeadQueue.Contains(owner.Id))
                {
                    TrueSyncInput.SetByte(102, owner.Id);
                    Debug.LogWarning("[Send] ownerDeadArray id: " + owner.Id);
                }
                GameDataHolder.Instance.Data.OwnerDeadQueue.Clear();
            }
            // Same pattern for revive positions: this owner's entry goes out under keys 103 and
            // 104, then the dictionary is emptied.
            if (GameDataHolder.Instance.Data.OwnerRevivePositions.Count > 0)
            {
                if (GameDataHolder.Instance.Data.OwnerRevivePositions.ContainsKey(owner.Id))
                {
                    TSVector revivePosition = GameDataHolder.Instance.Data.OwnerRevivePositions[owner.Id];
                    TrueSyncInput.SetByte(103, owner.Id);
                    TrueSyncInput.SetTSVector((byte)104, revivePosition);
                }
                GameDataHolder.Instance.Data.OwnerRevivePositions.Clear();
            }
        }

        /// <summary>
        /// Per-frame AI thinking for characters that are not owned locally. It waits until all
        /// players are ready and pauses while the unit is uncontrollable.
        /// </summary>
        private void Update()
        {
            if (IsDead || Unit == null || IsLocalOwner())
            {
                return;
            }
            if (GameDataHolder.Instance.Data != null && !GameDataHolder.Instance.Data.IsAllPlayerReady())
            {
                return;
            }
            // the AI does not act while the character is uncontrollable
            if (Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                return;
            }
            
            AI.UpdateFlow();
        }

        ///////////////////////////////////
        // AI Functions
        ///////////////////////////////////

        public AIController AI
        {
            // Created lazily from the unit's character data, so Unit must be spawned and its
            // static data loaded before AI is first read.
            get
            {
                if (_AI == null)
                {
                    // creates an AI model for the current character
                    _AI = new AIController(Unit.CharData.AI, Unit.CharData.AIMode, this);
                }

                return _AI;
            }
        }

        /// <summary>
        /// Writes the AI's input for this tick. An AI on a banner claims its staking slot on every
        /// tick. Each pending skill flag is sent once through key 6 + index and then cleared.
        /// Nothing is written for dead, locally owned or uncontrollable characters, or before
        /// everyone is ready.
        /// </summary>
        public override void OnAIGetInput()
        {
            if (IsDead || Unit == null || IsLocalOwner())
            {
                return;
            }
            if (GameDataHolder.Instance.Data != null && !GameDataHolder.Instance.Data.IsAllPlayerReady())
            {
                return;
            }
            if(Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                return;
            }

            if (AI.IsBanner)
            {
                SetStakingID();
            }

            // assigns the ids of each skill onto an InputDataAdapter object
            for (int i = 0; i < IsUsingSkillList.Count; i++)
            {
                if (!IsUsingSkillList[i])
                {
                    continue;
                }
                InputDataAdapter.SetByte((byte)(6 + i), owner.Id);
                IsUsingSkillList[i] = false;
            }
        }

        //////////////////////////////////
        // Controller Functions
        //////////////////////////////////

        public override void OnSimulatorGetInput()
        {
            // The player controller is looked up lazily by owner id, once the input manager
            // exists. Later lines read PlayerController.StakingButton, so a controller must have
            // been found by then.
            if (PlayerController == null && GameObjectHolder.Instance.InputManager != null)
            {
                PlayerController = GameObjectHolder.Instance.InputManager.GetPlayerController(owner.Id);
            }

            if (GameDataHolder.Instance.Data != null && !GameDataHolder.Instance.Data.IsAllPlayerReady())
            {
                return;
            }

            if(Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                return;
            }

            // update on the location of where the character should be moving to
            _movementInputAroundCircle = InputUtils.UpdateInputPointAroundCircle(MovingDirectionInput);

            // send the input to the InputDataAdapter
            InputDataAdapter.SetFixedPoint(0, _movementInputAroundCircle.X);
            InputDataAdapter.SetFixedPoint(1, _movementInputAroundCircle.Z);

            // The staking key is written only when the button fires and a valid target exists, so
            // a press with no target sends nothing.
            bool isOccupyPressed = PlayerController.StakingButton.IsTriggered();
            // when the player occupies
            if (isOccupyPressed && HasStakingTarget())
            {
                // tell the character to interact with the target. Maps the owner id
                // to the input slot of the target
                SetStakingID();
            }

            // if the player is still alive
            if (!IsDead)
            {
                // move the used skills into the InputDataAdapter
                for (int i = 0; i < IsUsingSkillList.Count; i++)
                {
                    if (!IsUsingSkillList[i])
                    {
                        continue;
                    }
                    // The slot holds the owner id rather than a flag, so the reader can check that
                    // it belongs to this owner. The flag is then cleared, so one press casts once.
                    InputDataAdapter.SetByte((byte)(6 + i), owner.Id);
                    IsUsingSkillList[i] = false;
                }
            }
        }

        // determines whether the character can occupy or interact with something based on which
        // character type you are. Used to determine the state of the HUD dependent on available actions.
        private bool HasStakingTarget()
        {
            // first gets the object the character could possibly be interacting with if any at all
            BasedController basedController = GetInteractiveObject();
            if (null == basedController)
            {
                return false;
            }

            // if you're interacting with a banner
            if (typeof(BannerController) == basedController.GetType())
            {
                // return true if its not already occupied by the player
                BannerController bannerController = basedController as BannerController;
                // A banner counts as a target unless its status is already On.
                return BannerController.TriggerStatus.On != bannerController.Status;
            }

            // otherwise, do different things depending on the game mode
            switch (MatchData.Instance.GetStageGameMode())
            {
                // For anything that is not a banner, the game mode decides. The modes listed first
                // accept any interactive object. King of the hill and accumulated score reject it.
                // Turret defense accepts only vehicles.
                case GameMode.HIJACKED_LEADERS:
                case GameMode.HIJACKED_NUMBER:
                case GameMode.SEND_BOMB:
                case GameMode.DEATHMATCH:
                case GameMode.LIMITED_TIME:
                case GameMode.CHAOS:
                case GameMode.GUISE_LEADER:
                case GameMode.FIND_TREASURE:
                    return basedController != null;
                case GameMode.KING_OF_THE_HILL:
                case GameMode.ACCUMULATED_SCORE:
                    break;
                case GameMode.TURRET_DEFENSE:
                    if (basedController != null && basedController.GetType() == typeof(VehicleController))
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        // gets the index of an object the character is currently interacting with if any at all
        private int GetStakingTargetIndex()
        {
            // if this character is an AI
            if (IsAIController)
            {
                // and the character is interacting with a banner
                // return the index of where the banner is
                if (AI.IsBanner)
                {
                    // An AI's staking target is its banner index; an AI not on a banner has none.
                    return AI.BannerIndex;
                }

                return STAKING_NONE_INDEX;
            }
            else
            // otherwise...
            {
                // gets basedController of what the character is interacting with
                BasedController basedController = GetInteractiveObject();
                if (null == basedController)
                {
                    return STAKING_NONE_INDEX;
                }

                // return the index of the object, the input is registered by index
                return basedController.Index;
            }
        }

        /// <summary>
        /// Claims the current target's slot by writing this owner id under key 11 + index. With
        /// target index 2, key 13 receives the owner id.
        /// </summary>
        private void SetStakingID()
        {
            InputDataAdapter.SetByte((byte)(11 + GetStakingTargetIndex()), owner.Id);
        }

        /// <summary>
        /// Reads back who claimed the current target's slot this tick. It returns
        /// STAKING_NONE_INDEX when there is no target or the slot is empty.
        /// </summary>
        private int GetStakingID()
        {
            int index = GetStakingTargetIndex();
            if (STAKING_NONE_INDEX != index && InputDataAdapter.HasByte((byte)(11 + index)))
            {
                return InputDataAdapter.GetByte((byte)(11 + index));
            }

            return STAKING_NONE_INDEX;
        }

        /// <summary>
        /// Releases the claim by writing the sentinel into the current target's slot.
        /// </summary>
        public void ResetStakingID()
        {
            InputDataAdapter.SetByte((byte)(11 + GetStakingTargetIndex()), STAKING_NONE_INDEX);
        }

        // gets an object the character is interacting with if any at all 
        public BasedController GetInteractiveObject()
        {
            // AI characters find their banner in the shared controller list by banner index.
            // Player characters take whatever the HUD marks as the current target: the
            // per-controller UI in multiplayer, or the game HUD otherwise.
            if (IsAIController)
            {
                if (AI.IsBanner)
                {
                    if (AI.BannerIndex != STAKING_NONE_INDEX)
                    {
                        return GameObjectHolder.Instance.BasedControllerManager.Controllers[AI.BannerIndex];
                    }
                }
            }
            else
            {
                if(MatchData.Instance.AreMultiPlayer)
                {
                    MultiplayGame.ControllerSetting controllerSetting = MultiplayGame.Instance.GetControllers(ControllerIndex);
                    return controllerSetting.ControllerUI.BasedControllerTarget;
                }
                else
                {
                    return UIService.GameHUD.BasedControllerTarget;
                }
            }

            return null;
        }

        ///////////////////////////////////
        // State and Action Functions
        ///////////////////////////////////

        public override void OnSimulatorSyncedInput()
        {
            // Runs on every peer with the synced input. Broadcast initialization comes first, so
            // the unit data and model requests exist before any action is handled. ClearInput then
            // zeroes the simulator's movement, so a dead or uncontrollable character keeps no
            // stale motion. Detection and effect timers run whatever the character's state.
            DoBroadcastedInitialization();
            ClearInput();

            // is the character alive and controllable
            if (!IsDead && !Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                // get their movement input and update the movement input
                OnSimulatorSyncedMovementInput();
                // occupy something
                OnSimulatorSyncedStakingInput();
                // holding on banners
                OnSimulatorSyncedHoldOnBannerInput();
                // getting into a vehicle
                OnSimulatorSyncedEnterVehicleInput();
                // using skills
                OnSimulatorSyncedUseSkillInput();
            }
            // processes an update callback for finding targets (player component & status check)
            OnDetectorUpdate();
            
            // update the durations of the active effects
            UpdateEffectDurations();
        }

        /// <summary>
        /// AI counterpart of OnSimulatorSyncedInput for characters not owned locally.
        /// Initialization, effect timers and banner holding run even before all players are ready.
        /// Movement, detection and skills wait for the ready state.
        /// </summary>
        public override void OnAIInput()
        {
            if (IsDead || IsLocalOwner())
            {
                return;
            }

            DoBroadcastedInitialization();
            UpdateEffectDurations();
            OnSimulatorSyncedHoldOnBannerInput();

            var isAllReady = GameDataHolder.Instance.Data.IsAllPlayerReady();
            if (!isAllReady)
            {
                return;
            }

            OnAIMovementInput();
            OnDetectorUpdate();
            // modifies in the InputDataAdapter which skills are being used
            OnSimulatorSyncedUseSkillInput();
        }

        /// <summary>
        /// Runs the same static data, agent and model start-up as the broadcast path, but directly,
        /// without waiting for synced input.
        /// </summary>
        public void ForceInitializationForDummy()
        {
            WeaponController = GetComponent<WeaponInputController>();
            WeaponController.OnInitialization();
            InitStaticData();
            InitAgent();
            SpawnCharModel(() =>
            {
                SpawnCharModelFinished();
            });
        }

        // once the character model is done loading
        private void SpawnCharModelFinished()
        {
            // Once the model exists, the detector and HUD can be built. The owner id is queued so
            // OnSendLocalBroadcast announces readiness. The owner is also marked initialized, so
            // the broadcast start-up does not run twice.
            InitializeDetector();
            InitializeUI();
            GameDataHolder.Instance.Data.OwnerReadyQueue.Enqueue(owner.Id);
            GameDataHolder.Instance.Data.SetInitializationOver(owner.Id);
            IsSpawnModelDone = true;
            EventCenter.Notify(GameEvent.SPAWN_MODEL_DONE);
        }

        private void DoBroadcastedInitialization()
        {
            // Key 100 starts the staged start-up for this owner. IsPlayerInitializationOver stops
            // it from running again when the key appears on later ticks.
            if (TrueSyncInput.HasInt(100))
            {
                // If the owner is already initialized
                if(GameDataHolder.Instance.Data.IsPlayerInitializationOver(owner.Id))
                {
                    return;
                }

                // Retrieve the character index from the synced input
                CharacterIndex = TrueSyncInput.GetInt(100);
                // Initialize the unit with its static data
                InitStaticData();
                // Create a nav agent for the character
                InitAgent();
                // spawn the model
                SpawnCharModel(() =>
                {
                    SpawnCharModelFinished();
                    // Only the local owner's character makes the main camera follow it.
                    if (IsLocalOwner())
                    {
                        OnLocalOwnerReady();
                    }
                });
            }
            // If these values are broadcasted, move onto checking if all other player controllers
            // are prepared
            if (TrueSyncInput.HasByteArray(101))
            {
                // Ready ids are applied only on the local owner's controller. OnGameStart fires on
                // the tick the last missing player becomes ready, and once everyone is ready the
                // key is ignored.
                var isAllReady = GameDataHolder.Instance.Data.IsAllPlayerReady();
                if (isAllReady)
                {
                    return;
                }
                if (IsLocalOwner())
                {
                    byte[] ownerReadyArray = TrueSyncInput.GetByteArray(101);
                    foreach (var id in ownerReadyArray)
                    {
                        GameDataHolder.Instance.Data.SetPlayerReady(id);
                    }

                    if (GameDataHolder.Instance.Data.IsAllPlayerReady())
                    {
                        OnGameStart();
                    }
                }
            }
            // if the broadcasted character is dead, start its death countdown
            if (TrueSyncInput.HasByte(102))
            {
                byte ownerDeathId = TrueSyncInput.GetByte(102);
                // Each controller reacts only when the broadcast id matches its own owner.
                if (ownerDeathId == owner.Id)
                {
                    StartDeathCountdown();
                }
            }
            if (TrueSyncInput.HasByte(103))
            {
                byte ownerReviveId = TrueSyncInput.GetByte(103);
                if (ownerReviveId == owner.Id)
                {
                    // The revive position travels beside the id under key 104, so every peer
                    // revives the character at the same spot.
                    TSVector revivePosition = TrueSyncInput.GetTSVector(104);
                    Revive(revivePosition);
                }
            }
        }

        /// <summary>
        /// Loads this owner's static data into the unit, sets up skills and subscribes to cooldown
        /// updates, then links the weapon simulator to the unit. InitAgent reads Unit.RunSpd, and
        /// both start-up paths call this method before it.
        /// </summary>
        private void InitStaticData()
        {
            // retrieves the stored character data
            var staticDataInfo = MatchData.Instance.GetPlayerStaticDataInfo(owner.Id);
            // store the character model and all the associated data for the character (unit).
            Unit.InitStaticData(staticDataInfo);
            // map the skills to the character simulator
            var charSimulator = CharSimulator;
            charSimulator.InitSkill(Unit);
            charSimulator.SkillCDUpdateCallback += OnSkillCDUpdate;

            // getting the weapon controller
            WeaponController = GetComponent<WeaponInputController>();
            // initializes static data to the model
            WeaponController.InitStaticData();
            Unit.SetWeaponSimulator(WeaponController.WeaponSimulator);

            TrueSyncHolder.Instance.AddCharacterAtferInitStaticData(this);
        }

        // assigns a navmesh agent on the character
        private void InitAgent()
        {
            // Sets up a nav agent sized for the character. Acceleration is ten times the run
            // speed, so a run speed of 6 gives 60. Automatic repathing and off-mesh link traversal
            // are off, and the agent is handed to the simulator.
            Agent = gameObject.AddComponent<NavMeshAgent>();
            Agent.height = 8;
            Agent.radius = 2;
            Agent.angularSpeed = 360;
            Agent.acceleration = Unit.RunSpd.AsFloat() * 10;
            Agent.speed = Unit.RunSpd.AsFloat();
            Agent.autoTraverseOffMeshLink = false;
            Agent.autoRepath = false;
            Agent.stoppingDistance = 0.5f;
            Simulator.SetNavMeshAgent(Agent);
        }

        /// <summary>
        /// Pushes the current maximum ammo to whatever UI registered a callback on the weapon
        /// simulator.
        /// </summary>
        public void InitMultiGameData()
        {
            if (WeaponController.WeaponSimulator.UpdateMaxAmmoCallback != null)
            {
                WeaponController.WeaponSimulator.UpdateMaxAmmoCallback(WeaponController.WeaponSimulator.AmmoData.MaxValue);
            }
        }

        private void OnLocalOwnerReady()
        {
            var camFollow = Camera.main.GetComponent<CameraFollower>();
            camFollow.StartFollow(StateController.CameraFollowAnchor, null);
        }

        /// <summary>
        /// Shows the all-ready notice and starts the match clock. King of the hill has no time
        /// limit; other modes count down from the stage time. OnGameStartEvent subscribers are
        /// notified last.
        /// </summary>
        private void OnGameStart()
        {
            Debug.Log("Game Start!");
            GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            gameHUD.ShowAllReady();
            if (MatchData.Instance.GetStageGameMode() == GameMode.KING_OF_THE_HILL)
            {
                gameHUD.SetGameUnlmiitTime();
            }
            else
            {
                gameHUD.SetGameCountdownTime(0, MatchData.Instance.GetStageTime());
            }

            if(null != OnGameStartEvent)
            {
                OnGameStartEvent();
            }
        }

        /// <summary>
        /// Builds visibility tracking, shadow settings, hit-flash colours and the target detector
        /// from the spawned model. Without a SkinnedMeshRenderer it stops early and leaves
        /// PlayerDetector null, so OnDetectorUpdate then does nothing.
        /// </summary>
        private void InitializeDetector()
        {
            SkinnedMeshRenderer modelRenderer = StateController.GetComponentInChildren<SkinnedMeshRenderer>();
            if (modelRenderer == null)
            {
                return;
            }
            ModelDetector = modelRenderer.gameObject.AddComponent<RenderDetector>();
            ModelDetector.SetOwner(this);
            AllRendererArray = GetComponentsInChildren<Renderer>(true);

            // In realtime shadow mode, every child renderer stops casting and receiving shadows.
            if (SettingDataDynamic.Instance.realtimeShadowMode)
            {
                for (int i = 0; i < AllRendererArray.Length; i++)
                {
                    AllRendererArray[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    AllRendererArray[i].receiveShadows = false;
                }
            }

            // originalColorArray gets exactly one entry per renderer, white for non-skinned ones,
            // so its indexes line up with AllRendererArray in PlayHitFlash.
            for (int i = 0; i < AllRendererArray.Length; i++)
            {
                if (!(AllRendererArray[i] is SkinnedMeshRenderer))
                {
                    originalColorArray.Add(Color.white);
                    continue;
                }
                originalColorArray.Add(AllRendererArray[i].material.color);
            }

            // this detects everything
            PlayerDetector = new PlayerObjectDetector(Camp, transform);
            PlayerDetector.DoInitialization(Unit);
            PlayerDetector.FocusEnemyChangedCallback = OnFocusEnemyChanged;
        }

        // spawns the character model
        private void SpawnCharModel(Action DoneCallback)
        {
            // each character has a model name whose prefix before '_' is the name of
            // the folder holding it
            var modelName = Unit.CharData.ModelName;
            // The model folder is the part of the model name before the first underscore: a model
            // named Soldier_01 loads from Prefab/Character/Soldier/Soldier_01.
            var nameArray = modelName.Split('_');
            var modelFolderName = nameArray[0];

            string resPath = string.Format("{0}/{1}/{2}", "Prefab/Character", modelFolderName, modelName);
            // Prefabs are cached by model name. A cached prefab spawns at once; otherwise it is
            // loaded asynchronously.
            if (CharacterCreator.modelCacheDict.ContainsKey(modelName))
            {
                SpawnCharModel(CharacterCreator.modelCacheDict[modelName], DoneCallback);

            }
            else
            {
                ResourceAsyncLoader.Instance.Load(resPath, (prefab) =>
                {
                    // Checked again inside the callback, because another character using the same
                    // model may have cached it while this load was pending.
                    if (!CharacterCreator.modelCacheDict.ContainsKey(modelName))
                    {
                        CharacterCreator.modelCacheDict.Add(modelName, prefab as GameObject);
                    }
                    SpawnCharModel(prefab, DoneCallback);
                });
            }
        }

        /// <summary>
        /// Instantiates the model under this transform and wires the animation, state controller,
        /// death sound and weapon. StateController must be set before SetWeaponToModel and before
        /// DoneCallback, which builds the detector and HUD from it.
        /// </summary>
        private void SpawnCharModel(UnityEngine.Object prefab, Action DoneCallback)
        {
            CharacterModel = CharacterCreator.CreateModel(Unit.CharData.ModelName, prefab);
            CharacterModel.transform.SetParentAndInitialize(transform);
            CharacterModel.GetComponentInChildren<AnimationLoader>().UseIdGetActionTypeToSetCharacterAnimator(owner.Id);
            StateController = CharacterModel.GetComponent<CharacterStateController>();
            AudioController.Instance.PreloadSound(GetDeathSoundName().ToString(), SpeechAudioSource);
            SetWeaponToModel();

            ChestBone = CharService.GetTransform(CharacterModel.transform, "Bip001 Spine1");
            HeadBone = CharService.GetTransform(CharacterModel.transform, "Bip001 HeadNub");

            if (DoneCallback != null)
            {
                DoneCallback();
            }

            if (SpawnModelFinishedCallback != null)
            {
                SpawnModelFinishedCallback();
            }

            // The weapon reference reaches the simulator last, after both callbacks have run.
            CharSimulator.WeaponReference = WeaponController.WeaponReference;
        }

        public void StateControllerLocked(CharacterInputController target)
        {
            if (null == StateController)
            {
                return;
            }
            StateController.Locked(target);
        }

        public void StateControllerUnlocked()
        {
            if (null == StateController)
            {
                return;
            }
            StateController.Unlocked();
        }

        /// <summary>
        /// Applies only to player-controlled characters outside vehicles. The state controller
        /// unlocks from the old focus enemy and locks onto the new one.
        /// </summary>
        private void OnFocusEnemyChanged(CharacterInputController pOldTarget, CharacterInputController pNewTarget)
        {
            if (IsAIController)
            {
                return;
            }

            if (CurVehicle != null)
            {
                return;
            }

            if (pOldTarget != null)
            {
                StateControllerUnlocked();
            }

            if (pNewTarget != null)
            {
                StateControllerLocked(pNewTarget);
            }
        }

        //update movement input
        private void OnSimulatorSyncedMovementInput()
        {
            // Slots 0 and 1 hold the X and Z values written in OnSimulatorGetInput.
            FP horizontalVelocity = InputDataAdapter.GetFixedPoint(0);
            FP verticalVelocity = InputDataAdapter.GetFixedPoint(1);

            MovementInput = MovementInput.Update(horizontalVelocity, verticalVelocity);
            
            // On foot, the input goes to the character simulator; inside a vehicle, the same X and
            // Z drive the vehicle.
            if (CurVehicle == null)
            {
                // update movement input (into player simulator)
                UpdateCharacterPosition();
            }
            else
            {
                // if player is in a vehicle, move the vehicle
                CurVehicle.UpdateMovement(new Vector3(horizontalVelocity.AsFloat(), 0, verticalVelocity.AsFloat()));
            }
        }

        /// <summary>
        /// Steers an AI character through its nav agent. Nothing happens without an enabled agent
        /// or while in a vehicle. An uncontrollable character stops and has its agent velocity
        /// zeroed. Otherwise a running AI moves toward its next position and an idle one is held
        /// still.
        /// </summary>
        private void OnAIMovementInput()
        {
            if (Agent == null)
            {
                return;
            }
            if (!Agent.enabled)
            {
                return;
            }
            if(CurVehicle != null)
            {
                return;
            }
            if (Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                OnStopMovement();
                Agent.velocity = Vector3.zero;
                return;
            }

            if (AI.IsRun)
            {
                MoveTo(AI.GetNextPosition());
            }
            else
            {
                Agent.velocity = Vector3.zero;
            }

            UpdateCharacterPosition();
        }

        /// <summary>
        /// Applies MovementInput to the simulator. While the agent is moving, stick input or local
        /// ownership zeroes the agent velocity, so stick input wins over pathing. Rotation is
        /// skipped during a forced watch, and movement events are checked last.
        /// </summary>
        private void UpdateCharacterPosition()
        {
            if (!MoveType)
            {
                return;
            }

            if (Agent != null)
            {
                if (Agent.IsMoving())
                {
                    if (MovementInput != CharacterMovementInput.Zero || IsLocalOwner())
                    {
                        Agent.velocity = Vector3.zero;
                    }
                }
            }

            if (!HasWatchingPosition())
            {
                UpdateCharacterRotation(MovementInput);
            }

            if (IsAIController)
            {
                MovementInput.Update(0, 0);
            }

            Simulator.SyncInput(MovementInput);

            CheckMovementEvent();
        }

        /// <summary>
        /// Turns toward the focus enemy when there is one and the character is alive. Otherwise it
        /// faces along the last non-zero stick direction: at (5,0,5) with last input (1,0), the
        /// look point is (6,0,5). While the agent is moving, the remembered direction is cleared
        /// and rotation is left to the agent.
        /// </summary>
        private void UpdateCharacterRotation(CharacterMovementInput pMovementInput)
        {
            if (Agent != null)
            {
                if (Agent.IsMoving())
                {
                    _lastMovementInput = CharacterMovementInput.Zero;
                    return;
                }
            }

            if (pMovementInput != CharacterMovementInput.Zero)
            {
                _lastMovementInput = pMovementInput;
            }
            
                TSVector lookAtPosition = tsTransform.position;

            if (FocusEnemy == null)
            {
                // if there's nothing being targeted, face the direction
                // of the movement input (x,z)
                lookAtPosition.x += _lastMovementInput.X;
                lookAtPosition.z += _lastMovementInput.Z;
            }
            else if (!IsDead)
            {
                lookAtPosition = GetEnemyPosition();
            }

            tsTransform.LookAt(lookAtPosition);
        }

        /// <summary>
        /// The character counts as moving when stick input is non-zero or the agent speed is above
        /// the threshold. Any movement also releases a held banner.
        /// </summary>
        private void CheckMovementEvent()
        {
            float velocity = Agent == null ? 0 : Agent.velocity.magnitude;
            if (MovementInput != CharacterMovementInput.Zero || !IsVelocityApproximatelyZero(velocity))
            {
                OnStartMovement();
                HoldOffBanner();
            }
            else
            {
                OnStopMovement();
            }
        }

        /// <summary>
        /// Agent speeds at or below this count as stopped: 0.0005 counts as zero, 0.002 does not.
        /// </summary>
        private const float VELOCITY_ZERO = 0.001f;

        private bool IsVelocityApproximatelyZero(float pVelocity)
        {
            if (Mathf.Abs(pVelocity) <= VELOCITY_ZERO)
            {
                return true;
            }

            return false;
        }

        // handles the synced staking input for hostages
        private void OnSimulatorSyncedStakingInput()
        {
            // Acts only when this owner claimed the current target this tick. A LeaderController
            // not yet taken is picked up and carried. A GuiseLeaderController is marked as taken
            // without the carrying steps.
            if (IsPlayerOwnerStaking())
            {
                int id = GetStakingID();
                if (id == STAKING_NONE_INDEX)
                {
                    return;
                }
                BasedController basedController = GetInteractiveObject();
                // if the character will kidnap a hostage
                if (typeof(LeaderController) == basedController.GetType())
                {
                    var leaderController = basedController as LeaderController;
                    if (!leaderController.HasKidnapped())
                    {
                        OnStakingHostage(leaderController);
                    }
                    
                }
                else if (typeof(GuiseLeaderController) == basedController.GetType())
                {
                    var leaderController = basedController as GuiseLeaderController;
                    if (!leaderController.HasKidnapped())
                    {
                        leaderController.WasKidnapped(this);
                    }

                }
            }
        }

        // uses skills
        private void OnSimulatorSyncedUseSkillInput()
        {
            // Keys 6, 7 and 8 carry skill slots 0, 1 and 2. NeedReSearchAlly is re-armed after the
            // pass, so the next pass that finds input searches again.
            CheckAndSyncUseSkill(6, 0, Unit.ActiveSkill1);
            CheckAndSyncUseSkill(7, 1, Unit.ActiveSkill2);
            CheckAndSyncUseSkill(8, 2, Unit.ActiveSkill3);

            NeedReSearchAlly = true;
        }

        // gets the details of the skill
        private void CheckAndSyncUseSkill(byte pSyncedInputKeyByte, int pSkillIndex, SkillData pSkillData)
        {
            // Slots without input are skipped. The first slot with input refreshes the ally search
            // before any skill is applied.
            if (!InputDataAdapter.HasByte(pSyncedInputKeyByte))
            {
                return;
            }

            if (NeedReSearchAlly)
            {
                PlayerDetector.ReSearchAlly();
                NeedReSearchAlly = false;
            }

            // The slot holds the id of the owner that cast. Only a matching owner casts, through
            // the vehicle if it is in one, and casting puts down any carried hostage.
            byte inputOwnerId = InputDataAdapter.GetByte(pSyncedInputKeyByte);
            var isOwnerId = IsOwnerId(inputOwnerId);
            if (isOwnerId)
            {
                // if the character isn't in a vehicle, sync the use of the skill into the
                // physical simulator of the character
                if (CurVehicle == null)
                {
                    CharSimulator.SyncUseSkill(pSkillIndex, pSkillData);
                }
                else
                {
                    CurVehicle.SyncUseSkill();
                }
            }
            // using a skill drops the carried hostage
            if (IsOwnerId(inputOwnerId))
            {
                ReleaseOriginalHostageIfNeeded();
            }
        }

        /// <summary>
        /// Detection runs only after all resources are loaded and while not in a vehicle. A
        /// character with the Detection status reveals nearby invisible enemies. Only
        /// player-controlled characters refresh the focus enemy and nearby ally.
        /// </summary>
        private void OnDetectorUpdate()
        {
            if (PlayerDetector == null)
            {
                return;
            }
            if (!areAllResourcesLoaded)
            {
                return;
            }

            if (CurVehicle != null)
            {
                return;
            }

            if (Unit.HasEffectStatus(EffectStatus.Detection))
            {
                DetectInvisibleEnemies();
            }

            if (!IsAIController)
            {
                // updates the targets of the player detector
                PlayerDetector.Update();
            }
        }

        private bool HasPlayerStaking()
        {
            return InputDataAdapter.HasByte((byte)(11 + GetStakingTargetIndex()));
        }

        /// <summary>
        /// True when the current target's slot holds a real owner id this tick.
        /// </summary>
        private bool IsPlayerOwnerStaking()
        {
            return STAKING_NONE_INDEX != GetStakingID();
        }

        /// <summary>
        /// Firing a weapon, like casting a skill, makes the shooter put down a carried hostage.
        /// </summary>
        private void OnPlayerFired(EventData pData)
        {
            PlayerFiredEventData data = pData as PlayerFiredEventData;
            byte firedOwnerId = data.ControllerId;
            if (IsOwnerId(firedOwnerId))
            {
                ReleaseOriginalHostageIfNeeded();
            }
        }

        private void OnAllResourcesLoaded(EventData pData)
        {
            areAllResourcesLoaded = true;
        }

        /// <summary>
        /// Announces the pickup only for a hostage from another camp. It puts down any hostage
        /// already carried, then carries the new one: carry animation, staking state, speed
        /// refreshed from RunSpd on both simulator and agent, and the attack range ring hidden.
        /// </summary>
        private void OnStakingHostage(LeaderController pStakingTarget)
        {
            if (null != OnStakingHostageEvent)
            {
                if (pStakingTarget.Camp != this.camp)
                {
                    OnStakingHostageEvent();

                }
            }

            ReleaseOriginalHostageIfNeeded();
            Hostage = pStakingTarget;
            pStakingTarget.WasKidnapped(this);
            StateController.PlayCarry();
            Unit.SetStakingState(true);
            Simulator.SetSpeed(Unit.RunSpd);
            if (Agent != null)
            {
                Agent.speed = Unit.RunSpd.AsFloat();
            }
            StateController.HidePlayerAtkRange();
        }

        private void ReleaseOriginalHostageIfNeeded()
        {
            if (Hostage != null)
            {
                PutDownHostage(tsTransform.position);
            }
        }

        /// <summary>
        /// Places the hostage at the given position. In multiplayer the attack range comes back for
        /// every player-controlled character; otherwise only for the local owner. A
        /// PUT_DOWN_HOSTAGE event carries the position and camp, and speed is refreshed after the
        /// staking state clears.
        /// </summary>
        private void PutDownHostage(TSVector pPutDownPos)
        {
            // in multiplayer every human controlled character shows its attack range,
            // otherwise only the local owner
            if (MatchData.Instance.AreMultiPlayer)
            {
                if(!IsAIController)
                {
                    StateController.ShowPlayerAtkRange(Unit.AtkRange);
                }
            }
            else
            {
                if (IsLocalOwner())
                {
                    StateController.ShowPlayerAtkRange(Unit.AtkRange);
                }
            }
            StateController.StopCarry();
            Hostage.WasPutDown();
            var pos = pPutDownPos;
            // The camp is read before Hostage is cleared further down.
            byte hostageCamp = Hostage.Camp;
            Hostage.transform.position = pPutDownPos.ToVector();
            EventCenter.Notify(GameEvent.PUT_DOWN_HOSTAGE, new PutDownHostageEventData(pos, hostageCamp, Hostage));
            Hostage = null;
            Unit.SetStakingState(false);
            Simulator.SetSpeed(Unit.RunSpd);
            if (Agent != null)
            {
                Agent.speed = Unit.RunSpd.AsFloat();
            }
        }

        // starts holding on the banner the character is staking
        private void OnSimulatorSyncedHoldOnBannerInput()
        {
            // if you're not occupying a banner return
            if (!IsPlayerOwnerStaking())
            {
                // Starts holding a banner only when all of these hold: this owner claimed it this
                // tick, no banner is already held, the target is a banner this character is not
                // already holding, the banner accepts this camp, and the character stands within
                // its trigger range.
                return;
            }
            if (HoldOnBannerIndex != STAKING_NONE_INDEX)
            {
                return;
            }

            BasedController basedController = GetInteractiveObject();
            if (null == basedController)
            {
                return;
            }
            if (basedController.Index == STAKING_NONE_INDEX)
            {
                return;
            }
            if (typeof(BannerController) != basedController.GetType())
            {
                return;
            }
            BannerController bannerController = basedController as BannerController;
            if (bannerController.HasHoldOnBanner(this))
            {
                return;
            }
            if (!bannerController.IsCanInteractive(camp, true))
            {
                return;
            }
            if (!transform.position.IsClosest(bannerController.transform.position, bannerController.TriggerRange))
            {
                return;
            }

            bannerController.HoldOnBanner(this);

            // An AI holding a banner gets avoidance priority 10 and stops; ResetAvoidancePriority
            // later restores 50 and resumes. In Unity's agent avoidance, a lower number means
            // higher importance.
            if (IsAIController && Agent != null)
            {
                if(Agent.enabled)
                {
                       Agent.avoidancePriority = 10;
                       Agent.Stop();
                }
            }
            HoldOnBannerIndex = basedController.Index;
        }

        public void ResetHoldOnBannerIndex()
        {
             HoldOnBannerIndex = STAKING_NONE_INDEX;
        }

         private ReloadUI HoldReloadUI;

        /// <summary>
        /// In multiplayer, MultiplayGame handles every call. In single player the HUD element is
        /// created once and reused until DestroyHoldReloadUI returns it to the pool.
        /// </summary>
        private void CreateHoldReloadUI()
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                MultiplayGame.Instance.CreateHoldReloadUI(this, "HoldBanner");
            }
            else
            {
                if (null != HoldReloadUI)
                {
                    return;
                }
                GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                GameObject reloadTextUIForOccupyObj = gameHUD.AddReloadTextUIForOccupy("HoldBanner");
                HoldReloadUI = reloadTextUIForOccupyObj.GetComponent<ReloadUI>();
                HoldReloadUI.Initialized(StateController.HeadAnchor);
            }
        }

        public void DestroyHoldReloadUI()
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                MultiplayGame.Instance.DestroyHoldReloadUI(this);
            }
            else
            {
                if (null == HoldReloadUI)
                {
                    return;
                }
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(HoldReloadUI.gameObject);
                HoldReloadUI = null;
            }
        }

        /// <summary>
        /// Shows progress as time over totalTime, with a whole-second label that rounds up: time
        /// 2.4 of 5 gives a fill of 0.48 and the label 3.
        /// </summary>
        public void UpdateHoldReloadUI(float time, float totalTime)
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                CreateHoldReloadUI();
                MultiplayGame.Instance.UpdateHoldReloadUI(this, time, totalTime);
            }
            else
            {
                CreateHoldReloadUI();
                float curValue = time / totalTime;
                int curTime = (int)time + 1;
                HoldReloadUI.SetCD(curValue, curTime.ToString(), false);
            }
        }

        /// <summary>
        /// Runs whenever the character moves or dies. It finds the held banner by the stored index,
        /// removes the hold UI, lets the banner drop this holder and clears the index.
        /// </summary>
        private void HoldOffBanner()
        {
            if (HoldOnBannerIndex == STAKING_NONE_INDEX)
            {
                return;
            }

            BasedController basedController = GameObjectHolder.Instance.BasedControllerManager.Controllers[HoldOnBannerIndex];
            if (null == basedController)
            {
                return;
            }
            if (typeof(BannerController) != basedController.GetType())
            {
                return;
            }

            BannerController bannerController = basedController as BannerController;

            DestroyHoldReloadUI();
            bannerController.HoldOffBanner(this);
            HoldOnBannerIndex = STAKING_NONE_INDEX;
        }

        public void ResetAvoidancePriority()
        {
             if (IsAIController && Agent != null)
            {
                if(Agent.enabled)
                {
                       Agent.avoidancePriority = 50;
                       Agent.Resume();
                }
            }
        }

        /// <summary>
        /// Puts the carried hostage down at a room position; Hostage must be set.
        /// </summary>
        public void PutDownHostageToLeaderRoom(Vector3 pLeaderRoomPos)
        {
            PutDownHostage(pLeaderRoomPos.ToTSVector());
        }

        private void OnStartMovement()
        {
            if (StateController != null)
            {
                StateController.PlayRun();
            }
        }

        /// <summary>
        /// Clearing the remembered goal lets MoveTo issue the same destination again after a stop.
        /// </summary>
        private void OnStopMovement()
        {
            nowTargetPosition = Vector3.zero;
            if (StateController != null)
            {
                StateController.StopRun();
            }
        }

        /// <summary>
        /// Ignored while in a vehicle. Plays a pooled hit effect, a different one while
        /// CurElectrTower is set, and passes the damage to the unit. On death it puts down any
        /// hostage before Dead runs.
        /// </summary>
        public void WasWounded(TSVector pWasHitPosition, int pOriginalDamage, CharacterUnit pAttackerUnit)
        {
            // if the character is in a vehicle the attack doesn't matter
            if (null != CurVehicle)
            {
                return;
            }

            // if the character is standing in an electric field play that effect instead
            ParticleSystemExtension wasHitParticle;
            if (null != CurElectrTower)
            {
                wasHitParticle = GameObjectHolder.Instance.GetNextBulletHitCacheObject("hit03");
            }
            else
            {
                wasHitParticle = GameObjectHolder.Instance.GetNextBulletHitCacheObject("hit01");
            }
            wasHitParticle.Play(pWasHitPosition.ToVector());

            Unit.WasHit(pOriginalDamage, pAttackerUnit);
            if (Unit.IsDead())
            {
                ReleaseOriginalHostageIfNeeded();
                Dead();
            }
        }

        /// <summary>
        /// Forces death by subtracting 99999 HP, then runs the same death steps as WasWounded.
        /// </summary>
        public void Die()
        {
            Unit.HPData.ChangeValue(-99999);
            if (Unit.IsDead())
            {
                ReleaseOriginalHostageIfNeeded();
                Dead();
            }
        }
        #region dead
        /// <summary>
        /// Disables collision, input and the agent, clears buffs, queues the owner id for the death
        /// broadcast and plays the gender's death sound. One follow-up is then chosen. Group
        /// characters are deactivated after 3 seconds, drop a random buff and raise the enemy-dead
        /// event. Revivable stages schedule OnRevive after DEATH_TIME. Limited-time matches show a
        /// partner-dead message once for remote characters.
        /// </summary>
        private void Dead()
        {
            StateController.HidePlayerAtkRange();
            StopForceWatchingTimer();
            StateController.Dead();
            SchedulerService.DisableCollision(Simulator);
            SetInputControllersActive(false);
            GameDataHolder.Instance.Data.OwnerDeadQueue.Enqueue(owner.Id);
            AudioController.Instance.Play3DSound(SpeechAudioSource, GetDeathSoundName().ToString());
            if (Agent != null)
            {
                Agent.enabled = false;
            }
            Unit.ClearAllBuffAndStatus();

            // With revival off and every camp 0 character dead, Unity's time scale drops to a
            // tenth and the result screen is shown after a delay.
            if (!MatchData.Instance.ReviveType && TrueSyncHolder.Instance.GetAllDeadCampNumber(0) == TrueSyncHolder.Instance.GetAllCampNumber(0))
            {
                Time.timeScale = 0.1f;
                GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                gameHUD.DelayShowResult();
            }

            if (DeadCallback != null)
            {
                DeadCallback();
            }

            // a character of an enemy group is removed after a delay
            if (MatchData.Instance.GetPlayerStaticDataInfo(owner.Id).Group)
            {
                // Invoke calls the method by name, so renaming OnDeath or OnRevive silently stops
                // these calls.
                Invoke("OnDeath", 3);

                EventCenter.Notify(GameEvent.GAME_PLAY_ENEMY_DEAD, new EnemyEventData(this));
                if(null == CurElectrTower && !StageService.IsLocalPlayerOnVehicle())
                {
                    GameObjectHolder.Instance.RandomBuff(StateController.WaistAnchor, this);
                }
            }
            // revives the character later when the stage allows it
            else if (MatchData.Instance.ReviveType)
            {
                Invoke("OnRevive", DEATH_TIME.AsFloat());
            }
            else if(MatchData.Instance.GetStageGameMode() == GameMode.LIMITED_TIME && !IsLocalOwner() && !SystemMessage.SystemManger.ContainsKey(VIM_KEY.PARTNER_DEAD))
            {
                UIManager.SystemLogUI(91156, VIM_KEY.PARTNER_DEAD, 1f);
            }

            if (IsLocalOwner())
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, new EventData());
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, new EventData());
            }

            HoldOffBanner();
        }

        private SoundType GetDeathSoundName()
        {
            CharacterGender gender = GetCharacterGender();
            if (gender == CharacterGender.FEMALE)
            {
                return SoundType.death_02;
            }

            return SoundType.death_01;
        }

        private void SetInputControllersActive(bool pValue)
        {
            SetInputActive(pValue);
            GetComponent<WeaponInputController>().SetInputActive(pValue);
        }

        /// <summary>
        /// Starts on every peer when the death broadcast arrives; the local owner's HUD shows the
        /// countdown from DEATH_TIME.
        /// </summary>
        private void StartDeathCountdown()
        {
            Debug.LogWarning("StartDeathCountdown on frame: " + TrueSyncHolder.Instance.Ticks);
            StartDeadTimer();
            UpdateRevivalCountdownTime(DEATH_TIME);
        }

        private CountdownUpdater DeadTimer;
        /// <summary>
        /// DEATH_TIME is the revive wait in seconds, and the dead timer ticks once per ONE_SECOND.
        /// </summary>
        private readonly FP DEATH_TIME = 10;
        private readonly FP ONE_SECOND = 1;

        private void StartDeadTimer()
        {
            if (DeadTimer == null)
            {
                SpawnDeadTimer();
            }
            else
            {
                DeadTimer.Reset();
            }
            SchedulerService.EnableUpdate(DeadTimer);
        }

        private void SpawnDeadTimer()
        {
            DeadTimer = new CountdownUpdater(DEATH_TIME, ONE_SECOND);
            DeadTimer.RepeatCallback = OnDeathCountdownPerSecond;
            DeadTimer.TimeUpCallback = OnDeathCountdownTimeUp;
        }

        private void StopDeadTimer()
        {
            if (DeadTimer != null)
            {
                SchedulerService.DisableUpdate(DeadTimer);
            }
        }

        private void OnDeathCountdownPerSecond(FP pTime)
        {
            UpdateRevivalCountdownTime(pTime);
        }

        private void OnDeathCountdownTimeUp()
        {
            StopDeadTimer();
        }

        /// <summary>
        /// Only the local owner in a revivable stage shows the countdown, rounded to whole seconds:
        /// 9.6 shows as 10.
        /// </summary>
        private void UpdateRevivalCountdownTime(FP pTime)
        {
            if (IsLocalOwner())
            {
                if (MatchData.Instance.ReviveType)
                {
                    GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                    pTime = FP.Round(pTime);
                    gameHUD.SetRevivalCountdownTime(pTime.AsInt());
                }
            }
        }

        /// <summary>
        /// Tick numbers of the current and previous OnRevive call, used to spot two revives on the
        /// same tick.
        /// </summary>
        private int currentReviveFrame;
        private int lastReviveFrame;

        /// <summary>
        /// Removes this id from the shared dead list, then takes the next cached spawn point. If a
        /// revive already ran on this tick, the index steps back first, so this call gets the same
        /// position as that one and does not use up another.
        /// </summary>
        private void OnRevive()
        {
            if (EnemyGroupObject.AllDeadEnemyID.Contains((int)ID))
                EnemyGroupObject.AllDeadEnemyID.Remove((int)ID);

            currentReviveFrame = TrueSyncHolder.Instance.Ticks;
            Debug.LogWarning("Revive frame: " + currentReviveFrame);
            if (currentReviveFrame == lastReviveFrame)
            {
                BackToPreviousRandomPositionIndex();
                Debug.LogWarning("Simulate same frame, back to previous position index");
            }
            lastReviveFrame = currentReviveFrame;

            TSVector revivePosition;
            if (IsLocalOwner())
            {
                revivePosition = GetNextRandomPosition();
                Revive(revivePosition);
            }
            else
            {
                revivePosition = GetNextRandomPosition();
                Revive(revivePosition);
            }
        }

        /// <summary>
        /// Returns early when revival is off for camp 0. Otherwise camp 0 shows a pooled revive
        /// effect for three seconds. The character is then moved, re-animated and given back
        /// collision, HP, input, full ammo and its HP bar, and is marked alive with its agent on
        /// again.
        /// </summary>
        private void Revive(TSVector pPosition)
        {
            if (!MatchData.Instance.ReviveType && Camp == 0)
            {
                return;
            }

            GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
            gameHUD.DisableRevivalCountdownTime();
            // show the revive effect
            if (camp == 0)
            {
                if (reviveEffect == null)
                {
                    reviveEffect = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
                }
                reviveEffect.transform.position = pPosition.ToVector();
                reviveEffect.SetActive(true);
                Invoke("ReturnObjectToPool", 3);
            }
            tsTransform.position = pPosition;
            StateController.Revive();
            SchedulerService.EnableCollision(Simulator);
            Unit.Revive();
            SetInputControllersActive(true);
            Unit.WeaponSimulator.AmmoData.Refill();
            SetHPBar(Unit, true);
            IsDead = false;
            ResetWatchingPosition();
            if (Agent != null)
            {
                Agent.enabled = true;
            }

            // ModelDetector is set only when InitializeDetector found a skinned renderer.
            if (ModelDetector.IsVisible)
            {
                EventCenter.Notify(GameEvent.PLAYER_REVIVE_IN_VIEW);
            }

            if (ReviveCallback != null)
            {
                ReviveCallback();
            }
        }

        /// <summary>
        /// Shows or hides this unit's HP bar in whichever HUD the player count selects.
        /// </summary>
        private void SetHPBar(CharacterUnit pUnit, bool pEnable)
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                MultiplayGame.Instance.EnableHPBar(pUnit.HPData, pEnable);
            }
            else
            {
                GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                GameObject hpBarGObj = gameHUD.GetHPBarGobj(pUnit.HPData);
                if (null != hpBarGObj)
                {
                    hpBarGObj.SetActive(pEnable);
                }
            }
        }

        //player transfer animation
        public void PlayTransfer(Action Callback)
        {
            // Flips GameEndInvincible and plays the revive effect parented to the character. After
            // 0.8 seconds the callback stops movement, hides the model, removes the character from
            // its camp's alive list, disables the weapon controller and hides the HP bar before
            // calling Callback. The effect returns to the pool after three seconds.
            this.GameEndInvincible = GameEndInvincible ^ true;
            var obj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(GameObjectHolder.ReviveName);
            reviveEffect = obj;
            obj.transform.position = gameObject.transform.position;
            obj.transform.SetParent(gameObject.transform);
            ParticleSystemAnimation pos = reviveEffect.GetComponent<ParticleSystemAnimation>();
            if (pos == null)
                pos = reviveEffect.AddComponent<ParticleSystemAnimation>();
            obj.layer = LayerMask.NameToLayer("PROJECTILE_1");
            pos.time = 0.8f;
            ParticleSystem ps = obj.GetComponentInChildren<ParticleSystem>();
            pos.TimeOutCallback = delegate
            {
                MoveType = false;
                CharacterModel.SetActive(false);
                if (camp == 0)
                {
                    playerCount++;
                    TrueSyncHolder.Instance.RemoveAliveControllers(this);
                }
                else if (camp == 1)
                {
                    enemyCount++;
                    TrueSyncHolder.Instance.RemoveAliveNoneControllers(this);
                }
                WeaponController.enabled = false;
                SetHPBar(Unit, false);

                if (Callback != null)
                {
                    Callback();
                }
            };
            ps.Play();
            Invoke("ReturnObjectToPool", 3);
        }

        private static int playerCount = 0;
        private static int enemyCount = 0;
        public bool GameEndInvincible;
        /// <summary>
        /// Cancels any other pending call to itself, so the current effect is returned once and the
        /// field is cleared.
        /// </summary>
        private void ReturnObjectToPool()
        {
            CancelInvoke("ReturnObjectToPool");
            if (reviveEffect != null)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(reviveEffect);
            }
            reviveEffect = null;
        }

        /// <summary>
        /// Moves both the simulator and the transform, so they agree on the new position.
        /// </summary>
        private void SetRandomPosition()
        {
            TSVector randomPosition = GetNextRandomPosition();
            CharSimulator.SetNewPosition(randomPosition);
            transform.position = randomPosition.ToVector();
        }

        private const int RANDOM_POSITION_CACHE_SIZE = 10;
        private TSVector[] RandomPositionCache;
        private int RandomPositionIndex = 0;

        /// <summary>
        /// Pre-rolls ten spawn points, either from this player's respawn range or from the camp's
        /// respawn points. Spawning and revives then step through them in order.
        /// </summary>
        private void CreateRandomPositionCache()
        {
            RandomPositionCache = new TSVector[RANDOM_POSITION_CACHE_SIZE];
            for (int i = 0; i < RandomPositionCache.Length; i++)
            {
                TSVector pos;
                if (MatchData.Instance.GetPlayerStaticDataInfo(owner.Id).RespawnRange)
                {
                    pos = GameObjectHolder.Instance.CampConfiguration.GetRandomPosition(MatchData.Instance.GetPlayerStaticDataInfo(owner.Id).RespawnRange);
                }
                else
                {
                    pos = GameObjectHolder.Instance.CampConfiguration.GetRandomCharacterRespawnPoint(Camp);
                }
                RandomPositionCache[i] = pos;
            }
        }

        /// <summary>
        /// Returns the current entry and advances, wrapping after the last: index 9 returns entry
        /// 9, and the next call returns entry 0.
        /// </summary>
        private TSVector GetNextRandomPosition()
        {
            TSVector nextPosition = RandomPositionCache[RandomPositionIndex];
            RandomPositionIndex++;
            if (RandomPositionIndex >= RandomPositionCache.Length)
            {
                RandomPositionIndex = 0;
            }
            return nextPosition;
        }

        /// <summary>
        /// Undoes one advance, wrapping from 0 back to 9.
        /// </summary>
        private void BackToPreviousRandomPositionIndex()
        {
            RandomPositionIndex--;
            if (RandomPositionIndex < 0)
            {
                int capacity = RandomPositionCache.Length;
                RandomPositionIndex = capacity - 1;
            }
        }
        #endregion

        /// <summary>
        /// Issues a new destination only when the goal changes and the agent is enabled. The goal
        /// is remembered even while the agent is off.
        /// </summary>
        private void MoveTo(Vector3 goal)
        {
            // skip when the goal has not changed
            if (nowTargetPosition == goal)
            {
                return;
            }

            nowTargetPosition = goal;
            // only a enabled agent can run its path finding
            if (Agent.enabled)
            {
                Agent.SetDestination(goal);
            }
        }

        /// <summary>
        /// Key shortcuts: G and H send the character to two fixed points.
        /// </summary>
        private void DebugInput()
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                MoveTo(new Vector3(-88, 0, 19));
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                MoveTo(new Vector3(88, 0, -19));
            }
        }

        /// <summary>
        /// Each old weapon is detached before Destroy, because Unity destroys objects only at the
        /// end of the frame. Without detaching, childCount would never drop and the loop would not
        /// end. The new weapon's prefab path uses the weapon model name as both folder and file
        /// name.
        /// </summary>
        private void SetWeaponToModel()
        {
            // destroy the current weapon (if any)
            while (StateController.RightWeaponAnchor.childCount != 0)
            {
                Transform oldWeapon = StateController.RightWeaponAnchor.GetChild(0);
                oldWeapon.SetParent(null);
                Destroy(oldWeapon.gameObject);
            }

            // find the path to where the current weapon is
            var obj = Instantiate(Resources.Load(string.Format("Prefab/Weapon/{0}/{1}", Unit.WeaponData.ModelName, Unit.WeaponData.ModelName))) as GameObject;
            // reset the rotation of the weapon
            obj.transform.rotation = new Quaternion();
            // set the weapon as a child of the right weapon anchor (hand)
            obj.transform.SetParent(StateController.RightWeaponAnchor, false);
        }

        private void OnDeath()
        {
            SetCharActive(false);
        }

        /// <summary>
        /// Public entry for an immediate revive at the next cached spawn point.
        /// </summary>
        public void Revive()
        {
            OnRevive();
        }

        //AI
        public void UpdateEnemyPreviousPosition()
        {
            // Records the target position that GetExpectedMuzzleFacing uses for leading, choosing
            // the target in the same order as that method.
            if (IsAIController && AI.GetAttackTarget() != null)
            {
                EnemyPreviousPosition = AI.GetAttackTarget().transform.position;
            }
            else if (!IsAIController && HasWatchingEnemy())
            {
                EnemyPreviousPosition = GetEnemyPosition().ToVector();
            }
            // implement onAttackEscort
            else if (IsAIController && AI.GetAttackEscortTarget() != null)
            {
                EnemyPreviousPosition = AI.GetAttackEscortTarget().transform.position;
            }
        }

        public List<bool> IsUsingSkillList
        {
            get;
            private set;
        }

        //UseSkill
        private void OnUseSkill(int pSkillIndex, SkillData pSkillData)
        {
            // Spawn type 2 drops a bombing at a random point: a point inside a radius-7 circle,
            // pushed outward by 0, 1 or 2 units, because the integer Random.Range excludes its
            // upper bound. A sample of (3,4), length 5, pushed by 2 becomes (4.2,5.6).
            if (pSkillData.SpawnType == 2)
            {
                Vector2 randomRange = UnityEngine.Random.insideUnitCircle * 7;

                randomRange += randomRange.normalized * UnityEngine.Random.Range(0, 3);

                TSVector fightSpirits = GetCurrentPosition() + new TSVector(
                    (FP)randomRange.x,
                    (FP)0,
                    (FP)randomRange.y
                );

                SkillService.Bombing(pSkillData.ID, fightSpirits);
                return;
            }

            // With a cast effect configured, the projectile spawns when that effect's callback
            // fires; otherwise it spawns at once.
            if (!string.IsNullOrEmpty(pSkillData.CastEffectSpawner))
            {
                SkillService.PerformCastEffects(this, pSkillData.CastEffectSpawner, () =>
                {
                    SpawnSkillProjectile(pSkillData);
                });
            }
            else
            {
                SpawnSkillProjectile(pSkillData);
            }
        }

        /// <summary>
        /// Fires a skill from the weapon reference toward the expected muzzle direction. For spawn
        /// type 0, the skill target picks the path. Targets 2 and 3 launch a projectile, and 2 also
        /// turns toward the focus enemy. Target 1 applies effects to the nearby ally if the camps
        /// allow it. Target 0 applies them to this character. Spawn type 1 places the projectile on
        /// the ground at the character's feet.
        /// </summary>
        private void SpawnSkillProjectile(SkillData pSkillData)
        {
            var isTargetWatchingEnemy = pSkillData.SkillTarget == 2;

            if (HasWatchingEnemy() && isTargetWatchingEnemy)
            {
                LookAtEnemyDirectly();
            }

            TSVector startPosition = WeaponController.WeaponReference.transform.position.ToTSVector();
            TSVector startVelocity = GetExpectedMuzzleFacing();

            SkillProjectileController projectile = null;

            if (pSkillData.SpawnType == 0)
            {
                if (pSkillData.SkillTarget == 2 || pSkillData.SkillTarget == 3)
                {
                    if (pSkillData.SkillTarget == 2 && HasWatchingEnemy())
                    {
                        CreateForceWatchingTimer(GetFocusEnemyId());
                    }

                    projectile = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(pSkillData);

                    // apply the attributes to the bullet
                    projectile.InitAttributes(startPosition, this, pSkillData);

                    AlwaysFacingCamera[] alwaysFacingCameras = projectile.GetComponentsInChildren<AlwaysFacingCamera>(true);
                    for (int i = 0; i < alwaysFacingCameras.Length; i++)
                    {
                        alwaysFacingCameras[i].SetOwner(transform);
                    }

                    if (pSkillData.FlyTrajectory == 0)
                    {
                        projectile.StartFlight(startPosition, startVelocity);
                    }
                    else if (pSkillData.FlyTrajectory == 1)
                    {
                        // A thrown projectile aims at the focus enemy, or at the origin when there
                        // is none.
                        TSVector targetPosition = TSVector.zero;
                        if (HasWatchingEnemy())
                        {
                            targetPosition = GetEnemyPosition();
                        }
                        projectile.StartThrow(startPosition, startVelocity, targetPosition, transform.position.ToTSVector().y);
                    }
                }
                else if (pSkillData.SkillTarget == 1)
                {
                    if (HasNearbyAlly())
                    {
                        CreateForceWatchingTimer(GetNearbyAllyID());

                        List<DynamicEffectData> effectDataList = SkillService.GetDynamicEffectDataList(pSkillData, Unit, owner.Id);

                        // check if the effect should take place
                        // i.e. you can't heal your enemy
                        if (SkillService.CheckIfTargetValid(Camp, NearbyAlly.Camp, pSkillData.SkillTarget))
                        {
                            if (!string.IsNullOrEmpty(pSkillData.HitEffectSpawner))
                            {
                                SkillService.PerformHitEffects(owner.Id, NearbyAlly, transform.position, pSkillData);
                            }
                            SkillService.CheckAndApplyEffects(owner.Id, Camp, NearbyAlly, NearbyAlly.transform.position, pSkillData, effectDataList);
                        }
                    }
                }
                else if (pSkillData.SkillTarget == 0)
                {
                    List<DynamicEffectData> effectDataList = SkillService.GetDynamicEffectDataList(pSkillData, Unit, owner.Id);

                    if (!string.IsNullOrEmpty(pSkillData.HitEffectSpawner))
                    {
                        SkillService.PerformHitEffects(owner.Id, this, transform.position, pSkillData);
                    }
                    SkillService.CheckAndApplyEffects(owner.Id, Camp, this, transform.position, pSkillData, effectDataList);
                }
                // The attack animation plays only for a living caster.
                if (!IsDead)
                {
                    StateController.PlayAttack();
                }

            }
            else if (pSkillData.SpawnType == 1)
            {
                startPosition = transform.position.ToTSVector();

                // create the projectile and then apply initial attributes
                projectile = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(pSkillData);
                projectile.InitAttributes(startPosition, this, pSkillData);
                projectile.PlaceOnTheGround(startPosition);
            }
        }

        /// <summary>
        /// Only player-camp characters update the cooldown fill. In multiplayer this applies to the
        /// selected controller's skill; in single player, to the local owner outside vehicles.
        /// </summary>
        public void OnSkillCDUpdate(int skillIndex, FP curCD)
        {
            if (IsEnemyCamp)
            {
                return;
            }
            if(MatchData.Instance.PlayerCount > 1)
            {
                if(MultiplayGame.Instance.IsSelect(this))
                {
                    MultiplayGame.Instance.UpdateSkillFillAmount(ControllerIndex, skillIndex, curCD.AsFloat());
                }
            }
            else
            {
                if(IsLocalOwner())
                {
                    GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                    if (CurVehicle == null)
                    {
                        gameHUD.SkillMaskImageArray[skillIndex].fillAmount = curCD.AsFloat();
                    }
                }
            }
        }

        /// <summary>
        /// Dead characters and characters in vehicles ignore effects.
        /// </summary>
        public void ApplyEffect(DynamicEffectData effectData)
        {
            if (Unit.IsDead())
            {
                return;
            }
            if (CurVehicle != null)
            {
                return;
            }

            Unit.ApplyEffect(effectData);
        }

        private void UpdateEffectDurations()
        {
            Unit.UpdateEffectDurations();
        }

        private void ClearInput()
        {
            MovementInput.Update(0, 0);
            Simulator.SyncInput(MovementInput);
        }

        /// <summary>
        /// An HP change runs death handling when the unit has died. A run speed change updates both
        /// simulator and agent. A max shield change is rounded to an integer, 12.6 becoming 13,
        /// before it changes the shield maximum.
        /// </summary>
        private void OnAttributeChange(int changedAttribute, FP changeValue)
        {
            switch ((CharAttribute)changedAttribute)
            {
                case CharAttribute.HP:
                    if (Unit.IsDead())
                    {
                        ReleaseOriginalHostageIfNeeded();
                        Dead();
                    }
                    break;
                case CharAttribute.RunSpd:
                    Simulator.SetSpeed(Unit.RunSpd);
                    if (Agent != null)
                    {
                        Agent.speed = Unit.RunSpd.AsFloat();
                    }
                    break;
                case CharAttribute.MaxShield:
                    int intVal = Mathf.RoundToInt(float.Parse(changeValue.ToString()));
                    Unit.ShieldData.ChangeMaxValue(intVal);

                    break;
            }
        }

        /// <summary>
        /// Starts the looping visual for buffs on max shield, run speed, attack and hit when a loop
        /// spawner is configured; OnEffectBuffExpire stops the same loops.
        /// </summary>
        private void OnEffectBuffActivate(DynamicEffectData pEffectData)
        {
            // plays the loop effects of the buff
            switch ((CharAttribute)pEffectData.EffectData.Attribute)
            {
                case CharAttribute.MaxShield:
                case CharAttribute.RunSpd:
                case CharAttribute.Atk:
                case CharAttribute.Hit:
                    if (!string.IsNullOrEmpty(pEffectData.EffectData.LoopSpawner))
                    {
                        SkillService.PerformEffectLoops(pEffectData.OwnerID, this, pEffectData.EffectData.LoopSpawner);
                    }
                    break;
            }
        }

        private void OnEffectBuffExpire(DynamicEffectData pEffectData)
        {
            switch ((CharAttribute)pEffectData.EffectData.Attribute)
            {
                case CharAttribute.MaxShield:
                case CharAttribute.RunSpd:
                case CharAttribute.Atk:
                case CharAttribute.Hit:
                    if (!string.IsNullOrEmpty(pEffectData.EffectData.LoopSpawner))
                    {
                        SkillService.StopEffectLoops(pEffectData.OwnerID, this, pEffectData.EffectData.LoopSpawner);
                    }
                    break;
            }
        }

        /// <summary>
        /// Invincible clears all debuffs and negative statuses when it activates. Invisible hides
        /// the character until OnEffectStatusExpire shows it again. Any status with a loop spawner
        /// starts its loop.
        /// </summary>
        private void OnEffectStatusActivate(DynamicEffectData pEffectData)
        {
            switch ((EffectStatus)pEffectData.EffectData.Status)
            {
                case EffectStatus.Invincible:
                    Unit.ClearAllDebuff();
                    Unit.ClearAllNegativeStatus();
                    break;
                case EffectStatus.Invisible:
                    SetCharVisible(false);
                    break;
            }

            if (!string.IsNullOrEmpty(pEffectData.EffectData.LoopSpawner))
            {
                SkillService.PerformEffectLoops(pEffectData.OwnerID, this, pEffectData.EffectData.LoopSpawner);
            }
        }

        private void OnEffectStatusExpire(DynamicEffectData pEffectData)
        {
            EffectStatus status = (EffectStatus)pEffectData.EffectData.Status;
            switch (status)
            {
                case EffectStatus.Invisible:
                    SetCharVisible(true);
                    break;
            }

            if (!string.IsNullOrEmpty(pEffectData.EffectData.LoopSpawner))
            {
                SkillService.StopEffectLoops(pEffectData.OwnerID, this, pEffectData.EffectData.LoopSpawner);
            }
        }

        /// <summary>
        /// Adds this character to, or removes it from, the alive list for camp 0 or camp 1, then
        /// toggles the GameObject.
        /// </summary>
        public void SetCharActive(bool active)
        {
            if (camp == 0)
            {
                playerCount++;
                if (active)
                {
                    TrueSyncHolder.Instance.AddAliveControllers(this);
                }
                else
                {
                    TrueSyncHolder.Instance.RemoveAliveControllers(this);
                }
            }
            else if (camp == 1)
            {
                enemyCount++;
                if (active)
                {
                    TrueSyncHolder.Instance.AddAliveNoneControllers(this);
                }
                else
                {
                    TrueSyncHolder.Instance.RemoveAliveNoneControllers(this);
                }
            }
            gameObject.SetActive(active);
        }

        /// <summary>
        /// The HP bar and shadow change only while the unit is alive, so showing the character does
        /// not bring back a dead character's bar. Renderers, the visibility flag and the state
        /// controller's other objects always change.
        /// </summary>
        public void SetCharVisible(bool pVisible)
        {
            if (!Unit.IsDead())
            {
                SetHPBar(Unit, pVisible);
                StateController.SetShadowVisible(pVisible);
            }

            if (AllRendererArray != null)
            {
                for (int i = 0; i < AllRendererArray.Length; i++)
                {
                    AllRendererArray[i].enabled = pVisible;
                }
            }

            if (ModelDetector != null)
            {
                ModelDetector.IsVisible = pVisible;
            }

            StateController.SetOtherObjectVisible(pVisible);
        }

        /// <summary>
        /// Strips Invisible from every living, active enemy within this character's weapon attack
        /// range.
        /// </summary>
        private void DetectInvisibleEnemies()
        {
            // this function is used to nullify the invisibility effect of enemies
            // within this character's attack range. For every alive enemy...
            var enemyCharacters = TrueSyncHolder.Instance.GetAliveEnemysList(camp);
            for (int i = 0; i < enemyCharacters.Count; i++)
            {
                CharacterInputController enemyChar = enemyCharacters[i];
                if (enemyChar.IsDead || !enemyChar.gameObject.activeSelf)
                {
                    continue;
                }
                // if the character is not invisible, continue
                if (!enemyChar.Unit.HasEffectStatus(EffectStatus.Invisible))
                {
                    continue;
                }
                // if the object is within this charater's attack range, nullify the invisibility
                if (gameObject.transform.position.IsClosest(enemyChar.gameObject.transform.position, Unit.WeaponData.AtkRange.AsFloat()))
                {
                    enemyChar.Unit.ClearEffectStatus(EffectStatus.Invisible);
                }
            }
        }

        public bool HasHostage()
        {
            return Hostage != null;
        }

        public void UpdateUISkillIcon()
        {
            if (IsEnemyCamp)
            {
                return;
            }

            // update skill icons
            List<string> skillNameList = new List<string>() { Unit.ActiveSkill1.Icon, Unit.ActiveSkill2.Icon, Unit.ActiveSkill3.Icon };

            if (MatchData.Instance.PlayerCount > 1)
            {
                MultiplayGame.Instance.UpdateSkillIcon(ControllerIndex, skillNameList);
            }
            else
            {
                GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                gameHUD.UpdateSkillIcon(skillNameList);
            }
        }

        public LeaderController GetHostage()
        {
            return Hostage;
        }

        /// <summary>
        /// A non-AI controller makes the given controller's owner the local player. This controller
        /// and its weapon controller take the same AI flag and local owner, and the agent priority
        /// is then set to match.
        /// </summary>
        public void SetController(CharacterInputController pInputController, bool pIsAI)
        {
            if (!pIsAI)
            {
                TrueSyncHolder.Instance.LocalPlayer = pInputController.owner;
            }
            IsAIController = pIsAI;
            WeaponController.IsAIController = pIsAI;
            localOwner = pInputController.owner;
            WeaponController.localOwner = pInputController.owner;
            SetAgent();
        }

        /// <summary>
        /// Player characters get avoidance priority 0, the highest importance in Unity, so AI
        /// agents at 50 give way to them.
        /// </summary>
        public void SetAgent()
        {
            if(!IsAIController)
            {
                Agent.avoidancePriority = 0;
            }
            else
            {
                Agent.avoidancePriority = 50;
            }
        }

        /// <summary>
        /// Fades every skinned renderer to the colour together over 0.3 seconds, then snaps back to
        /// the colours saved in InitializeDetector. An earlier flash is killed with completion so
        /// its restore runs first. It needs AllRendererArray, so the detector must already be
        /// built.
        /// </summary>
        public void PlayHitFlash(Color pColor )
        {
            if (hitFlashSequence != null)
            {
                hitFlashSequence.Kill(true);
            }

            hitFlashSequence = DOTween.Sequence();
            for (int i = 0; i < AllRendererArray.Length; i++)
            {
                if (!(AllRendererArray[i] is SkinnedMeshRenderer))
                {
                    continue;
                }
                Tween flashTween = AllRendererArray[i].material.DOColor(pColor, 0.3f).SetEase(Ease.OutExpo);
                hitFlashSequence.Join(flashTween);
            }
            hitFlashSequence.AppendCallback(delegate ()
            {
                for (int i = 0; i < AllRendererArray.Length; i++)
                {
                    if (!(AllRendererArray[i] is SkinnedMeshRenderer))
                    {
                        continue;
                    }
                    AllRendererArray[i].material.DOColor(originalColorArray[i], 0);
                }
            });
        }

        /// <summary>
        /// Shows the mark and attack range only for player-controlled characters.
        /// </summary>
        public void ShowPlayerMark()
        {
            if (StateController == null)
            {
                return;
            }
            if (!IsAIController)
            {
                StateController.ShowPlayerMark(ID);
                StateController.ShowPlayerAtkRange(Unit.AtkRange);
            }
        }

        /// <summary>
        /// Hides the mark and attack range only for AI-controlled characters.
        /// </summary>
        public void HidePlayerMark()
        {
            if (StateController == null)
            {
                return;
            }

            if(IsAIController)
            {
                StateController.HidePlayerMark();
                StateController.HidePlayerAtkRange();
            }
        }

        /// <summary>
        /// When this owner claimed a target this tick and that target is a vehicle, the vehicle
        /// takes this character as driver and VehicleService moves the character in.
        /// </summary>
        private void OnSimulatorSyncedEnterVehicleInput()
        {
             if (IsPlayerOwnerStaking())
            {
                int id = GetStakingID();
                if (id == STAKING_NONE_INDEX)
                {
                    return;
                }
                int stakingIndex = GetStakingTargetIndex();
                BasedController basedController = GameObjectHolder.Instance.BasedControllerManager.Controllers[stakingIndex];
                if (null == basedController)
                {
                    return;
                }
                if (typeof(VehicleController) != basedController.GetType())
                {
                    return;
                }
                VehicleController vehicle = basedController as VehicleController;
                vehicle.SetHasDriver(true, this);
                VehicleService.MoveCharsToVehicle(this, vehicle);
            }
        }

        /// <summary>
        /// Freezes the character before boarding: agent off, pending revive cancelled, zero
        /// movement synced, run stopped, focus lock released, range hidden and buffs cleared. It
        /// needs PlayerDetector to exist.
        /// </summary>
        public void DisableMovementBeforeGetInVehicle()
        {
            SetAgentEnabled(false);
            if(MatchData.Instance.ReviveType)
            {
                CancelInvoke("OnRevive");
            }
            MovementInput = MovementInput.Update(0, 0);
            Simulator.SyncInput(MovementInput);
            OnStopMovement();
            OnFocusEnemyChanged(PlayerDetector.CurrentFocusEnemy, null);
            StateController.HidePlayerAtkRange();
            Unit.ClearAllBuffAndStatus();

        }

        /// <summary>
        /// Clears the path and stops the agent while it is still enabled, then sets the enabled
        /// flag.
        /// </summary>
        public void SetAgentEnabled(bool pIsEnable)
        {
            if(!pIsEnable && Agent.enabled)
            {
                Agent.ResetPath();
                Agent.Stop();
            }
            Agent.enabled = pIsEnable;
        }
    }
}
