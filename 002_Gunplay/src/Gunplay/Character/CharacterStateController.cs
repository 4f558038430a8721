/*
 * Drives a character's Animator and the pooled helper objects attached to it: shadow, lock marker,
 * carried bag, player mark and attack-range ring. Each animation state is mirrored in a bool
 * field, so Play and Stop calls set the Animator parameter only on a real change, while several
 * calls also force a state to restart on fixed layers through Animator.Play. Helpers come from
 * GameObjectHolder's pool and go back through the matching Hide or Stop call or in OnDestroy.
 * Carry, reload and death interact: carry and reload cancel running and attacking, reload is
 * refused while carrying, StopReload resumes carry, Dead clears everything else first, and Revive
 * returns the layers to Idle.
 */
using EvtaRio.Library;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.Game;
using UnityEngine;
using UnityEngine.AI;

using TrueSync;
using Phase = Gunplay.DataTransferObject.MatchCharacterData.ActionPhase;

namespace Gunplay.Character
{
    public class CharacterStateController : MonoBehaviour
    {
        /// <summary>
        /// Height above the owner's origin at which the lock marker and player mark are placed.
        /// </summary>
        private const float GROUND_OBJECT_Y_OFFSET = 0.01f;

        private const string RUN_PARAMETER = "Run";
        private const string ATTACK_PARAMETER = "Attack";
        private const string CARRY_PARAMETER = "Carry";
        private const string IDLE_PARAMETER = "Idle";
        private const string DEATH_PARAMETER = "Death";

        /// <summary>
        /// Used as the Animator bool parameter, as the forced state name, and as the text matched
        /// in clip names to size the reload speed.
        /// </summary>
        public const string RELOAD = "Reload";

        public Transform HeadAnchor;
        public Transform WaistAnchor;
        public Transform RightShoulderAnchor;
        public Transform RightWeaponAnchor;

        [SerializeField]
        private bool AnimatorRun;
        [SerializeField]
        private bool AnimatorAttack;
        [SerializeField]
        private bool AnimatorCarry;
        [SerializeField]
        private bool AnimatorDeath;
        [SerializeField]
        private bool AnimatorReload;

        /// <summary>
        /// Starts true and is applied to the carried bag whenever the bag is created or the flag
        /// changes.
        /// </summary>
        private bool IsOtherObjectVisible = true;

        private Animator CharacterAnimator;

        private GameObject KidnappedBag;
        private GameObject GroundTarget;
        private GameObject PlayerMark;
        private GameObject PlayerAtkRange;
        private GameObject Shadow;

        public bool IsCarry { get { return AnimatorCarry; } }

        public Transform CameraFollowAnchor { get; private set; }

        void Awake()
        {
            // The camera anchor copies WaistAnchor's local position before WaistAnchor is moved to
            // the spine bone below, so it keeps the prefab's original waist offset. WaistAnchor
            // must be assigned in the prefab for this line to work.
            GameObject follow_anchor = new GameObject("CameraFollowAnchor");
            CameraFollowAnchor = follow_anchor.transform;
            CameraFollowAnchor.SetParent(transform, false);
            CameraFollowAnchor.localPosition = WaistAnchor.localPosition;

            CharacterAnimator = GetComponentInChildren<Animator>();

            var bone = transform.FindBone("Bip001 Spine1");
            if (null != bone)
            {
                // The waist anchor is set to the spine bone's offset from the character root plus
                // 0.4 up; a bone 1.0 above the root gives a local y of 1.4.
                WaistAnchor.localPosition = new Vector3(bone.transform.position.x - gameObject.transform.position.x, bone.transform.position.y - gameObject.transform.position.y + 0.4f, bone.transform.position.z - gameObject.transform.position.z);
            }

            if (GameObjectHolder.Instance.ObjectPool != null)
            {
                // SetParent keeps world position by default, so the shadow stays where the pool
                // left it rather than snapping to this character's origin.
                Shadow = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.GroundShadowName);
                Shadow.transform.SetParent(transform);
            }
        }

        void OnDestroy()
        {
            // Each pooled helper is detached before it is returned, so it is not torn down with
            // this hierarchy. If there is no pool, nothing is returned.
            if (GameObjectHolder.Instance.ObjectPool != null)
            {
                if (null != GroundTarget)
                {
                    GroundTarget.transform.SetParent(null);
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(GroundTarget);

                    GroundTarget = null;
                }

                if (null != KidnappedBag)
                {
                    KidnappedBag.transform.SetParent(null);
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(KidnappedBag);

                    KidnappedBag = null;
                }

                if (PlayerMark != null)
                {
                    PlayerMark.transform.SetParent(null);
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(PlayerMark);

                    PlayerMark = null;
                }

                if (PlayerAtkRange != null)
                {
                    PlayerAtkRange.transform.SetParent(null);
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(PlayerAtkRange);

                    PlayerAtkRange = null;
                }

                if (Shadow != null)
                {
                    Shadow.transform.SetParent(null);
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(Shadow);

                    Shadow = null;
                }
            }
        }

