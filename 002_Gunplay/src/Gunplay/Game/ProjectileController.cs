/*
 * Drives a pooled bullet fired by a character or a vehicle. One of the InitAttributes overloads
 * copies attack, hit chance, speed, range and camp layers from the shooter. StartFlight then
 * places the round and starts its simulator, and each Update casts a ray over the segment moved
 * since the last frame; on a hit, OnCollision resolves damage or effects. Ray hits, simulator
 * collisions and the range timeout all end through OnDontNeedUpdate, which stops the simulator and
 * shortly afterwards deactivates the object and returns it to the pool.
 */
using System;
using System.Collections.Generic;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;
using Gunplay.Data;

// 炸弹管理中心
namespace Gunplay.Game {
	public class ProjectileController : TrueSyncBaseBehaviour {
		// 炸弹状态变化的模拟器
		private ProjectilePhysicalSimulator ProjectileSimulator = null;
		/// <summary>
		/// Damage passed to WasWounded and WasHit when a hit roll succeeds.
		/// </summary>
		private int projectileAtk = 0;
        /// <summary>
        /// Hit chance compared against a roll from 0 to 1; for characters the target's Dodge is
        /// subtracted first.
        /// </summary>
        private FP projectileHit = 0f;
        /// <summary>
        /// Null for vehicle-fired rounds, which turns off the weapon-type effects and the area
        /// splash.
        /// </summary>
        private CharacterUnit ownerUnit;
        /// <summary>
        /// Start of the segment tested by the next raycast; Update moves it to nowPosition after
        /// each check, so consecutive frames cover the path without gaps.
        /// </summary>
        private Vector3 previousPosition;
		private Vector3 nowPosition;
		/// <summary>
		/// Kept normalized and used as the ray direction, while the ray length comes from the
		/// distance between the two positions.
		/// </summary>
		public Vector3 transDirection;
		private Ray ray = new Ray();
		[HideInInspector]
		public TrailRenderer trailRenderer = null;
		[HideInInspector]
		public LineRenderer lineRenderer = null;
		/// <summary>
		/// Point on the shooter used as the start of the muzzle check in CheckCharToWeapRay.
		/// </summary>
		private Transform CharWaistAnchor = null;
		private Transform CharWaistAnchorToPInitPos = null; //紀錄子彈射出點的transform
		/// <summary>
		/// Reset to true before the muzzle check and set to false whenever a ray hit is resolved.
		/// </summary>
		public bool Spark = true;
		/// <summary>
		/// Set per camp in InitCollisionInformation so rays only hit the opposing camp and
		/// obstacles.
		/// </summary>
		private int RaycastLayerMask;

		/// <summary>
		/// True while the simulator is moving the round; it reads ProjectileSimulator, so
		/// OnInitialization must have run first.
		/// </summary>
		public bool UpdateType {
			get {
				return this.ProjectileSimulator.IsUpdate;
			}
		}

		/// <summary>
		/// Looks the renderers up once; only the trail is looked up again in OnInitialization.
		/// </summary>
		void Awake() {
            this.trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();
            this.lineRenderer = gameObject.GetComponentInChildren<LineRenderer>();
        }

		// 初始化角色資料
		public override void OnInitialization() {
            if (null == trailRenderer)
            {
                trailRenderer = gameObject.GetComponentInChildren<TrailRenderer>();
            }
            // Creates the simulator at the current position and registers it with StateTracker;
            // InitAttributes calls this only while no simulator exists, so a pooled round keeps
            // one simulator across reuses.
            Simulator = new ProjectilePhysicalSimulator(name, tsTransform.position);
			Simulator.SetClassOwner(this);
			ProjectileSimulator = (ProjectilePhysicalSimulator)Simulator;
			// Reaching the auto-destroy distance ends the round the same way a hit does.
			ProjectileSimulator.DestroyTimeUpCallback = this.OnDestroyTimeUp;
			StateTracker.AddTracking(ProjectileSimulator);

			// Starts hidden; hiding also hands the object back to the pool until it is fired.
			SetRendererObjectActive(false);
		}

        // 初始化子彈屬性，主要是透過設母體目標角色的CharacterInputController做交互讀取而得。
        // 目標角色CharacterInputController從佔有身上的持玩家身上的的實例訊息讀取而來。
        public void InitAttributes(TSVector pInitPos, CharacterUnit pUnit, CharacterInputController inputController) {
            // 初始化
            if (this.ProjectileSimulator == null) {
                this.OnInitialization();
            }

            // Get owner and camp
            this.owner = inputController.owner;
			this.camp = inputController.camp;

            // The waist anchor and the weapon transform bound the muzzle check done when the round
            // is fired.
            this.CharWaistAnchor = inputController.StateController.WaistAnchor;
            this.CharWaistAnchorToPInitPos = inputController.WeaponController.WeaponReference.transform;

            // 取得目標角色的單位屬性。
			this.projectileAtk = pUnit.Atk;
            this.projectileHit = pUnit.Hit;
            this.ownerUnit = pUnit;
            this.ProjectileSimulator.SetSpeed(pUnit.WeaponData.ProjectileSpd);
            // Range is measured from pInitPos, so the round ends after ProjectileDistance units of
            // travel from there.
            this.ProjectileSimulator.SetAutoDestroyDistance(pInitPos, pUnit.WeaponData.ProjectileDistance);

			InitCollisionInformation();
		}

