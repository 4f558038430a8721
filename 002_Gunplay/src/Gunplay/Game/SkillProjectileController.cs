/*
 * Runs pooled skill projectiles launched by characters, vehicles or the scene itself. One
 * InitAttributes overload sets owner, camp, skill data, collision layers and the effect list. A
 * launch method then chooses the motion: a straight line, a parabolic throw that ends on the
 * ground, a vertical drop, a resting placement, or a passive trap armed by a range or time
 * trigger. Contacts arrive through OnTriggerEnter and are resolved by OnCollision or
 * OnEscortTargetHitSkill, which apply effects through SkillService when the target is valid.
 * Closing runs OnDontNeedUpdate, which stops the simulator and pools the object, either at once or
 * after a 0.1 second countdown in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TrueSync;
using EvtaRio.Library;
using Gunplay.Data;

namespace Gunplay.Game
{
    public class SkillProjectileController : TrueSyncBaseBehaviour
    {
        /// <summary>
        /// Config key for the throw range that vehicles use as throwDistance.
        /// </summary>
        private const string VEHICLE_THROW_RANGE = "Vehicle_Throw_Range";
        private ProjectilePhysicalSimulator ProjectileSimulator = null;
        /// <summary>
        /// Speed for StartFlight; PARABOLA_SPEED is the StartThrow speed, and THROW_POWER goes to
        /// SetThrowPower together with the throw distance.
        /// </summary>
        private FP LINE_SPEED = 50;
        private FP PARABOLA_SPEED = 25;
        private FP THROW_POWER = 80;

        private SkillData skillData;
        /// <summary>
        /// Built at initialization by SkillService from the skill and owner; applied on hits and
        /// used for the passive effect radius.
        /// </summary>
        private List<DynamicEffectData> effectDataList;
        private SphereCollider sphereCollider;
        private CharacterUnit ownerUnit;

        /// <summary>
        /// Fallback distance for StartThrow when no end point is given.
        /// </summary>
        private float throwDistance;

        // 被動技能觸發
        private bool isPassive; // 是否被動技能
        /// <summary>
        /// Used by trap-style placements; while isPassive is set, contacts only arm this trigger
        /// instead of applying effects, and its callback does the rest.
        /// </summary>
        private PassiveTrigger passiveTrigger;

        /// <summary>
        /// Returns early once a simulator exists, so a pooled projectile creates and registers its
        /// simulator only once.
        /// </summary>
        public override void OnInitialization()
        {         
            if (Simulator != null) return;
            Debug.LogWarning("OnInitialization : " + name);
            this.Simulator = new ProjectilePhysicalSimulator(name, tsTransform.position);
            Simulator.SetClassOwner(this);
            ProjectileSimulator = (ProjectilePhysicalSimulator)Simulator;
            ProjectileSimulator.DestroyTimeUpCallback = this.OnDestroyTimeUp;
            StateTracker.AddTracking(ProjectileSimulator);
        }

        public void InitAttributes(TSVector pInitPos, CharacterInputController pCharInputController, SkillData pSkillData)
        {
            this.OnInitialization();
            // Reassigned on every init because the scene overload can replace it with
            // OnPassiveCollision, and that choice would otherwise carry over to the next use of
            // the pooled object.
            ProjectileSimulator.DestroyTimeUpCallback = OnDestroyTimeUp;
            // Clears passive mode and any pending delayed close left from a previous use.
            isPassive = false;
            HasDelayDontNeedUpdate = false;

            this.owner = pCharInputController.owner;
            this.camp = pCharInputController.camp;
            this.skillData = pSkillData;
            this.ownerUnit = pCharInputController.Unit;

            WeaponData weaponData = pCharInputController.Unit.WeaponData;
            //取得技能最大射程
            throwDistance = weaponData.AtkRange.AsFloat();
            // The character's ProjectileDistance becomes the auto-destroy range for straight
            // skills.
            InitSimulatorAndDynamicEffectData(pInitPos, weaponData.ProjectileDistance.AsFloat());
        }

        //放置載具技能投射物
        public void InitAttributes(TSVector pInitPos, VehicleController vehicleController, SkillData pSkillData)
        {
            this.OnInitialization();
            ProjectileSimulator.DestroyTimeUpCallback = this.OnDestroyTimeUp;
            isPassive = false;
            HasDelayDontNeedUpdate = false;

            this.owner = vehicleController.owner;
            this.camp = vehicleController.camp;
            this.skillData = pSkillData;
            ownerUnit = null;

            VehicleData vehicleData = vehicleController.StaticVehicleData;
            // Vehicles take their throw range from config rather than from weapon data.
            ConfigData config = ConfigDataManager.Instance.Find(VEHICLE_THROW_RANGE);
            this.throwDistance = config.GetValueToFloat();
            InitSimulatorAndDynamicEffectData(pInitPos, vehicleData.ProjectileDistance);
        }

        /// <summary>
        /// Shared by the character and vehicle overloads; owner must be set first, since the effect
        /// list is built with owner.Id.
        /// </summary>
        private void InitSimulatorAndDynamicEffectData(TSVector pInitPos, float pFlyDistance)
        {
            //設置碰撞信息
            this.Simulator.IgnoreCollisionLayer.layer = 0;
            // Zeroing the layer value and resetting drops ignore entries left from the previous
            // use before the projectile layers are added again.
            this.Simulator.ResetIgnoreCollisionLayer();

            this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_0");//自身投射物
            this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_1");//自身投射物

            // Camps other than 0 and 1 leave the object on layer 0; only the GameObject layer is
            // set here, not the simulator's.
            int myLayer = 0;
            if (this.camp == 0)
            {
                myLayer = LayerMask.NameToLayer("PROJECTILE_0");
            }
            else if (this.camp == 1)
            {
                myLayer = LayerMask.NameToLayer("PROJECTILE_1");
            }
            this.gameObject.layer = myLayer;

            //預設技能須觸碰或行進路程碰撞才會在觸擊才會起效
            if (skillData.SpawnType == 0 && skillData.FlyTrajectory == 0)
            {
                // Straight skills (SpawnType 0, FlyTrajectory 0) end after the fly distance
                // measured from pInitPos.
                ProjectileSimulator.SetAutoDestroyDistance(pInitPos, pFlyDistance );
            }
            else if (skillData.SpawnType == 1)
            {
                //滾雷技在不爆炸的情況下，會一直滾動
                this.sphereCollider = this.GetComponent<SphereCollider>();
                // Rolling skills (SpawnType 1) size the sphere collider to TriggerRange; other
                // spawn types get neither setting here.
                this.sphereCollider.radius = skillData.TriggerRange.AsFloat();
            }

            // Effects are resolved once here with the owner's unit, which is null for vehicles.
            this.effectDataList = SkillService.GetDynamicEffectDataList(skillData, this.ownerUnit, owner.Id);
        }

        /// <summary>
        /// Creates a projectile owned by the scene: no owner, camp 0 and its own PROJECTILE_SCENE
        /// layer, with the path length taken from fromPos to toPos.
        /// </summary>
        public void InitAttributes(SkillData pSkillData, TSVector fromPos, TSVector toPos)
        {
            this.OnInitialization();
            ProjectileSimulator.DestroyTimeUpCallback = this.OnDestroyTimeUp;
            isPassive = false;
            HasDelayDontNeedUpdate = false;

            this.owner = null;
            this.camp = 0;
            this.skillData = pSkillData;
            this.ownerUnit = null;

            //設置碰撞信息
            this.Simulator.IgnoreCollisionLayer.layer = 0;
            this.Simulator.ResetIgnoreCollisionLayer();
            this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_0");//自身投射物
            this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_1");//自身投射物
            this.Simulator.SetLayer("PROJECTILE_SCENE");
            gameObject.layer = LayerMask.NameToLayer("PROJECTILE_SCENE");

            if (pSkillData.SpawnType == 0 && pSkillData.FlyTrajectory == 0)
            {
                //预设技能须触碰或行进路程碰撞才会在触击才会起效
                ProjectileSimulator.SetAutoDestroyDistance(fromPos, TSVector.Distance(fromPos, toPos));
            }
            else if (pSkillData.SpawnType == 1)
            {
                //滚雷技在不爆炸的情况下，会一直滚动
                this.sphereCollider = this.GetComponent<SphereCollider>();
                this.sphereCollider.radius = pSkillData.TriggerRange.AsFloat();
            }
            else if (pSkillData.SpawnType == 2)
            {
                //被动技能
                Simulator.SetIgnoreCollisionLayer("PROJECTILE_SCENE");
                // Passive scene skills (SpawnType 2) ignore their own layer, start with the
                // collider off and act only when the distance runs out, because the timeout calls
                // OnPassiveCollision instead of simply closing. Example: from (0,20,0) to (0,0,0)
                // they trigger after 20 units of travel.
                sphereCollider = GetComponent<SphereCollider>();
                sphereCollider.enabled = false;
                ProjectileSimulator.DestroyTimeUpCallback = OnPassiveCollision;
                ProjectileSimulator.SetAutoDestroyDistance(fromPos, TSVector.Distance(fromPos, toPos));
            }

            // Built without a unit and with id 0, since there is no owner.
            this.effectDataList = SkillService.GetDynamicEffectDataList(pSkillData, null, 0);
        }

        /// <summary>
        /// Straight launch at LINE_SPEED; collision is enabled after the object is shown.
        /// </summary>
        public void StartFlight(TSVector pStartPosition, TSVector pFlightDirection)
        {
            transform.position = pStartPosition.ToVector();
            
            ProjectileSimulator.SetNewPosition(pStartPosition);
            ProjectileSimulator.SetFlightDirection(pFlightDirection);
            ProjectileSimulator.SetSpeed(LINE_SPEED);
            ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);
            
            SchedulerService.EnableCollision(this.ProjectileSimulator);
        }

        public void StartThrow(TSVector pStartPos, TSVector pFlightDirection, TSVector pEndPos, FP pGroundY)
        {
            // A zero end point means none was given, so the landing point is rebuilt from the
            // direction and throwDistance; for a unit direction (1,0,0), start (0,1,0) and
            // throwDistance 12 it becomes (12,1,0), a distance of 12.
            if (pEndPos == TSVector.zero)
            {
                //重新計算最後落點
                pEndPos = pStartPos + pFlightDirection * throwDistance;
            }

            Rigidbody rb = GetComponent<Rigidbody>();
            rb.velocity = Vector3.zero;    //清除剛體力道造成物體震動

            //重設碰撞器位置或未移動會因碰撞而釋放投射物
            transform.position = pStartPos.ToVector();

            ProjectileSimulator.SetNewPosition(pStartPos);
            ProjectileSimulator.SetFlightDirection(pFlightDirection);
            // The arc uses the straight-line distance to the end point and the ground height;
            // reaching the ground calls OnHitGround.
            ProjectileSimulator.SetThrowPower(THROW_POWER, (pEndPos - pStartPos).magnitude, pGroundY);
            ProjectileSimulator.SetSpeed(PARABOLA_SPEED);
            ProjectileSimulator.HitGroundCallback = this.OnHitGround;

            ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);

            SchedulerService.EnableCollision(this.ProjectileSimulator);
        }

        /// <summary>
        /// Drops the projectile straight down at speed 50.
        /// </summary>
        public void StartBombing(TSVector pPosition)
        {
            transform.position = pPosition.ToVector();

            ProjectileSimulator.SetNewPosition(pPosition);
            ProjectileSimulator.SetFlightDirection(TSVector.down);
            ProjectileSimulator.SetSpeed(50);
            ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);

        }


        /// <summary>
        /// Sets the projectile at pPos and enables collision so touches reach OnCollision; no
        /// direction or speed is set here.
        /// </summary>
        public void PlaceOnTheGround(TSVector pPos)
        {
            transform.position = pPos.ToVector();

            ProjectileSimulator.SetNewPosition(pPos);
            ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);

            SchedulerService.EnableCollision(ProjectileSimulator);
        }

        // 消失類技能 範圍感應類 + debug：SpecialSkilllDebugCharacter。
        public void PassiveRangeOnTheGround(TSVector pPos)
        {
            // Arms a trap. A PassiveTrigger already on the pooled object is reused; it fires
            // OnPassiveCollision according to TriggerRange and TriggerTime, and contacts meanwhile
            // only touch it.
            isPassive = true;
            passiveTrigger = gameObject.GetComponent<PassiveTrigger>();
            if (null == passiveTrigger)
            {
                passiveTrigger = gameObject.AddComponent<PassiveTrigger>();
            }
            passiveTrigger.TriggerCallback = OnPassiveCollision;
            passiveTrigger.RangeTrigger(skillData.TriggerRange.AsFloat(), skillData.TriggerTime.AsFloat());

            transform.position = pPos.ToVector();
            ProjectileSimulator.SetNewPosition(pPos);
			ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);

            SchedulerService.EnableCollision(ProjectileSimulator);
        }

        // 召喚物技能 + Ｄebug：SpecialSkilllDebugCharacter
        public void PassiveTimeOnTheGround(TSVector pPos, float time)
        {
            // Same as the range trap, except the given time is passed to TimeTrigger instead of
            // range and trigger time.
            isPassive = true;

            passiveTrigger = gameObject.GetComponent<PassiveTrigger>();
            if (null == passiveTrigger)
            {
                passiveTrigger = gameObject.AddComponent<PassiveTrigger>();
            }
            passiveTrigger.TriggerCallback = OnPassiveCollision;
            passiveTrigger.TimeTrigger(time);

            transform.position = pPos.ToVector();
            ProjectileSimulator.SetNewPosition(pPos);
            ProjectileSimulator.StartUpdate();
            SetRendererObjectActive(true);

            SchedulerService.EnableCollision(ProjectileSimulator);
        }

        /// <summary>
        /// Ends a thrown projectile where it lands: plays the wall-hit effect if one is named,
        /// applies the skill area at the current position with no single target, then closes; a
        /// null owner is reported as id 0.
        /// </summary>
        private void OnHitGround()
        {

            if (!string.IsNullOrEmpty(skillData.WallHitEffect))
            {
                //在地圖表面產生低空爆破震動效果
                SkillService.PlaySkillEffect(SkillEffectType.WallHit,
                    owner != null ? owner.Id : (byte)0, skillData, transform.position);
            }

            //不論爆炸範圍是否有人都可呼叫CheckAndApplyEffects，是因為它還考慮到特效產生。
            SkillService.CheckAndApplyEffects(owner != null ? owner.Id : (byte)0, camp, null, transform.position, skillData, effectDataList);

            OnDontNeedUpdate();
        }

        /// <summary>
        /// Closes only when something was handled: a valid character target, a vehicle, or any
        /// other non-character. Characters on the shooter's unit, characters in a vehicle and
        /// invalid targets let the projectile keep going.
        /// </summary>
        public override void OnCollision(PhysicalSimulator pOther)
        {
            if (skillData == null)
                return;

            // Passive scene skills ignore contacts and act only through their timeout.
            if (skillData.SpawnType == 2) return;

            // Trigger
            if (isPassive)
            {
                // Only the first contact arms the trap; the collider is then switched off so later
                // contacts stop arriving, and the projectile waits for its trigger callback.
                if (!passiveTrigger.Touched)
                {
                    passiveTrigger.Touch();
                    if (!string.IsNullOrEmpty(skillData.TriggerEffect))
                    {
                        SkillService.PerformTriggerEffects(gameObject.transform.position,skillData.TriggerTime.AsFloat(), skillData.TriggerEffect, null);
                    }
                    sphereCollider.enabled = false;
                    sphereCollider.isTrigger = false;
                }
                return;
            }
            // End

            bool needClose = false;
            CharacterInputController otherController = pOther.ClassOwner as CharacterInputController;
            // Vehicle and scene projectiles have a null ownerUnit, so the own-unit check below
            // matches only the shooter's own unit.
            if (otherController != null)
            {
                //同樣是Player自己的角色子彈
                if (otherController.Unit == this.ownerUnit) {
                    return;
                }

                //技能不會對載具產生具有hit特效效果，除非有做Dot傷害，所以在此忽略。
                if(otherController.CurVehicle != null){
                    return;
                }

                byte otherCamp = otherController.Camp;

                // Effects go to the target at its position; the extra untargeted call in the
                // DebugCharacter scene also applies the area at the projectile's position.
                if (SkillService.CheckIfTargetValid(camp, otherCamp, skillData.SkillTarget))
                {
                    needClose = true;
                    SkillService.CheckAndApplyEffects(owner.Id, camp, otherController, otherController.transform.position, skillData, effectDataList);

                    //有持續性或霰彈類型技能才有Hit特效。
                    if (!string.IsNullOrEmpty(skillData.HitEffectSpawner))
                    {
                        SkillService.PerformHitEffects(owner.Id, otherController, transform.position, skillData);
                    }

                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DebugCharacter")
                    {
                        SkillService.CheckAndApplyEffects(owner.Id, camp, null, transform.position, skillData, effectDataList);
                    }
                }
            }
            else if (pOther is VehicleSimulator)
            {
                needClose = true;
                // 投擲物不是穿透直線遇到撞到的第一個目標時就會消失
                if (skillData.SpawnType == 0 && skillData.FlyTrajectory == 1)
                {
                    // Thrown straight skills (SpawnType 0, FlyTrajectory 1) burst on the first
                    // vehicle as if they had landed.
                    OnHitGround();
                }
                else if (!string.IsNullOrEmpty(skillData.WallHitEffect))
                {
                    //在地圖表面產生低空爆破震動效果
                    SkillService.PlaySkillEffect(SkillEffectType.WallHit,
                        owner != null ? owner.Id : (byte)0, skillData, transform.position);
                }
            }
            else
            {
                needClose = true;
                if (skillData.SpawnType == 0 && skillData.FlyTrajectory == 1)
                {
                    // Obstacles and other non-characters are handled the same way as vehicles.
                    OnHitGround();
                }
                else if (!string.IsNullOrEmpty(skillData.WallHitEffect))
                {
                    //在地圖表面產生低空爆破震動效果
                    SkillService.PlaySkillEffect(SkillEffectType.WallHit,
                        owner != null ? owner.Id : (byte)0, skillData, transform.position);
                }
            }
            // Closing runs base collision handling before stopping and pooling.
            if (needClose)
            {
                base.OnCollision(pOther);
                OnDontNeedUpdate();
            } 
        }

        // 範圍感應類的技能觸發這個方法
        public void OnPassiveCollision()
        {
            //獲取最大Effect觸發範圍
            float effectRange = SkillService.GetEffectMaxRange(effectDataList);
            // Re-enables the collider, sized to that range, before the effects are applied.
            if (null != sphereCollider)
            {
                sphereCollider.enabled = true;
                sphereCollider.radius = effectRange;
            }
            if (!string.IsNullOrEmpty(skillData.AOEEffect))
            {
                SkillService.PlaySkillEffect(SkillEffectType.AOE, 0,
                    skillData, transform.position);
            }

            if (!string.IsNullOrEmpty(skillData.WallHitEffect))
            {
                //在地圖表面產生低空爆破震動效果
                SkillService.PlaySkillEffect(SkillEffectType.WallHit, 0, skillData, transform.position);
            }

            //Player為0，SkillOrigin.Mine為3。
            SkillService.CheckAndApplyEffects(0, 3, null, transform.position, skillData, effectDataList);
            // Closing waits 0.1 seconds through Update instead of happening at once.
            StartDelayDontNeedUpdate();
        }

        private void StartDelayDontNeedUpdate() {
            HasDelayDontNeedUpdate = true;
            DelayDontNeedUpdateTime = 0.1f;
        }

        /// <summary>
        /// Countdown state read by Update; it is set only by StartDelayDontNeedUpdate and cleared
        /// by every InitAttributes overload.
        /// </summary>
        private bool HasDelayDontNeedUpdate = false;
        private float DelayDontNeedUpdateTime = 0f;

        void Update() {
            if (!HasDelayDontNeedUpdate) {
                return;
            }

            // Example: at 60 frames per second each step removes about 0.0167, so the close
            // happens around the sixth frame.
            DelayDontNeedUpdateTime -= Time.deltaTime;
            if (DelayDontNeedUpdateTime <= 0) {
                OnDontNeedUpdate();
                HasDelayDontNeedUpdate = false;
            }
        }

        void OnDestroyTimeUp()
        {
            OnDontNeedUpdate();
        }

        /// <summary>
        /// Stops collisions and movement, then hides the object and returns it to the pool
        /// immediately.
        /// </summary>
        void OnDontNeedUpdate()
        {
            SchedulerService.DisableCollision(Simulator);
            //將投射物自動放回cache池中
            ProjectileSimulator.StopUpdate();
            SetRendererObjectActive(false);
        }

        /// <summary>
        /// Only changes activation; hiding also hands the object back to the pool.
        /// </summary>
        void SetRendererObjectActive(bool pValue)
        {
            gameObject.SetActive(pValue);

            if (!pValue)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(gameObject);
            }
        }

        void OnDestroy()
        {
            DoSimulatorFinalization();
        }

        /// <summary>
        /// Used when the object is destroyed rather than pooled: unhooks collision and drops the
        /// timeout callback.
        /// </summary>
        void DoSimulatorFinalization()
        {
            if (Simulator != null)
            {
                SchedulerService.DisableCollision(Simulator);
                ProjectileSimulator.DestroyTimeUpCallback = null;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            //解決更換地圖SimulatorServie清空Simulator可能導致的空指針錯誤。
            //OnTriggerEnter比SimulatorService.ClearAll;慢被觸發。
            if (Simulator == null) return;

            // Contacts on layers the simulator ignores are dropped; escort targets go to
            // OnEscortTargetHitSkill, and other objects with a TrueSyncBaseBehaviour go to
            // OnCollision.
            if (Simulator.IgnoreCollisionLayer == null || !Simulator.IgnoreCollisionLayer.Contains((byte)other.gameObject.layer))
            {
                var otherEscortTargetCharacter = other.gameObject.GetComponent<EscortTargetCharacter>();
                if (otherEscortTargetCharacter != null)
                {
                    OnEscortTargetHitSkill(otherEscortTargetCharacter);
                    return;
                }

                var otherSimulator = other.gameObject.GetComponent<TrueSyncBaseBehaviour>();
                if (null != otherSimulator)
                {
                    OnCollision(otherSimulator);
                }
            }
        }

        /// <summary>
        /// Mirrors the character branch of OnCollision for escort targets, without the own-unit and
        /// vehicle checks; a valid target closes the projectile without running base collision
        /// handling.
        /// </summary>
        public void OnEscortTargetHitSkill(EscortTargetCharacter etc) {
            if (skillData == null)
                return;

            if (skillData.SpawnType == 2) return;

            // Trigger
            if (isPassive)
            {
                if (!passiveTrigger.Touched)
                {
                    passiveTrigger.Touch();
                    if (!string.IsNullOrEmpty(skillData.TriggerEffect))
                    {
                        SkillService.PerformTriggerEffects(gameObject.transform.position, skillData.TriggerTime.AsFloat(), skillData.TriggerEffect, null);
                    }
                    sphereCollider.enabled = false;
                    sphereCollider.isTrigger = false;
                }
                return;
            }
            // End

            var needClose = false;
            var otherController = etc;
            if (otherController != null)
            {
                // Camp is cast to byte for CheckIfTargetValid.
                byte otherCamp = (byte)otherController.Camp;

                if (SkillService.CheckIfTargetValid(camp, otherCamp, skillData.SkillTarget))
                {
                    needClose = true;
                    SkillService.CheckAndApplyEffects(owner.Id, camp, otherController, otherController.transform.position, skillData, effectDataList);

                    if (!string.IsNullOrEmpty(skillData.HitEffectSpawner))
                    {
                        SkillService.PerformHitEffects(owner.Id, otherController, transform.position, skillData);
                    }

                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DebugCharacter")
                    {
                        SkillService.CheckAndApplyEffects(owner.Id, camp, null, transform.position, skillData, effectDataList);
                    }
                }
            }

            if (needClose)
            {
                OnDontNeedUpdate();
            }
        }
    }
}
