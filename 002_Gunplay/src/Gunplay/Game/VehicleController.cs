/*
 * Drives a boardable vehicle, from boarding and driving through firing, skills, damage and
 * destruction. SetModel attaches the model and must run before SetHasDriver(true), which uses its
 * collider and references. InitStaticData sets stats. Without a driver, Update only looks for
 * nearby players. Once driven, the activation animation blocks input, and attack and skill
 * cooldowns count down. Depleted HP plays an effect, then Broken unloads passengers and disables
 * the vehicle. Passenger removal is queued and applied at the end of Update.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;
using UnityEngine.AI;
using Gunplay.Character;
using Gunplay.Data;
using SystemMessage;
using CynoFen;

namespace Gunplay.Game
{
    public class VehicleController : BasedController
    {
        /// <summary>
        /// Message ids passed to UIManager.SystemLogUI, each with its matching VIM_KEY entry.
        /// </summary>
        private const int VIM_APPROACHING_VEHICLE = 91168;
        private const int VIM_ENTERED_VEHICLE = 91169;

        public VehicleReference VehicleReference { get; private set; }
        public VehicleData StaticVehicleData { get; private set; }

        [SerializeField]
        private AudioSource FireAudioSource;
        [SerializeField]
        private Transform HPBarAnchor;

        private NavMeshAgent agent;
        /// <summary>
        /// Chooses Update's branch: range checks when false, cooldown countdowns when true.
        /// </summary>
        private bool hasDriver;

        private GameMode gameMode;

        /// <summary>
        /// Seconds left before the next shot and skill; zero means ready. Both are counted down by
        /// Time.deltaTime in Update.
        /// </summary>
        private float atkCD = 0;
        private float skillCD = 0;
        private float maxSkillCD;

        private new Collider collider;
        private TSVector muzzlePosition;
        private TSVector muzzleFacing;

        private BaseMinMaxValue hpData;
        public bool IsBroken { get; private set; }

        /// <summary>
        /// Passengers leave in two steps. RemovePassenger queues into needRemovePassengerList, and
        /// Update removes the queued entries afterwards. This keeps RemoveAllPassengers' index loop
        /// over passengerList stable.
        /// </summary>
        private List<CharacterInputController> passengerList;
        private List<CharacterInputController> needRemovePassengerList;

        private GameObject modelGobj;
        /// <summary>
        /// True during the activation animation and the broken sequence. While set, movement,
        /// firing, skills and damage are all ignored.
        /// </summary>
        private bool isPerforming;
        /// <summary>
        /// Seconds left of the activate clip; isPerforming is cleared when it reaches zero.
        /// </summary>
        private float activationTime;
        private SkillData staticSkillData;

        private Gunplay.UI.GameHUD gameHUD;

        private ParticleSystemExtension brokenEffectPSE;
        private BaseCDButton fireCDButton;

        private void Awake()
        {
            IsBroken = false;
            passengerList = new List<CharacterInputController>();
            needRemovePassengerList = new List<CharacterInputController>();
            agent = GetComponent<NavMeshAgent>();
            hasDriver = false;
            // The simulator is named after this GameObject and given this controller as its owner.
            Simulator = new VehicleSimulator(gameObject.name);

            (Simulator as VehicleSimulator).SetClassOwner(this);
        }

        public void SetModel(GameObject pModel)
        {
            modelGobj = pModel;
            // Parented without keeping world position, so the model takes the vehicle root's local
            // space.
            modelGobj.transform.SetParent(transform, false);

            var srcCollider = modelGobj.GetComponent<Collider>();
            // The model's collider is moved to the root as a trigger, so range checks and hits use
            // the root object. The original is destroyed so two colliders do not coexist.
            collider = CopyComponent(srcCollider, gameObject);
            collider.isTrigger = true;
            // 刪掉原來的Collider
            GameObject.Destroy(srcCollider);

            VehicleReference = modelGobj.GetComponentInChildren<VehicleReference>();
            // Wraps the model's controller so the Init, Activate, Idle and Fire states play this
            // vehicle's own clips. Other models sharing the base controller are left unchanged.
            AnimatorOverrideController aoc = new AnimatorOverrideController();
            aoc.runtimeAnimatorController = VehicleReference.animator.runtimeAnimatorController;
            aoc[VehicleAnimState.Init.ToString()] = VehicleReference.initAnimation;
            aoc[VehicleAnimState.Activate.ToString()] = VehicleReference.activateAnimation;
            aoc[VehicleAnimState.Idle.ToString()] = VehicleReference.idleAnimation;
            aoc[VehicleAnimState.Fire.ToString()] = VehicleReference.fireAnimation;
            VehicleReference.animator.runtimeAnimatorController = aoc;

            if (VehicleReference.rotateRoot == null)
            {
                // Without a dedicated turret part, the whole vehicle turns when aiming.
                VehicleReference.rotateRoot = transform;
            }
        }

        private T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            // Adds a component of the original's runtime type. It copies every writable declared
            // property, skipping any whose get or set throws, then every public field. Inherited
            // properties are not copied.
            System.Type type = original.GetType();
            Component copy = destination.AddComponent(type);
            var fields = type.GetFields();
            var publicFlags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            var properties = type.GetProperties(publicFlags);
            foreach (var property in properties)
            {
                if (property.CanWrite)
                {
                    try
                    {
                        property.SetValue(copy, property.GetValue(original, null), null);
                    }
                    catch { }
                }
            }
            foreach (var field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
            return copy as T;
        }
        
        public void InitStaticData(VehicleData pStaticData)
        {
            gameMode = Feature.MatchData.Instance.GetStageGameMode();
            StaticVehicleData = pStaticData;
            // NavMeshAgent speed and angularSpeed carry the vehicle's stats; UpdateMovement later
            // reads them back from the agent.
            agent.speed = StaticVehicleData.RunSpd;
            agent.angularSpeed = StaticVehicleData.RotateSpd;
            staticSkillData = StaticBase<int, SkillData, SkillDataManager>.Instance.Find(StaticVehicleData.SkillID);
            // The skill cooldown is read once here; UpdateSkillCD and GetSkillCDPercentage use it
            // later.
            maxSkillCD = staticSkillData.ActiveCD.AsFloat();
            hpData = new BaseMinMaxValue(StaticVehicleData.MaxHP);

            // The boarding radius comes from the "Vehicle_Boarding_Range" config entry.
            TriggerRange = StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Vehicle_Boarding_Range").GetValueToFloat();
        }

        // 檢查是否有玩家進到範圍
        private void CheckIfPlayerEnterVehicleRange()
        {
            // Only called from Update while there is no driver; the base class reports enter and
            // exit through the overrides below.
            CheckPlayersAreInRange("Vehicle_Boarding_Range");
        }

        protected override void OnPlayerEnterRange(CharacterInputController pPlayerController)
        {
            switch (gameMode)
            {
                case GameMode.TURRET_DEFENSE:
                    // The approach hint is only logged while its key is absent, so it is not
                    // stacked for each player entering.
                    if (!SystemManger.ContainsKey(VIM_KEY.APPROACHING_VEHICLE))
                    {
                        UIManager.SystemLogUI(VIM_APPROACHING_VEHICLE, VIM_KEY.APPROACHING_VEHICLE, 0);
                    }
                    break;
                default:
                    break;
            }
            EventCenter.Notify(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        protected override void OnPlayerExitRange(CharacterInputController pPlayerController)
        {
            EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, new BasedControllerEnterRangeEventData(this, pPlayerController));
        }

        protected override void OnAllPlayersExitRange()
        {
            // Clears the approach hint so it can appear again the next time someone comes near.
            if (SystemManger.ContainsKey(VIM_KEY.APPROACHING_VEHICLE))
            {
                SystemManger.Remove(VIM_KEY.APPROACHING_VEHICLE);
            }
            EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, null);
        }

        // 是否有司機
        public void SetHasDriver(bool pResult, CharacterInputController pDriver = null)
        {
            // The agent is enabled only while driven; it is turned off again when unset and in
            // Broken.
            hasDriver = pResult;
            agent.enabled = pResult;
            if(hasDriver)
            {
                gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
                switch (gameMode)
                {
                    case GameMode.TURRET_DEFENSE:
                        // In turret defense, boarding sets the enemy spawn cap from the stage
                        // value.
                        EnemyGroupObject.MaxSpawnAmount = Feature.MatchData.Instance.GetStageValue1();
                        gameHUD.SetGameMessage(2);
                        break;
                    default:
                        break;
                }
                if (Feature.MatchData.Instance.AreMultiPlayer)
                {
                    if (null != pDriver)
                    {
                        // In multiplayer the given driver becomes the controller; if null, the
                        // previous PlayerController is kept. In single player the local TrueSync
                        // player is used instead.
                        PlayerController = pDriver;
                    }
                    MultiplayGame.Instance.OnAllPlayersExitVehicleRange(this);

                }
                else
                {
                    PlayerController = TrueSyncHolder.Instance.GetPlayer(TrueSyncHolder.Instance.LocalPlayer.Id);
                    EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, new BasedControllerEnterRangeEventData(this, PlayerController));
                }

                EventCenter.Notify(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, null);
                // 所屬陣營
                collider.gameObject.layer = PlayerController.gameObject.layer;

                // The trigger collider copies the driver's layer, and the simulator gets the same
                // layer, so the vehicle counts as the driver's side.
                Simulator.SetLayer(collider.gameObject.layer);
                // 創建專屬血條
                gameHUD.CreateHPBar(hpData, Camp, HPBarAnchor);
                // The vehicle's HP bar is widened threefold; for example a 100-wide bar becomes
                // 300. With several players this goes through MultiplayGame; otherwise the bar is
                // resized directly.
                if(Feature.MatchData.Instance.PlayerCount > 1)
                {
                    MultiplayGame.Instance.SetHPBarSizeDelta(hpData, 3f);
                }
                else
                {
                    GameObject hpbarGobj = gameHUD.GetHPBarGobj(hpData);
                    if (null != hpbarGobj)
                    {
                        var hpbarRect = hpbarGobj.transform as RectTransform;
                        float width = hpbarRect.sizeDelta.x * 3;
                        hpbarRect.sizeDelta = new Vector2(width, hpbarRect.sizeDelta.y);
                    }
                }

                SkillData skillData = StaticBase<int, SkillData, SkillDataManager>.Instance.Find(StaticVehicleData.SkillID);
                gameHUD.ChangeUIForVehicle(skillData.Icon);

                // Activation blocks input for the activate clip's length; Update counts this down
                // and then clears isPerforming.
                isPerforming = true;
                VehicleReference.animator.Play(VehicleAnimState.Activate.ToString());
                activationTime = VehicleReference.activateAnimation.length;
            }
        }

        // 有玩家上車
        public void AddPassenger(CharacterInputController pChar)
        {
            // The character is hidden and snapped to the vehicle's origin as a child, so it moves
            // with the vehicle.
            pChar.CurVehicle = this;
            pChar.transform.SetParent(transform, false);
            pChar.transform.localPosition = Vector3.zero;
            pChar.transform.localRotation = Quaternion.identity;
            pChar.SetCharVisible(false);
            passengerList.Add(pChar);
        }

        // 有玩家下車
        public void RemovePassenger(CharacterInputController pChar)
        {
            // 回復角色狀態
            pChar.CurVehicle = null;
            // Puts the character back under the character root at the vehicle's position and shows
            // it again. It only stays in passengerList until Update drains the queue.
            pChar.transform.SetParent(TrueSyncHolder.Instance.GetCharacterRoot().transform, false);
            pChar.transform.position = transform.position;
            pChar.SetCharVisible(true);
            pChar.SetAgentEnabled(true);
            // 清除乘客清單中的資訊
            needRemovePassengerList.Add(pChar);
        }

        // 所有玩家下車
        private void RemoveAllPassengers()
        {
            // RemovePassenger only queues, so passengerList does not shrink during this loop.
            for (int i = 0; i < passengerList.Count; i++)
            {
                RemovePassenger(passengerList[i]);
            }
        }

        public void UpdateMovement(Vector3 pInput)
        {
            // Movement is ignored while performing or with zero input; LookRotation would also be
            // undefined for a zero vector.
            if (isPerforming)
            {
                return;
            }

            if (pInput == Vector3.zero)
            {
                return;
            }

            // Offset is input times speed times frame time; for example x = 1, speed 4 and
            // deltaTime 0.02 give 0.08 units this frame.
            float xMove = pInput.x * (agent.speed * Time.deltaTime);
            float zMove = pInput.z * (agent.speed * Time.deltaTime);
            Vector3 targetPos = this.transform.position + new Vector3(xMove, 0, zMove);

            // Rotation the Model.
            Quaternion targetRotation = Quaternion.LookRotation(pInput);
            // Turns rotateRoot toward the input direction by at most angularSpeed × deltaTime
            // degrees per frame.
            Quaternion afterRotation = Quaternion.RotateTowards(VehicleReference.rotateRoot.rotation, targetRotation, agent.angularSpeed * Time.deltaTime);
            VehicleReference.rotateRoot.rotation = afterRotation;

            // Moving through the agent keeps the vehicle on the NavMesh.
            agent.Move(new Vector3(xMove, 0, zMove));
        }

        public void SetFireCDButton(BaseCDButton pFireCDButton)
        {
            fireCDButton = pFireCDButton;
        }

        /// <summary>
        /// Fires only when not performing, a fire button is set and reports a press, and the attack
        /// cooldown has expired.
        /// </summary>
        public void SyncWeaponFire()
        {
            if (isPerforming)
            {
                return;
            }

            if (fireCDButton == null)
            {
                return;
            }
            if (!fireCDButton.IsFired())
            {
                return;
            }

            if (atkCD <= 0)
            {
                Fire();
                CDBetweenShots();
            }
        }

        private void Fire()
        {
            // Shots start at the weapon's position and head along rotateRoot's forward, so they
            // follow the turret's aim.
            muzzlePosition = VehicleReference.weaponReference.transform.position.ToTSVector();
            muzzleFacing = VehicleReference.rotateRoot.forward.ToTSVector();

            ProjectileController bullet = GameObjectHolder.Instance.GetNextProjectileCacheObject(StaticVehicleData.AmmoModelName);
            bullet.InitAttributes(muzzlePosition, this);
            bullet.transform.forward = muzzleFacing.ToVector();

            // Camera-facing parts of the pooled bullet, including inactive ones, are given the
            // vehicle's forward.
            var alwaysFacingCameras = bullet.GetComponentsInChildren<AlwaysFacingCamera>(true);
            for (int i = 0; i < alwaysFacingCameras.Length; i++)
            {
                alwaysFacingCameras[i].SetForward(transform.forward);
            }

            bullet.StartFlight(muzzlePosition, muzzleFacing);
            VehicleReference.weaponReference.PlayAllParticleSystem();
            VehicleReference.animator.Play(VehicleAnimState.Fire.ToString());
            AudioController.Instance.Play3DSound(FireAudioSource, SoundType.shot_02.ToString());
        }

        private void CDBetweenShots()
        {
            // Locks the button until UpdateAtkCD drains the cooldown and unlocks it.
            fireCDButton.LockFireInput();
            // RateOfFire is shots per minute; for example 120 gives 60 / 120 = 0.5 seconds between
            // shots.
            float rateCD = 60.0f / StaticVehicleData.RateOfFire;
            atkCD = rateCD;
        }

        private void UpdateAtkCD()
        {
            // When the cooldown reaches zero it is clamped and the fire button is unlocked, so a
            // new press can fire.
            if (atkCD > 0)
            {
                atkCD -= Time.deltaTime;
                if (atkCD <= 0)
                {
                    atkCD = 0;
                    fireCDButton.UnlockFireInput();
                }
            }
        }

        public void SyncUseSkill()
        {
            if (isPerforming)
            {
                return;
            }

            // The cooldown starts after every attempt, even when SpawnSkillProjectile spawns
            // nothing for this skill's data.
            if (skillCD <= 0)
            {
                SpawnSkillProjectile();
                CDAfterSkillUse();
            }
        }

        private void SpawnSkillProjectile()
        {
            muzzlePosition = VehicleReference.weaponReference.transform.position.ToTSVector();
            muzzleFacing = VehicleReference.rotateRoot.forward.ToTSVector();

            // Projectiles spawn only for SpawnType 0 and SkillTarget 2 or 3. FlyTrajectory 0 flies
            // straight; 1 is thrown.
            if (staticSkillData.SpawnType == 0)
            {
                SkillProjectileController nextSkill = null;
                if (staticSkillData.SkillTarget == 2 || staticSkillData.SkillTarget == 3)
                {
                    nextSkill = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(staticSkillData);
                    nextSkill.InitAttributes(muzzlePosition, this, staticSkillData);
                    var alwaysFacingCameras = nextSkill.GetComponentsInChildren<AlwaysFacingCamera>(true);
                    for (int i = 0; i < alwaysFacingCameras.Length; i++)
                    {
                        alwaysFacingCameras[i].SetOwner(VehicleReference.rotateRoot);
                    }

                    // 飛行 or 投擲
                    if (staticSkillData.FlyTrajectory == 0)
                    {
                        nextSkill.StartFlight(muzzlePosition, muzzleFacing);
                    }
                    else if(staticSkillData.FlyTrajectory == 1)
                    {
                        TSVector targetPosition = TSVector.zero;
                        // The throw receives TSVector.zero as target and the vehicle's current y.
                        nextSkill.StartThrow(muzzlePosition, muzzleFacing, targetPosition, transform.position.ToTSVector().y);
                    }
                }
            }
        }

        private void CDAfterSkillUse()
        {
            float skillCoolDown = maxSkillCD;
            skillCD = skillCoolDown;
        }

        private void UpdateSkillCD()
        {
            // Counts down while driven and pushes the remaining fraction to the second skill mask
            // image.
            if (skillCD > 0)
            {
                skillCD -= Time.deltaTime;
                if (skillCD <= 0)
                {
                    skillCD = 0;
                }
                if (gameHUD != null)
                {
                    gameHUD.SkillMaskImageArray[1].fillAmount = GetSkillCDPercentage();
                }
            }
        }

        private float GetSkillCDPercentage()
        {
            // A zero max cooldown returns 0 rather than dividing by zero. Otherwise, for example,
            // 3 seconds left of 10 gives a 0.3 fill.
            if (maxSkillCD == 0)
            {
                return 0;
            }
            return skillCD / maxSkillCD;
        }

        public void WasHit(int pDamage)
        {
            // No damage is taken during activation or the broken sequence.
            if (isPerforming)
            {
                return;
            }

            hpData.ChangeValue(-pDamage);
            // Once HP is no longer above zero the broken sequence starts; isPerforming then blocks
            // further hits while an effect plays.
            if (!hpData.IsOverThanZero())
            {
                BeginBrokenPerformance();
            }
        }

        private void BeginBrokenPerformance()
        {
            // 播爆炸效果
            if (VehicleReference.brokenEffect != null)
            {
                isPerforming = true;
                // The explosion is taken from the pool by the effect prefab's name and placed at
                // the vehicle.
                GameObject nextObj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(VehicleReference.brokenEffect.name);
                nextObj.transform.position = transform.position;
                brokenEffectPSE = nextObj.GetComponent<ParticleSystemExtension>();
                if (brokenEffectPSE != null)
                {
                    GameObject.Destroy(brokenEffectPSE);
                }
                // When the effect times out, time scale drops to 0.3 for slow motion. A 0.5
                // countdown timer then restores the previous scale and calls Broken.
                nextObj.GetComponent<ParticleSystemAnimation>().TimeOutCallback = () =>
                {
                    float prevTimeScale = Time.timeScale;
                    // 慢動作
                    Time.timeScale = 0.3f;
                    // 等 0.5 bullet time結束
                    Timer timer = new CountDownTimer(0.5f, () => {
                        Time.timeScale = prevTimeScale;
                        Broken();
                    });
                    TimerManager.Instance.AddHeartbeat(timer);
                };
            }
            else
            {
                // Without a broken effect, destruction is immediate.
                Broken();
            }

        }

        private void Broken() 
        {
            // Order matters: SetHasDriver(false) disables the agent and the driven state before
            // passengers are queued out. The collider and model are then removed, and IsBroken
            // makes Update skip everything afterwards.
            isPerforming = false;
            if (brokenEffectPSE != null)
            {
                brokenEffectPSE.OnStopCallback -= Broken;
                brokenEffectPSE = null;
            }
            // 設定沒司機
            SetHasDriver(false);
            // 所有乘客下車
            RemoveAllPassengers();
            // 關閉agent
            agent.enabled = false;
            // 關閉碰撞 collider
            collider.enabled = false;
            // 關閉model gobj
            GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(modelGobj);
            // 設定Broken
            IsBroken = true;
        }

        public override void Update()
        {
            // A broken vehicle does nothing, not even the final passenger-queue drain.
            if (IsBroken)
            {
                return;
            }

            if (hasDriver == false)
            {
                CheckIfPlayerEnterVehicleRange();
            }
            else
            {
                UpdateAtkCD();
                UpdateSkillCD();
            }

            // Activation countdown; when it ends, input is allowed again. In turret defense the
            // first-entry hint is then logged once.
            if(activationTime > 0)
            {
                activationTime -= Time.deltaTime;
                if (activationTime <= 0)
                {
                    activationTime = 0;
                    isPerforming = false;

                    switch (gameMode)
                    {
                        case GameMode.TURRET_DEFENSE:
                            // 第一次進入提示
                            if (!SystemManger.ContainsKey(VIM_KEY.ENTERED_VEHICLE))
                            {
                                UIManager.SystemLogUI(VIM_ENTERED_VEHICLE, VIM_KEY.ENTERED_VEHICLE, 0);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // 移除 下車的玩家
            if (needRemovePassengerList.Count > 0)
            {
                // Queued passengers are removed here, after this frame's other logic has run.
                for (int i = 0; i < needRemovePassengerList.Count; i++)
                {
                    passengerList.Remove(needRemovePassengerList[i]);
                }
                needRemovePassengerList.Clear();
            }
        }
    }
}