        // 除了目標物件為角色之外，其他的設定與角色一致。
		public void InitAttributes(TrueSync.TSVector pInitPos, VehicleController pVehicleController) {
			if (this.ProjectileSimulator == null) {
                this.OnInitialization();
            }
			
            this.owner = pVehicleController.owner;
            this.camp = pVehicleController.camp;
            // For vehicles the rotating root plays the role of the waist anchor.
            this.CharWaistAnchor = pVehicleController.VehicleReference.rotateRoot;
            this.CharWaistAnchorToPInitPos = pVehicleController.VehicleReference.weaponReference.transform;
			
			this.projectileAtk = pVehicleController.StaticVehicleData.Atk;
            // Fixed hit value for vehicle rounds; against rolls drawn from 0 to 1 it succeeds
            // unless a dodge of more than 9 is subtracted.
            this.projectileHit = 10;
            // With no unit, OnCollision skips the weapon-type effects and HitOrMiss skips the area
            // splash.
            this.ownerUnit = null;
            this.ProjectileSimulator.SetSpeed(pVehicleController.StaticVehicleData.ProjectileSpd);
            this.ProjectileSimulator.SetAutoDestroyDistance(pInitPos, pVehicleController.StaticVehicleData.ProjectileDistance);

			InitCollisionInformation();
		}

		/// <summary>
		/// Puts the round on its camp's projectile layer and makes the simulator ignore both
		/// projectile layers and the shooter's own camp. It also limits rays to the other camp plus
		/// obstacles. For a camp other than 0 or 1, the layer and mask keep their earlier values.
		/// </summary>
		private void InitCollisionInformation() {
			this.Simulator.ResetIgnoreCollisionLayer();
			this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_0");
			this.Simulator.SetIgnoreCollisionLayer("PROJECTILE_1");
			if (this.camp == 0) {
				this.Simulator.SetLayer("PROJECTILE_0");
				gameObject.layer = LayerMask.NameToLayer("PROJECTILE_0");
				this.Simulator.SetIgnoreCollisionLayer("CAMP_0");
				RaycastLayerMask = LayerMask.GetMask("CAMP_1", "OBSTACLE");
			} else if (this.camp == 1) {
				this.Simulator.SetLayer("PROJECTILE_1");
				gameObject.layer = LayerMask.NameToLayer("PROJECTILE_1");
				this.Simulator.SetIgnoreCollisionLayer("CAMP_1");
				RaycastLayerMask = LayerMask.GetMask("CAMP_0", "OBSTACLE");
			}

			CharacterCreator.InitializeForSingle(gameObject);
		}

		/* StartFlight
		 * Start to move
		 * pStartPosition: Projectile initial position
		 * fDirection: Direction while projectile generate
		 */
		public void StartFlight(TSVector pStartPosition, TSVector pFlightDirection) {
			// Set initial state
			transform.position = pStartPosition.ToVector();
			
			// Recorded before the muzzle check, which overwrites both positions.
			this.previousPosition = this.tsTransform.position.ToVector();
			this.transDirection = pFlightDirection.ToVector(); 

			// Set direction
			this.transDirection.Normalize();
			this.ProjectileSimulator.SetNewPosition(pStartPosition);
			this.ProjectileSimulator.SetFlightDirection(pFlightDirection);
			
			// 架設好之後開始更新
			this.ProjectileSimulator.StartUpdate();
			SetRendererObjectActive(true);
       
            // 開始射線碰撞
			SchedulerService.EnableCollision(this.ProjectileSimulator);
			// Runs after collision is enabled; it leaves previousPosition at the waist anchor, so
			// the first Update's ray starts from the shooter's body rather than the muzzle.
			CheckCharToWeapRay();
		}