        public Vector3 GetHitPosition()
        {
            // Picks a random point within radius 1 of the waist anchor in the world XY plane, with
            // no Z offset.
            Vector2 randomPosition = Random.insideUnitCircle * 1.0f;
            return WaistAnchor.position + new Vector3(randomPosition.x, randomPosition.y, 0);
        }

        #region AI

        /// <summary>
        /// One marker is taken from the pool on first lock and reused for later targets. It is
        /// parented to the target, but its footprint comes from this character's NavMeshObstacle
        /// size, or 7 by 7 when there is none.
        /// </summary>
        public void Locked(CharacterInputController target)
        {
            if ((null == GroundTarget) && (null != GameObjectHolder.Instance.ObjectPool))
            {
                GroundTarget = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.GroundTargetName);
            }

            if (null == GroundTarget)
            {
                return;
            }

            GroundTarget.SetActive(true);
            GroundTarget.transform.SetParent(target.transform);
            GroundTarget.transform.localPosition = new Vector3(0.0f, GROUND_OBJECT_Y_OFFSET, 0.0f);
            NavMeshObstacle pNavMeshObstacle = gameObject.GetComponentInChildren<NavMeshObstacle>();
            if (pNavMeshObstacle != null)
            {
                GroundTarget.transform.localScale = new Vector3(pNavMeshObstacle.size.x, 0.1f, pNavMeshObstacle.size.z);
            }
            else
            {
                GroundTarget.transform.localScale = new Vector3(7.0f, 0.1f, 7.0f);
            }

            // Disabling and then re-enabling LockAnimation fires its OnDisable and OnEnable
            // callbacks on every lock, even when the component was already enabled.
            GroundTarget.GetComponent<LockAnimation>().enabled = false;
            GroundTarget.GetComponent<LockAnimation>().enabled = true;

