/*
 * Drives a character's weapon inside the lockstep simulation. The first initialization creates a
 * WeaponPhysicalSimulator and wires its callbacks to the fire, reload and ammo handlers here. On
 * the input pass, the player path reads the fire button and writes the player number and any
 * focused enemy into synced input, while the AI path only turns the character toward its target.
 * On the synced update, the player path reads that number back and the AI path uses the AI attack
 * flag; both feed Simulator.SyncInput. A successful shot starts the Fire coroutine, which spawns a
 * pooled projectile and, for camp 0, schedules an auto reload that Update counts down on frame
 * time. HUD output goes to the multiplayer view when the match has more than one player, else to
 * the single-player GameHUD.
 */
using System;
using System.Collections;
using TrueSync;
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.UI;
using UnityEngine;

namespace Gunplay.Game
{
    public class WeaponInputController : TrueSyncBaseBehaviour
    {
        /// <summary>
        /// Character that owns this weapon; its Unit supplies the weapon data, upgrades and status
        /// effects read throughout.
        /// </summary>
        [SerializeField]
        CharacterInputController WeaponOwner;
        [SerializeField]
        AudioSource FireAudioSource;
        /// <summary>
        /// Set in InitStaticData as the weapon's base AtkAOE plus the accumulated upgrade AtkAOE.
        /// </summary>
        FP AtkAOE;
        GameObject _autoReloadUI;

        public WeaponPhysicalSimulator WeaponSimulator
        {
            get;
            private set;
        }

        public WeaponReference WeaponReference
        {
            get;
            private set;
        }

        public BaseCDButton FireCDButton
        {
            get;
            private set;
        }

        /// <summary>
        /// Fetched lazily from the GameHUD for this weapon's simulator; a null result is asked for
        /// again on the next access.
        /// </summary>
        GameObject AutoReloadUI
        {
            get
            {
                if (null == _autoReloadUI)
                {
                    _autoReloadUI = UIService.GameHUD.GetAutoReloadBarGobj(WeaponSimulator);
                }

                return _autoReloadUI;
            }
        }
        ReloadUI _ReloadUI;
        /// <summary>
        /// Besides caching the ReloadUI, the first successful lookup also sets ReloadUIGo, so
        /// ReloadUIGo must only be read after this getter has run.
        /// </summary>
        ReloadUI ReloadUI
        {
            get
            {
                if (null == _ReloadUI)
                {
                    _ReloadUI = UIService.GameHUD.GetReloadBarReloadUI(WeaponSimulator);
                    if (null != _ReloadUI)
                    {
                        ReloadUIGo = _ReloadUI.gameObject;
                    }
                }

                return _ReloadUI;
            }
        }

        GameObject ReloadUIGo;

        /// <summary>
        /// Casts the unit's numeric weapon type to WeaponType; both sound lookups depend on it.
        /// </summary>
        WeaponType GetWeaponType()
        {
            return (WeaponType)WeaponOwner.Unit.WeaponData.Type;
        }

        public override void OnInitialization()
        {
            // The null check keeps repeated synced starts from creating a second simulator or
            // subscribing OnSpawnModelFinished twice; the audio step below runs every time.
            if (Simulator == null)
            {
                Simulator = new WeaponPhysicalSimulator(name);
                Simulator.SetClassOwner(this);
                WeaponSimulator = (WeaponPhysicalSimulator)Simulator;
                WeaponSimulator.FireSuccessCallback = OnFireSuccess;
                WeaponSimulator.ReloadPercentageUpdatedCallback = OnReloadPercentageUpdated;
                WeaponSimulator.AtkCDFinishedCallback = OnAtkCDFinished;
                WeaponSimulator.ReloadFinishedCallback = OnReloadFinished;
                WeaponSimulator.UpdateMaxAmmoCallback = OnUpdateMaxAmmo;
                WeaponSimulator.UpdateAmmoCallback = OnUpdateAmmo;
                WeaponSimulator.ReloadCallback = OnReloadStopAttack;
                // The simulator is registered with StateTracker so its state follows the synced
                // simulation.
                StateTracker.AddTracking(WeaponSimulator);
                WeaponOwner.SpawnModelFinishedCallback += OnSpawnModelFinished;
            }
            AudioEnlarger.EnlargeIfNeeded(FireAudioSource);
        }