		/// <summary>
		/// Resolves a contact from the simulator or from a ray hit. Characters get a hit roll
		/// through HitOrMiss, plus an area effect for weapon types 6 and 8. Vehicles get their own
		/// roll against projectileHit with no dodge, and obstacles get a wall-hit effect chosen by
		/// weapon type. Any non-null contact then stops the round.
		/// </summary>
		public override void OnCollision(PhysicalSimulator pOther) {
            base.OnCollision(pOther);
            if(pOther == null)
                return;
            CharacterInputController otherCharController = pOther.ClassOwner as CharacterInputController;
            // Called before the type checks; it returns at once when the other is not a character.
            this.HitOrMiss(otherCharController);
            if (otherCharController != null) { 
                // 這邊是ProjectileController中自己寫的碰撞。
                // 上一層的class就不會做了。
				if (ownerUnit != null) {
					// Type6: GrenadeLauncher
					// Type8: RPG
					if (this.ownerUnit.WeaponData.Type == 6) {
						// The effect name comes from config text and is played at the target's
						// waist anchor.
						ConfigData configData = ConfigDataManager.Instance.Find("Weapon_Type6_Effect");
						var extension = GameObjectHolder.Instance.GetNextProjectilesAOECacheObject(configData.Text);
						extension.Play(otherCharController.StateController.WaistAnchor.position);
					} else if (this.ownerUnit.WeaponData.Type == 8) {
						ConfigData configData = ConfigDataManager.Instance.Find("Weapon_Type8_Effect");
						var extension = GameObjectHolder.Instance.GetNextProjectilesAOECacheObject(configData.Text);
						extension.Play(otherCharController.StateController.WaistAnchor.position);
					}
				}
            } else if (pOther is VehicleSimulator) {
				VehicleController vehicleController = (pOther as VehicleSimulator).ClassOwner as VehicleController;
				if (vehicleController.VehicleReference.vehicleHitEffect != null) {
					GameObject go = GameObjectHolder.Instance.GetNextSkillHitCacheObject(vehicleController.VehicleReference.vehicleHitEffect.name);
					go.transform.position = this.transform.position;
				}
				// Example: with projectileHit 0.8, a roll of 0.5 damages the vehicle by
				// projectileAtk, while a roll of 0.9 does nothing.
				FP pBulletHit = this.projectileHit;
                FP hitChance = TSRandom.Range(0f, 1f);
				if (hitChance <= pBulletHit) {
					vehicleController.WasHit(this.projectileAtk);
				}
			} else if (pOther is ObstacleSimulator) {
				ParticleSystemExtension extension = null;
				if (this.ownerUnit != null) {
					if (this.ownerUnit.WeaponData.Type == 6) {
						extension = GameObjectHolder.Instance.GetNextGrenadeLauncherHitWallCacheObject();
					} else if (this.ownerUnit.WeaponData.Type == 8) {
						extension = GameObjectHolder.Instance.GetNextRPGHitWallCacheObject();
					} else {
						extension = GameObjectHolder.Instance.GetNextBulletHitWallCacheObject();
					}
				} else {
					extension = GameObjectHolder.Instance.GetNextBulletHitWallCacheObject();
				}
				// Played at the round's own position.
				extension.Play(base.transform.position);
			}
			
			// 當子彈時間結束時會關閉它的更新，之後會回到LocalPool
			OnDontNeedUpdate();
		}

        /// <summary>
        /// Applies one hit roll to the struck character. When the owner's weapon has AtkAOE above
        /// zero, each living, active ally of that character within AtkAOE of it gets a separate
        /// roll.
        /// </summary>
        public void HitOrMiss(CharacterInputController otherCharController) {
            if (otherCharController==null)
                return;
            Action<CharacterInputController> hitMethod = (controller) => {
                // Dead or inactive targets take no roll and raise no miss event.
                if (controller.IsDead || !controller.gameObject.activeSelf) {
                    return;
                }

                FP dodgeChance = controller.Unit.Dodge;
                // Example: projectileHit 0.9 and Dodge 0.2 give 0.7; a roll of 0.5 wounds the
                // target for projectileAtk, while 0.8 raises a fire-miss event at the hit
                // position.
                FP hitChance = this.projectileHit - dodgeChance;
                FP hitRand = TSRandom.Range(0f, 1f);
                TSVector hitPos = controller.StateController.GetHitPosition().ToTSVector();
                if (hitRand <= hitChance) {
                    controller.WasWounded(hitPos, this.projectileAtk, ownerUnit);
                } else {
                    EventCenter.Notify(GameEvent.GAME_PLAY_FIRE_MISS, new FireMissEventData(controller.StateController.GetHitPosition()));
                }
            };
            hitMethod(otherCharController);
            // Vehicle rounds have no ownerUnit and never splash.
            if (this.ownerUnit == null || this.ownerUnit.WeaponData.AtkAOE <= 0)
                return;
            List<CharacterInputController> list = TrueSyncHolder.Instance.GetAlivePartnersList(otherCharController.camp);
            for (int i = 0; i < list.Count; i++) {
                CharacterInputController controller = list[i];
                // The primary target is skipped because it already rolled above.
                if (controller.IsDead || !controller.gameObject.activeSelf || controller == otherCharController) {
                    continue;
                }
                if (controller.transform.position.IsClosest(otherCharController.transform.position, this.ownerUnit.WeaponData.AtkAOE.AsFloat())) { 
                    hitMethod(controller);
                }
            }
        }