            // With more than one player, the marker's layer comes from GetLayerMask for the parent
            // CharacterInputController's index, so the parent must carry that component.
            if (MatchData.Instance.PlayerCount > 1 && gameObject.transform.parent != null)
            {
                var pInputController = gameObject.transform.parent.gameObject.GetComponent<CharacterInputController>();
                GroundTarget.layer = MultiplayGame.Instance.GetLayerMask(pInputController.ControllerIndex);
            }
        }

        public void Unlocked()
        {
            // The marker is only hidden and detached here; it stays held for the next lock and
            // goes back to the pool in OnDestroy.
            if (null != GroundTarget)
            {
                GroundTarget.transform.parent = null;
                GroundTarget.SetActive(false);
            }
        }
        #endregion

        #region Run

        public void PlayRun()
        {
            // The flag check skips redundant SetBool calls; the run state changes only when the
            // flag does.
            if (AnimatorRun)
            {
                return;
            }

            AnimatorRun = true;
            CharacterAnimator.SetBool(RUN_PARAMETER, true);
        }

        public void StopRun()
        {
            if (!AnimatorRun)
            {
                return;
            }

            AnimatorRun = false;
            CharacterAnimator.SetBool(RUN_PARAMETER, AnimatorRun);
        }
        #endregion

        #region Weapon
        public void PlayAttack()
        {
            // The Attack bool is set once per attack streak, but the state below restarts on every
            // call so each shot replays from its start.
            if (!AnimatorAttack)
            {
                AnimatorAttack = true;
                CharacterAnimator.SetBool(ATTACK_PARAMETER, true);
            }

            // StopReload calls PlayCarry when carrying, and PlayCarry calls StopAttack, so
            // attacking while carrying clears the Attack flag just set, though the forced Attack
            // states still play.
            StopReload();

            // 강제로 동작시키는 방법으로
            CharacterAnimator.Play(ATTACK_PARAMETER, 1, 0.0f); //RightArm
            CharacterAnimator.Play(ATTACK_PARAMETER, 3, 0.0f); //BothArms
        }

        public void StopAttack()
        {
            if (!AnimatorAttack)
            {
                return;
            }

            AnimatorAttack = false;
            CharacterAnimator.SetBool(ATTACK_PARAMETER, AnimatorAttack);
        }

        public void PlayCarry()
        {
            // Carrying always cancels running and attacking, even when carry is already on.
            StopRun();
            StopAttack();

            if (!AnimatorCarry)
            {
                AnimatorCarry = true;

                if (AnimatorReload)
                    StopReload();

                CharacterAnimator.SetBool(CARRY_PARAMETER, true);

                // Every child of the weapon anchor is hidden here; StopCarry reactivates all of
                // them, including any that were inactive before.
                for (int i = 0; i < RightWeaponAnchor.transform.childCount; i++)
                {
                    RightWeaponAnchor.transform.GetChild(i).gameObject.SetActive(false);
                }

            }

            // The bag is fetched only when none is held, so repeated calls, such as those from
            // StopReload, never stack bags.
            if (null == KidnappedBag && null != GameObjectHolder.Instance.ObjectPool)
            {
                KidnappedBag = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.BagName);
                KidnappedBag.transform.SetParent(RightShoulderAnchor);

                KidnappedBag.transform.localPosition = Vector3.zero;
                KidnappedBag.transform.localRotation = new Quaternion(0, -0.7f, 0.7f, 0);

                if (gameObject.transform.parent != null)
                {
                    var pInputController = gameObject.transform.parent.gameObject.GetComponent<CharacterInputController>();

                    // The hostage's BasedStateController is cast to LeaderStateController, so
                    // GetHostage must return a hostage whose controller has that type.
                    var leader = pInputController.GetHostage().BasedStateController as LeaderStateController;

                    //animator
                    if (!leader.PlayAnimationType)
                    {
                        KidnappedBag.GetComponentInChildren<Animator>().enabled = false;
                    }
                }

                // Applies the current SetOtherObjectVisible choice to the new bag.
                UpdateOtherObjectVisible();
            }
        }

        public void StopCarry()
        {
            if (AnimatorCarry)
            {
                AnimatorCarry = false;
                CharacterAnimator.SetBool(CARRY_PARAMETER, false);

                for (int i = 0; i < RightWeaponAnchor.transform.childCount; i++)
                {
                    RightWeaponAnchor.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

            if (KidnappedBag != null && GameObjectHolder.Instance.ObjectPool != null)
            {
                // The bag is reactivated before it goes back to the pool, undoing any hiding done
                // through SetOtherObjectVisible.
                KidnappedBag.SetActive(true);
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(KidnappedBag);

                KidnappedBag = null;
            }
        }
        #endregion

        #region Death
        public void Dead()
        {
            // StopReload runs before StopCarry: if it resumes carry through PlayCarry, StopCarry
            // then clears that carry and returns the bag before Death is forced on layers 1 to 4.
            Unlocked();

            StopReload();
            StopRun();
            StopAttack();
            StopCarry();

            if (!AnimatorDeath)
            {
                AnimatorDeath = true;
                CharacterAnimator.SetBool(DEATH_PARAMETER, true);
            }

            CharacterAnimator.Play(DEATH_PARAMETER, 1, 0.0f);
            CharacterAnimator.Play(DEATH_PARAMETER, 2, 0.0f);
            CharacterAnimator.Play(DEATH_PARAMETER, 3, 0.0f);
            CharacterAnimator.Play(DEATH_PARAMETER, 4, 0.0f);

            // The shadow stays hidden until Revive.
            SetShadowVisible(false);
        }

        public void Revive()
        {
            // Revive does not restore running, attacking or carrying; it only clears the Death and
            // Reload flags and restarts Idle on layers 1 to 4.
            if (AnimatorDeath)
            {
                AnimatorDeath = false;
                CharacterAnimator.SetBool(DEATH_PARAMETER, false);
            }
            if (AnimatorReload)
            {
                AnimatorReload = false;
                CharacterAnimator.SetBool(RELOAD, false);
            }

            CharacterAnimator.Play(IDLE_PARAMETER, 1, 0.0f);
            CharacterAnimator.Play(IDLE_PARAMETER, 2, 0.0f);
            CharacterAnimator.Play(IDLE_PARAMETER, 3, 0.0f);
            CharacterAnimator.Play(IDLE_PARAMETER, 4, 0.0f);

            SetShadowVisible(true);
        }
        #endregion
        
        public void SetShadowVisible(bool pVisible)
        {
            // Does nothing when no pool existed at Awake, since the shadow was never created.
            if (Shadow == null) return;
            Shadow.SetActive(pVisible);
        }

        public void ShowPlayerMark(byte pPlayerId)
        {
            // Only the first call creates the mark; later calls leave it unchanged until
            // HidePlayerMark releases it.
            if (PlayerMark == null && GameObjectHolder.Instance.ObjectPool != null)
            {
                PlayerMark = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.PlayerMarkName);
                PlayerMark.transform.SetParent(transform);
                PlayerMark.transform.localPosition = new Vector3(0.0f, GROUND_OBJECT_Y_OFFSET, 0.0f);
                if (MatchData.Instance.PlayerCount > 1 && gameObject.transform.parent != null)
                {
                    var pInputController = gameObject.transform.parent.gameObject.GetComponent<CharacterInputController>();
                    PlayerMark.layer = MultiplayGame.Instance.GetLayerMask(pInputController.ControllerIndex);
                }
            }
        }

        public void HidePlayerMark()
        {
            if (PlayerMark != null && GameObjectHolder.Instance.ObjectPool != null)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(PlayerMark);
                PlayerMark = null;
            }
        }

        public void ShowPlayerAtkRange(FP atkR)
        {
            if (PlayerAtkRange == null && GameObjectHolder.Instance.ObjectPool != null)
            {
                PlayerAtkRange = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(GameObjectHolder.PlayerAtkRangeName);
                // Parenting with worldPositionStays false makes the values below local offsets
                // from this character.
                PlayerAtkRange.transform.SetParent(transform, false);
                PlayerAtkRange.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
                // The ring is scaled to the diameter, so a radius of 3 gives (6, 6, 0). The radius
                // applies only when the ring is created; a new radius takes effect after
                // HidePlayerAtkRange and another Show.
                PlayerAtkRange.transform.localScale = new Vector3(atkR.AsFloat() + atkR.AsFloat(), atkR.AsFloat() + atkR.AsFloat(), 0);
                if (MatchData.Instance.PlayerCount > 1 && gameObject.transform.parent != null)
                {
                    var pInputController = gameObject.transform.parent.gameObject.GetComponent<CharacterInputController>();
                    PlayerAtkRange.layer = MultiplayGame.Instance.GetLayerMask(pInputController.ControllerIndex);
                }
            }
        }

        public void HidePlayerAtkRange()
        {
            if (PlayerAtkRange != null && GameObjectHolder.Instance.ObjectPool != null)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(PlayerAtkRange);
                PlayerAtkRange = null;
            }
        }

        public void SetOtherObjectVisible(bool pVisible)
        {
            // The flag is stored so that a bag created later by PlayCarry also picks it up.
            IsOtherObjectVisible = pVisible;
            UpdateOtherObjectVisible();
        }

        private void UpdateOtherObjectVisible()
        {
            if (KidnappedBag != null)
            {
                KidnappedBag.SetActive(IsOtherObjectVisible);
            }
        }

        public void PlayReload(float reTime)
        {
			// Reload is ignored while already reloading or while carrying.
			if (AnimatorReload) return;

            if (AnimatorCarry) return;

            StopRun();
            StopAttack();

            if (!AnimatorReload)
            {
                AnimatorReload = true;
                CharacterAnimator.SetBool(RELOAD, true);
            }

            // Reload is forced on layers 1 and 3, and Update(0) applies that at once so the clip
            // query below sees the Reload clip instead of the previous one.
            CharacterAnimator.Play(RELOAD, 1, 0.0f);
            CharacterAnimator.Play(RELOAD, 3, 0.0f);

            CharacterAnimator.Update(0);

            AnimatorClipInfo[] clipinfo;
            // The clip is read from whichever of layers 1 and 3 has the larger weight; on a tie,
            // layer 3 is used.
            if (CharacterAnimator.GetLayerWeight(1) > CharacterAnimator.GetLayerWeight(3))
                clipinfo = CharacterAnimator.GetCurrentAnimatorClipInfo(1);
            else
                clipinfo = CharacterAnimator.GetCurrentAnimatorClipInfo(3);

            float finalTime = 0f;
            // Only clips whose name contains "Reload" count, and the last match wins; with no
            // match, finalTime stays 0 and ReloadTime becomes 0.
            foreach (var item in clipinfo)
            {
                if (item.clip.name.Contains(RELOAD))
                    finalTime = item.clip.length;
            }
            // ReloadTime is set as clip length over the requested duration, so a 2-second clip
            // with reTime 1 gives 2, meaning it plays twice as fast and ends in time.
            CharacterAnimator.SetFloat("ReloadTime", finalTime / reTime);
            CharacterAnimator.Update(0);

            // Any pending StopReload is cancelled first, so only the latest reload's timer fires.
            // Invoke finds the method by its name string, so renaming StopReload would break this
            // without a compile error.
            CancelInvoke("StopReload");
            Invoke("StopReload", reTime);
        }

        public void StopReload()
        {
            if (AnimatorReload)
            {
                AnimatorReload = false;
                CharacterAnimator.SetBool(RELOAD, false);
            }

            // When carry is on, PlayCarry only makes sure the bag is present, since its
            // flag-guarded block is skipped.
            if (AnimatorCarry)
                PlayCarry();
        }

        public Animator GetCharacterAnimator()
        {
            return CharacterAnimator;
        }

        public GameObject GetShadow()
        {
            return Shadow;
        }
    }

    /// <summary>
    /// Adds three flags to the base controller, all true by default; PlayCarry reads
    /// PlayAnimationType to decide whether the carried bag keeps its Animator enabled.
    /// </summary>
    public class LeaderStateController : BasedStateController
    {
        public bool SayType = true;
        public bool ReturnStartPosType = true;
        public bool PlayAnimationType = true;
    }
}