        /// <summary>
        /// Needs OnInitialization to have run first, since it uses WeaponSimulator.
        /// </summary>
        public void InitStaticData()
        {
            WeaponSimulator.InitWeapon(WeaponOwner.Unit);
            AtkAOE = WeaponOwner.Unit.WeaponData.AtkAOE + WeaponOwner.Unit.AccumulatedWeaponUpgradeData.AtkAOE;
        }

        /// <summary>
        /// WeaponReference only exists once the character model is spawned; Fire reads its
        /// transform for the muzzle position, so no shot can be placed before this runs.
        /// </summary>
        private void OnSpawnModelFinished()
        {
            WeaponReference = GetComponentInChildren<WeaponReference>();

            FireAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
            FireAudioSource.volume = GetFireSoundVolume();
            EvtaRio.Library.AudioController.Instance.PreloadSound(GetFireSoundName().ToString(), FireAudioSource);
        }

        /// <summary>
        /// AI input only steers: it waits until all players are ready, cancels the attack animation
        /// while the unit is uncontrollable, and turns toward the target while the AI attacks. The
        /// shot itself is decided in OnAIInput.
        /// </summary>
        public override void OnAIGetInput()
        {
            if (GameDataHolder.Instance.Data != null && !GameDataHolder.Instance.Data.IsAllPlayerReady())
                return;

            if (WeaponSimulator == null)
                return;

            if (WeaponOwner.Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                OnFireCancel();
                return;
            }

            bool isValidAIFire = IsAIController && WeaponOwner.AI.IsAttack && !WeaponOwner.IsDead;

        if (isValidAIFire && WeaponOwner.AI.GetAttackTarget() != null)
        {
            WeaponOwner.LookAtEnemyDirectly();
        }
        if (IsAIController && !WeaponOwner.AI.IsAttack)
        {
            OnFireCancel();
        }
        }

        public override void OnSimulatorGetInput()
        {
            // The fire button is looked up by the owner's id on each pass until found, so the
            // first passes may return early at the FireCDButton check.
            if (FireCDButton == null && GameObjectHolder.Instance.InputManager != null)
            {
                GamePlayerController mGamePlayerController = GameObjectHolder.Instance.InputManager.GetPlayerController(WeaponOwner.owner.Id);
                FireCDButton = mGamePlayerController.FireCDButton;
            }

            if (GameDataHolder.Instance.Data != null && !GameDataHolder.Instance.Data.IsAllPlayerReady())
                return;

            if (WeaponSimulator == null)
                return;

            if (WeaponOwner.Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                OnFireCancel();
                return;
            }

            if (FireCDButton == null) return;

            // While the owner is in a vehicle, firing is passed to the vehicle and the weapon's
            // own input is not written.
            if (WeaponOwner.CurVehicle != null)
            {
                WeaponOwner.CurVehicle.SyncWeaponFire();
                return;
            }

            // On a press, the button is locked until OnAtkCDFinished or OnReloadFinished unlocks
            // it. The focused enemy id is written first, then the player number that
            // OnSimulatorSyncedInput reads back as the fire signal.
            bool isValidInput = !IsAIController && !WeaponOwner.IsDead && FireCDButton.IsFired();
            if (isValidInput)
            {
                LockFireInputIfNeeded();
                if (WeaponOwner.HasWatchingEnemy())
                {
                    WeaponOwner.LookAtEnemyDirectly();
                    InputDataAdapter.SetByte(SyncedInputKey.FireCDFocusEnemy, WeaponOwner.owner, WeaponOwner.GetFocusEnemyId());
                }
                InputDataAdapter.SetByte(SyncedInputKey.PlayerNumber, WeaponOwner.owner, WeaponOwner.owner.Id);
            }

            // Releasing the trigger stops the attack animation even when no shot was written this
            // pass.
            if (!FireCDButton.IsTriggered())
            {
                OnFireCancel();
            }
        }