		void OnDestroyTimeUp() {
			OnDontNeedUpdate();
		}

		/// <summary>
		/// Stops collisions and movement at once but hides the object 0.075 seconds later through
		/// Invoke, so the trail or line stays visible briefly after the hit.
		/// </summary>
		void OnDontNeedUpdate() {
			SchedulerService.DisableCollision(Simulator);
			ProjectileSimulator.StopUpdate();
            Invoke("DelayHideRenderer", 0.075f);
        }

        private void DelayHideRenderer()
        {
            SetRendererObjectActive(false);
        }

		/// <summary>
		/// Clears the trail, or empties the line when there is no trail, on both show and hide, so
		/// a reused round does not draw a streak from its previous position; hiding also returns
		/// the object to the pool.
		/// </summary>
		void SetRendererObjectActive(bool pValue) {
			gameObject.SetActive(pValue);
			if (null != this.trailRenderer) {
				this.trailRenderer.Clear();
			} else if (null != this.lineRenderer) {
				this.lineRenderer.positionCount = 0;
			}

			if (!pValue) 
			{
				GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(this.gameObject);
			}
		}

		void OnDestroy() {
			DoSimulatorFinalization();
		}

		/// <summary>
		/// Used when the object is destroyed rather than pooled: unhooks it from the collision
		/// scheduler and drops the timeout callback.
		/// </summary>
		void DoSimulatorFinalization() {
			if (Simulator != null) {
				SchedulerService.DisableCollision(Simulator);
				ProjectileSimulator.DestroyTimeUpCallback = null;
			}
		}

		/// <summary>
		/// Runs only while the simulator is updating; each frame tests the segment from the last
		/// recorded position to the current synced position.
		/// </summary>
		void Update() {
            if (this.ProjectileSimulator == null) {
                return;
            }
            if (!this.ProjectileSimulator.IsUpdate) {
                return;
            }
            this.nowPosition = this.tsTransform.position.ToVector();
            CheckProjectileHit();
			previousPosition = nowPosition;
		}

		// Check the distance from character to weapon, advoiding reflection collision bug.	
		public void CheckCharToWeapRay() {
			this.Spark = true;
			if (this.CharWaistAnchor == null) {
				return;
			}

			this.previousPosition = CharWaistAnchor.position;

			this.nowPosition = this.CharWaistAnchorToPInitPos.position;//原本武器這邊是持槍口的位置，改為使用子彈起始的位置探測
			CheckProjectileHit();
		}

		/// <summary>
		/// On a hit, the round stops, snaps to the hit point and passes the struck object's
		/// behaviour to OnCollision; an EscortTargetCharacter on the same collider also receives
		/// the hit value and attack.
		/// </summary>
		private void CheckProjectileHit() {
			RayHit(previousPosition, transDirection, nowPosition, (phit) => {
				OnDontNeedUpdate();
				tsTransform.position = phit.point.ToTSVector();
				// Collider could be character or obstacles
				var control = phit.collider.gameObject.GetComponent<TrueSyncBaseBehaviour>();
				if (null != control) {
					OnCollision(control);
				}
                var tgt = phit.collider.gameObject.GetComponent<EscortTargetCharacter>();
                if (null != tgt) {
                    tgt.WhenAttacked(projectileHit, projectileAtk);
                }
                Spark = false;
			});
		}

		/// <summary>
		/// The ray length is the distance between the two points, but its direction is the given
		/// vector, so the test follows transDirection; only the first hit within RaycastLayerMask
		/// reaches the callback.
		/// </summary>
		private void RayHit(Vector3 pBeginPos, Vector3 direction, Vector3 pEndPos, Action<RaycastHit> HitCallback) {
			Ray ray = new Ray();
			ray.origin = pBeginPos;
			ray.direction = direction;
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Vector3.Distance(pBeginPos, pEndPos), RaycastLayerMask)) {
				HitCallback(hit);
			}
		}

		/// <summary>
		/// Hides and pools the round directly, without touching the simulator or the collision
		/// scheduler.
		/// </summary>
		public void Recycle() {
			SetRendererObjectActive(false);
		}

		/// <summary>
		/// Normalizes the direction used by later raycasts; the simulator's own flight direction is
		/// not changed here.
		/// </summary>
		public void SetTransDirection(TrueSync.TSVector pFlightDirection) {
			this.transDirection = pFlightDirection.ToVector();
			this.transDirection.Normalize();
		}
	}
}