        /// <summary>
        /// Passes true only when this pass's synced input carries the owner's own player number.
        /// </summary>
        public override void OnSimulatorSyncedInput()
        {
            bool res = IsWeaponOwnerFired();
            Simulator.SyncInput(res);
        }

        /// <summary>
        /// The AI fires whenever its attack flag is set, and is forced to false while dead, in a
        /// vehicle or uncontrollable.
        /// </summary>
        public override void OnAIInput()
        {
            bool isAllPlayerReady = GameDataHolder.Instance.Data.IsAllPlayerReady();
            if (!isAllPlayerReady)
                return;

            if (WeaponOwner.IsDead)
            {
                if (Simulator != null)
                    Simulator.SyncInput(false);
                return;
            }
            if (WeaponOwner.CurVehicle != null)
            {
                Simulator.SyncInput(false);
                return;
            }
            if (WeaponOwner.Unit.HasEffectStatus(EffectStatus.Uncontrollable))
            {
                Simulator.SyncInput(false);
                return;
            }

            Simulator.SyncInput(WeaponOwner.AI.IsAttack);
        }

        /// <summary>
        /// Checks for the player-number byte written by OnSimulatorGetInput on a valid press.
        /// </summary>
        bool HasPlayerFired()
        {
            bool res = InputDataAdapter.HasByte(SyncedInputKey.PlayerNumber, WeaponOwner.owner);
            return res;
        }

        bool IsWeaponOwnerFired()
        {
            // The byte is compared with the owner's id through IsOwnerId, so a number written for
            // another player does not count as fired.
            if (HasPlayerFired())
            {
                byte playerNumber = InputDataAdapter.GetByte(SyncedInputKey.PlayerNumber, WeaponOwner.owner);
                return WeaponOwner.IsOwnerId(playerNumber);
            }
            return false;
        }

        /// <summary>
        /// Shots reported before the battle starts are ignored. Otherwise the focused enemy read
        /// from synced input starts a forced watching timer, then the attack animation and the Fire
        /// coroutine begin.
        /// </summary>
        void OnFireSuccess()
        {
            if (!IdleState.IsStartBattle)
                return;

            focusEnemyId = GetFocusEnemyId();
            if (HasFocusEnemyId())
            {
                WeaponOwner.CreateForceWatchingTimer(focusEnemyId);
            }
            WeaponOwner.StateController.PlayAttack();
            StartCoroutine(Fire());
        }

        void OnFireCancel()
        {
            if (WeaponOwner.StateController != null)
                WeaponOwner.StateController.StopAttack();
        }

        byte focusEnemyId;

        /// <summary>
        /// Returns 255 when no focus byte was written; HasFocusEnemyId treats 255 as no enemy.
        /// </summary>
        byte GetFocusEnemyId()
        {
            if (InputDataAdapter.HasByte(SyncedInputKey.FireCDFocusEnemy, WeaponOwner.owner))
            {
                return InputDataAdapter.GetByte(SyncedInputKey.FireCDFocusEnemy, WeaponOwner.owner);
            }
            return 255;
        }

        bool HasFocusEnemyId()
        {
            return focusEnemyId != 255;
        }

        TSVector muzzlePosition;
        TSVector muzzleFacing;
        int currentFrame;
        int lastFireFrame;

        /// <summary>
        /// The enemy's previous position is stored before waiting to the end of the frame. The
        /// target is then chosen in order: the AI attack target, the player's watched enemy, the AI
        /// escort target, else none.
        /// </summary>
        IEnumerator Fire()
        {
            WeaponOwner.UpdateEnemyPreviousPosition();
            yield return new WaitForEndOfFrame();
            if (IsAIController && WeaponOwner.AI.GetAttackTarget() != null)
            {
                WeaponOwner.AttackingEnemy = WeaponOwner.AI.GetAttackTarget();
            }
            else if (!IsAIController && WeaponOwner.HasWatchingEnemy())
            {
                WeaponOwner.AttackingEnemy = CharacterInputController.GetController(WeaponOwner.GetFocusEnemyId());
            }
            else if (IsAIController && WeaponOwner.AI.GetAttackEscortTarget() != null)
            {
                WeaponOwner.AttackingEnemy = WeaponOwner.AI.GetAttackEscortTarget();
            }
            else
            {
                WeaponOwner.AttackingEnemy = null;
            }

            // Cancelling before invoking restarts the timer, so AttackingEnemy is cleared 2
            // seconds after the last shot, not the first.
            CancelInvoke("ClearAttackingEnemy");
            Invoke("ClearAttackingEnemy", 2f);

            muzzlePosition = WeaponReference.transform.position.ToTSVector();
            muzzleFacing = WeaponOwner.GetExpectedMuzzleFacing();
            currentFrame = TrueSyncHolder.Instance.Ticks;
            lastFireFrame = currentFrame;

            // Weapon data is looked up from the match's static data for the owner's id, and its
            // ammo model name picks the pooled projectile.
            DataTransferObject.WeaponData weaponData = MatchData.Instance.GetPlayerStaticDataInfo(WeaponOwner.owner.Id).weaponData;
            Data.WeaponData pWeaponData = Data.WeaponDataManager.Instance.Find(weaponData.Id.ToInt());

            ProjectileController mProjectileController = GameObjectHolder.Instance.GetNextProjectileCacheObject(pWeaponData.AmmoModelName);
            mProjectileController.InitAttributes(muzzlePosition, WeaponOwner.Unit, WeaponOwner);
            // Non-grenade weapons fly a projectile along the muzzle facing, with every
            // camera-facing child, including inactive ones, given the same forward. Grenade guns
            // launch no flight: the projectile is aimed, ray-checked, recycled at once, and the
            // hit is settled with HitOrMiss against the current target.
            if ((WeaponType)WeaponOwner.Unit.WeaponData.Type != WeaponType.GRENADE_GUN)
            {
                mProjectileController.transform.forward = muzzleFacing.ToVector();
                var childrens = mProjectileController.GetComponentsInChildren<AlwaysFacingCamera>(true);
                for (int i = 0; i < childrens.Length; i++)
                {
                    childrens[i].SetForward(muzzleFacing.ToVector());
                }
                mProjectileController.StartFlight(muzzlePosition, muzzleFacing);
            }
            else
            {
                mProjectileController.SetTransDirection(muzzleFacing);
                mProjectileController.CheckCharToWeapRay();
                mProjectileController.Recycle();

                if (IsAIController)
                {
                    mProjectileController.HitOrMiss(WeaponOwner.AI.GetAttackTarget());
                }
                else if (WeaponOwner.HasWatchingEnemy())
                {
                    mProjectileController.HitOrMiss(CharacterInputController.GetController(WeaponOwner.GetFocusEnemyId()));
                }
            }
            // Firing ends the Invisible status.
            if (WeaponOwner.Unit.HasEffectStatus(EffectStatus.Invisible))
            {
                WeaponOwner.Unit.ClearEffectStatus(EffectStatus.Invisible);
            }
            if (mProjectileController.Spark)
            {
                this.WeaponReference.PlayAllParticleSystem();
            }
            EvtaRio.Library.AudioController.Instance.Play3DSound(FireAudioSource, GetFireSoundName().ToString());
            PlayerFiredEventData eventData = new PlayerFiredEventData(WeaponOwner.owner.Id);
            EvtaRio.Library.EventCenter.Notify(GameEvent.PLAYER_FIRED, eventData);
            // Each shot pushes the auto reload back: a pending one is cancelled and a new one set
            // 2 seconds out, so it starts only after 2 seconds without firing. Camp 0 is the
            // player camp per GameCamp.
            if (camp == 0)
            {
                this.CancelAutoReload();
                this.Invoke("StartAutoReload", 2);
            }
            yield break;

        }

        void ClearAttackingEnemy()
        {
            WeaponOwner.AttackingEnemy = null;
        }

        /// <summary>
        /// With more than one player, the bar goes through the multiplayer view; otherwise the
        /// lazily fetched single-player bar is toggled.
        /// </summary>
        private void EnableAutoReloadBar(bool enable)
        {
            if (MatchData.Instance.PlayerCount > 1)
                EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.EnableAutoReloadBar(WeaponSimulator, enable);
            else
                AutoReloadUI.SetActive(enable);
        }

        /// <summary>
        /// Skipped while a regular reload is timing (ReloadTimer above 0), while dead, or when ammo
        /// is already full. The reload animation starts only if the animator's Reload flag is not
        /// already set.
        /// </summary>
        private void StartAutoReload()
        {
            if (WeaponSimulator.ReloadTimer > 0 || WeaponOwner.IsDead)
            {
                return;
            }
            if (WeaponSimulator.AmmoData.Value == WeaponSimulator.AmmoData.MaxValue)
                return;

            if (!WeaponOwner.StateController.GetCharacterAnimator().GetBool("Reload"))
            {
                WeaponOwner.StateController.PlayReload(WeaponSimulator.GetReloadTime().AsFloat());
            }
            // The countdown starts at the full reload time and is run down by Update while
            // AutoReloadType is true.
            NowReloadTime = WeaponSimulator.GetReloadTime();
            this.EnableAutoReloadBar(true);
            AutoReloadType = true;
        }

        /// <summary>
        /// True while an auto reload is counting down.
        /// </summary>
        bool AutoReloadType = false;

        /// <summary>
        /// Clears the countdown, hides the bar and drops any pending StartAutoReload.
        /// </summary>
        public void CancelAutoReload()
        {
            AutoReloadType = false;
            this.EnableAutoReloadBar(false);
            CancelInvoke("StartAutoReload");
        }

        FP NowReloadTime;

        private void Update()
        {
            // A dead camp-0 owner has its bar hidden and countdown stopped before the countdown
            // step, so no refill happens while dead.
            if (WeaponOwner.IsDead && WeaponOwner.camp == 0)
            {
                this.EnableAutoReloadBar(false);
                this.AutoReloadType = false;
            }
            if (AutoReloadType)
            {
                // The countdown uses render frame time, not the synced delta time. The bar value
                // is remaining over total: with a reload time of 2, after 0.5 seconds the
                // remainder is 1.5 and the value is 0.75, falling to 0.
                NowReloadTime -= (FP)Time.deltaTime;
                var value = NowReloadTime.ToString().ToFloat() / WeaponSimulator.GetReloadTime().ToString().ToFloat();
                if (MatchData.Instance.PlayerCount > 1)
                    EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.SetAutoReloadBarValueDirectly(WeaponSimulator, value);
                else
                {
                    var mReloadBarSliderAnimation = UIService.GameHUD.GetAutoReloadBarSliderAnimation(WeaponSimulator);
                    mReloadBarSliderAnimation.SetValueDirectly(value);
                }
                // At zero or below, the ammo is refilled, the regular reload timer cleared and the
                // bar hidden.
                if (NowReloadTime <= 0)
                {
                    WeaponSimulator.AmmoData.Refill();
                    WeaponSimulator.ReloadTimer = 0;
                    this.EnableAutoReloadBar(false);
                    AutoReloadType = false;
                }
            }


        }

        /// <summary>
        /// Only two sounds have their own volume: shot_06 (submachine gun) at 0.1 and shot_12
        /// (vulcan cannon) at 0.28; every other sound uses 0.25.
        /// </summary>
        float GetFireSoundVolume()
        {
            SoundType eShotType = GetFireSoundName();
            switch (eShotType)
            {
                case SoundType.shot_06:
                    return 0.1f;
                case SoundType.shot_12:
                    return 0.28f;
                default:
                    return 0.25f;
            }
        }

        /// <summary>
        /// Maps each weapon type to its shot sound; types not listed fall back to shot_01.
        /// </summary>
        SoundType GetFireSoundName()
        {
            WeaponType mWeaponType = GetWeaponType();
            switch (mWeaponType)
            {
                case WeaponType.PISTOL:
                    return SoundType.shot_03;
                case WeaponType.MEDIUM:
                    return SoundType.shot_02;
                case WeaponType.SUBMACHINE_GUN:
                    return SoundType.shot_06;
                case WeaponType.SHOTGUN:
                    return SoundType.shot_08;
                case WeaponType.ASSAULT_RIFLES:
                    return SoundType.shot_07;
                case WeaponType.VULCAN_CANNON:
                    return SoundType.shot_12;
                case WeaponType.HEAVY_MACHINE_GUNS:
                    return SoundType.shot_09;
                case WeaponType.GRENADE_GUN:
                    return SoundType.shot_10;
                case WeaponType.SNIPER_RIFLE:
                    return SoundType.shot_11;
                default:
                    return SoundType.shot_01;
            }
        }

        /// <summary>
        /// Enemy-camp weapons show no reload progress. In single player only the local owner's fire
        /// mask is filled, and it is kept at 0 while in a vehicle. The head-anchored reload bar is
        /// updated in every non-enemy case.
        /// </summary>
        void OnReloadPercentageUpdated(FP pReloadPercentage)
        {
            if (WeaponOwner.IsEnemyCamp)
                return;

            if (MatchData.Instance.PlayerCount > 1)
                EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.UpdateFireFillAmount(WeaponOwner.ControllerIndex, pReloadPercentage.AsFloat());
            else if (IsLocalOwner())
            {
                GameHUD mGameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", EvtaRio.Library.UIManager.CanvasTarget.MAIN) as GameHUD;

                if (WeaponOwner.CurVehicle == null)
                    mGameHUD.FireMaskImage.fillAmount = pReloadPercentage.AsFloat();
                else
                    mGameHUD.FireMaskImage.fillAmount = 0f;
            }

            ShowNPCReloadUI(pReloadPercentage);
        }

        /// <summary>
        /// OnAtkCDFinished and OnReloadFinished both release the lock set when fire was pressed.
        /// </summary>
        void OnAtkCDFinished()
        {
            UnlockFireInputIfNeeded();
        }

        void OnReloadFinished()
        {
            UnlockFireInputIfNeeded();
        }

        /// <summary>
        /// Does nothing until FireCDButton is found; AI-controlled weapons take the AI input path
        /// and never look it up.
        /// </summary>
        public void LockFireInputIfNeeded()
        {
            if (FireCDButton != null)
                FireCDButton.LockFireInput();
        }

        public void UnlockFireInputIfNeeded()
        {
            if (FireCDButton != null)
                FireCDButton.UnlockFireInput();
        }

        /// <summary>
        /// In multiplayer only the selected controller's HUD is updated; in single player only the
        /// local owner's.
        /// </summary>
        void OnUpdateMaxAmmo(int pMaxAmmo)
        {
            if (WeaponOwner.IsEnemyCamp)
                return;

            if (MatchData.Instance.PlayerCount > 1)
            {
                if (EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.IsSelect(WeaponOwner))
                    EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.InitMaxAmmo(WeaponOwner.ControllerIndex, pMaxAmmo);
            }
            else if (IsLocalOwner())
            {
                GameHUD mGameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", EvtaRio.Library.UIManager.CanvasTarget.MAIN) as GameHUD;
                mGameHUD.InitMaxAmmo(pMaxAmmo);
            }
        }

        /// <summary>
        /// Same routing as OnUpdateMaxAmmo, except that the single-player HUD is not updated while
        /// the owner is in a vehicle.
        /// </summary>
        void OnUpdateAmmo(int pAmmo)
        {
            if (WeaponOwner.IsEnemyCamp)
                return;

            if (MatchData.Instance.PlayerCount > 1)
            {
                if (EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.IsSelect(WeaponOwner))
                    EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.UpdateAmmo(WeaponOwner.ControllerIndex, pAmmo);
            }
            else if (IsLocalOwner() && WeaponOwner.CurVehicle == null)
            {
                GameHUD mGameHUD = EvtaRio.Library.UIManager.GetUI("GameHUD", EvtaRio.Library.UIManager.CanvasTarget.MAIN) as GameHUD;
                mGameHUD.UpdateAmmo(pAmmo);
            }
        }

        /// <summary>
        /// In multiplayer the reload bar is shown while the percentage is above 0 and hidden at 0.
        /// In single player the bar is anchored to the character's head once, then shown only for
        /// non-local owners with progress above 0, since the local player sees the fire mask
        /// instead.
        /// </summary>
        private void ShowNPCReloadUI(FP pReloadPercentage)
        {
            if (WeaponOwner.IsEnemyCamp)
                return;

            if (MatchData.Instance.PlayerCount > 1)
            {
                float forCallback = pReloadPercentage.AsFloat();
                EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.SetReloadBarCD(WeaponSimulator, forCallback, WeaponOwner.IsDead);
                if (forCallback > 0f)
                {
                    EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.EnableReloadBar(WeaponSimulator, true);
                }
                else
                {
                    EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.EnableReloadBar(WeaponSimulator, false);
                }
            }
            else
            {
                if (null == ReloadUI)
                {
                    return;
                }

                if (!ReloadUI.AnchorType() && WeaponOwner.StateController)
                {
                    ReloadUI.Initialized(WeaponOwner.StateController.HeadAnchor);
                }

                float forCallback = pReloadPercentage.AsFloat();
                ReloadUI.SetCD(forCallback, WeaponOwner.IsDead);
                if (!IsLocalOwner() && forCallback > 0)
                {
                    if (!ReloadUIGo.active)
                    {
                        ReloadUIGo.SetActive(true);
                    }
                }
                else
                {
                    if (ReloadUIGo.active)
                    {
                        ReloadUIGo.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the reload animation when the simulator begins reloading, unless the animator's
        /// Reload flag is already set.
        /// </summary>
        void OnReloadStopAttack()
        {
            if (!WeaponOwner.StateController.GetCharacterAnimator().GetBool("Reload"))
            {
                WeaponOwner.StateController.PlayReload(WeaponSimulator.GetReloadTime().AsFloat());
            }
        }

        /// <summary>
        /// Same reload animation guard as OnReloadStopAttack, then any pending StopAttack invoke is
        /// cancelled.
        /// </summary>
        void StopAttack()
        {
            if (!WeaponOwner.StateController.GetCharacterAnimator().GetBool("Reload"))
            {
                WeaponOwner.StateController.PlayReload(WeaponSimulator.GetReloadTime().AsFloat());
            }
            CancelInvoke("StopAttack");
        }

        /// <summary>
        /// Detaches the fire callback from the simulator and unsubscribes from the owner's
        /// model-spawn event so neither calls into this destroyed component.
        /// </summary>
        void OnDestroy()
        {
            if (WeaponSimulator != null)
                WeaponSimulator.FireSuccessCallback = null;

            if (WeaponOwner != null)
                WeaponOwner.SpawnModelFinishedCallback -= OnSpawnModelFinished;
        }
    }
}
