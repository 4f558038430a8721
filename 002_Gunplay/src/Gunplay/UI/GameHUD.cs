/*
 * Drives the single-player in-match HUD: ammo text, skill and fire buttons, floating bars and
 * markers pinned to world anchors, the mission title and progress line, the match countdown, and
 * the pause, win and lose flow. Several creation calls hand off to the multiplayer game object
 * when the match is multiplayer; the event subscriptions made in DoInitialization and removed in
 * DoFinalization exist only when PlayerCount is 1. Per-unit bars live in dictionaries keyed by the
 * HP or weapon data object, and the lookup methods read them back by the same key. Reload texts,
 * reload bars and miss popups come from a shared object pool whose pools are created lazily on
 * first use. Most end-of-match paths first slow time to 0.1 and then fire a delayed callback that
 * notifies win or lose.
 */
namespace Gunplay.UI
{
    using System;
    using System.Collections.Generic;
    using Gunplay.Data;
    using Gunplay.Feature;
    using Gunplay.Game;
    using EvtaRio.Library;
    using CynoFen;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Runs as a Unity component; most serialized fields must be assigned in the prefab, because
    /// the methods dereference them without null checks.
    /// </summary>
    public class GameHUD : BaseUI
    {
        /// <summary>
        /// Localization ID that the NowAmmoNumber setter shows when the ammo count is -1.
        /// </summary>
        public const int INFINITE_TEXT = 91163;
        /// <summary>
        /// Localization IDs passed to SetTargetTitle in turret defense phases 1 and 2 of
        /// SetGameMessage.
        /// </summary>
        private const int CONDITION_TEXT_TURRET_DEFENSE_1 = 91165;
        private const int CONDITION_TEXT_TURRET_DEFENSE_2 = 91166;
        /// <summary>
        /// Localization ID that UpdateTurretKillCount logs once the kill count reaches half the
        /// spawn total.
        /// </summary>
        private const int VIM_TURRET_KILL_HALF_ENEMIES = 91170;
        private const int CONDITION_TEXT_ELECTR_TOWER_TITLE = 91171;
        private const int CONDITION_TEXT_BOSS_TITLE = 91198;
        /// <summary>
        /// Seconds given to PlayFlyEffect in OnTurretKill. The progress text changes only when this
        /// flight ends, not at the moment of the kill.
        /// </summary>
        private const float FLY_EFFECT_DURATION = 1.5f;
        public const string PREFAB_NAME = "GameHUD";
        [SerializeField]
        private GameObject RightControlbackground;
        public LongPressListener FireListener;
        public ClickListener StakingListener;
        public Image FireImage;
        /// <summary>
        /// Fill overlay on the fire button. ChangeUIForControlPlayer resets it to 0 when the new
        /// character's weapon is not in percentage reload mode.
        /// </summary>
        public Image FireMaskImage;
        public ClickListener SettingListener;
        [SerializeField]
        private Text WaitingOtherPlayersJoin;
        [SerializeField]
        private PersistentAlignAnchor StakingButton;
        /// <summary>
        /// Indexed directly by the byte camp value in CreateAutoReloadBar and CreateHPBar, so every
        /// camp value passed in must be a valid index.
        /// </summary>
        [SerializeField]
        private CampUIPrefab[] Camps;
        /// <summary>
        /// Indexed by camp in InitializeBannerIcon and InitializeLeaderIcon.
        /// </summary>
        [SerializeField]
        private LeaderIcon[] LeaderIcons;
        /// <summary>
        /// Paired by position with the anchors given to ShowLeaderNavigation.
        /// </summary>
        [SerializeField]
        private Navigation[] LeaderNavigations;
        [SerializeField]
        private Transform HPBarGroup;
        [SerializeField]
        private Transform AutoReloadBarGroup;
        /// <summary>
        /// Text showing the revival countdown. In the time-up handlers, "Timer timer" is a local of
        /// the timer type, because only types are looked up in a declaration's type position.
        /// </summary>
        [SerializeField]
        private Text Timer;
        /// <summary>
        /// Inactive templates, one per camp, indexed by the GameplayCamp value.
        /// InitializeComicDialog clones one into the template's own parent.
        /// </summary>
        [SerializeField]
        private DialogAnimation[] ComicDialogs;
        /// <summary>
        /// Source object for the miss pool. InitializeMiss swaps its sprite for the current
        /// language before the pool is created.
        /// </summary>
        [SerializeField]
        private GameObject MissPrefab;
        [SerializeField]
        private Transform MissRoot;
        /// <summary>
        /// Match clock. SetGameCountdownTime and SetGameUnlmiitTime configure it, and its
        /// OnTimeChange and TimeUpAction events drive GamePlayTimeVIM and the time-up handlers.
        /// </summary>
        [SerializeField]
        private CountdownTimerAnimation GameCountdownTimer;
        [SerializeField]
        private LocalizedText TargetTitleText;
        [SerializeField]
        private Image TargetMessageImager;
        /// <summary>
        /// Progress line shared by SetGameMessage and every Update*Number method, so whichever one
        /// wrote last is what the player sees.
        /// </summary>
        public Text TargetScheduleText;
        /// <summary>
        /// Target point of the kill fly effect in OnTurretKill.
        /// </summary>
        public RectTransform MissionTargetAnchor;
        [SerializeField]
        private Text DebugMessage;
        [SerializeField]
        private Text AmmoText;
        [SerializeField]
        private GameObject ReloadButton;
        public RectTransform ReloadUIGroup;
        /// <summary>
        /// Both arrays are sized 3. ChangeUIForVehicle addresses indices 0 to 2 of
        /// SkillIconImageArray, so that array must also have at least 3 entries.
        /// </summary>
        public ClickListener[] UseSkillListenerArray = new ClickListener[3];
        public Image[] SkillMaskImageArray = new Image[3];
        /// <summary>
        /// Localization format ID filled with the whole number of remaining seconds in
        /// GamePlayTimeVIM.
        /// </summary>
        private int TIME_CHAMGE_VIM = 91194;
        /// <summary>
        /// Denominator of the ammo text. It must be set before NowAmmoNumber, because that setter
        /// formats text with the current value of this field.
        /// </summary>
        private int MaxAmmoNumber;
        private int _nowAmmoNumber;
        /// <summary>
        /// Latches after the first win is scheduled, so later kill updates past the target do not
        /// schedule ShowWinView again.
        /// </summary>
        private bool _turretWinScheduled;
        /// <summary>
        /// One slider per HP data object. It is filled by InitializeHP, read by OnHPChanged and
        /// GetHPBarGobj, and emptied by DoFinalization after the callbacks are detached.
        /// </summary>
        private Dictionary<BaseMinMaxValue, SliderAnimation> HPBarContainer = new Dictionary<BaseMinMaxValue, SliderAnimation>();
        /// <summary>
        /// Auto-reload and reload bars keyed by weapon data. Dictionary.Add throws on a duplicate
        /// key, so each weapon can get only one bar of each kind.
        /// </summary>
        private Dictionary<WeaponPhysicalSimulator, SliderAnimation> AutoReloadBarContainer = new Dictionary<WeaponPhysicalSimulator, SliderAnimation>();
        private Dictionary<WeaponPhysicalSimulator, ReloadUI> ReloadBarContainer = new Dictionary<WeaponPhysicalSimulator, ReloadUI>();
        /// <summary>
        /// Each resource path also serves as the key of its object pool.
        /// </summary>
        private static string ReloadUIName = "Prefab/UI/GamePlay/ReloadUI";
        private static string ReloadTextUIName = "Prefab/UI/GamePlay/ReloadTextUI";
        private static string ReloadTextUI_OccupyName = "Prefab/UI/GamePlay/ReloadTextUI_Occupy";
        public CharacterInformationGroup PlayerMessageGroup;
        public GameObject CallBackUI;
        [SerializeField]
        private Image[] SkillIconImageArray;
        [SerializeField]
        private Transform TargetIconRoot;
        [SerializeField]
        private GameObject BOSSIcon;
        [SerializeField]
        private GameObject BannerScore;
        [SerializeField]
        private GameObject ButtonSwichMembers;
        /// <summary>
        /// Used both as the pool key for miss popups and as the prefix of the sprite path; the
        /// language mode is appended to form the full path.
        /// </summary>
        private static string MissUIName = "Image/Resource/Miss_";

        public GameHUD()
        {
        }

        /// <summary>
        /// Spawns a "+score" text that follows a world anchor. In multiplayer it forwards to
        /// MultiplayGame instead. The copy is not pooled.
        /// </summary>
        public void AddBannerScore(int Score, Transform anchor)
        {
            if (MatchData.Instance.AreMultiPlayer)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.AddBannerScore(Score, anchor);
            }
            else
            {
                GameObject bannerScoreObject = Instantiate<GameObject>(BannerScore);
                // Attached to ReloadUIGroup with the default SetParent, which keeps world
                // position. Local position and scale are reset just after so the copy starts at
                // the group origin.
                bannerScoreObject.transform.SetParent(ReloadUIGroup);
                Text text = bannerScoreObject.GetComponentInChildren<RisingText>();
                // Example: Score 50 shows "+50".
                text.text = string.Format("+{0}", Score);
                RectTransform rt = bannerScoreObject.GetComponent<RectTransform>();
                rt.localPosition = new Vector3(0f, 0f, 0f);
                rt.localScale = new Vector3(1f, 1f, 1f);
                bannerScoreObject.GetComponent<PersistentAlignAnchor>().SetAnchor(anchor, null, false);
            }
        }

        /// <summary>
        /// Places a target marker over a head anchor and returns it in a list, matching the list
        /// that the multiplayer path returns.
        /// </summary>
        public List<GameObject> AddSayTargetObject(Transform headAnchor)
        {
            if (MatchData.Instance.AreMultiPlayer)
            {
                return MonoBehaviorSingleton<MultiplayGame>.Instance.AddSayTargetObject(headAnchor);
            }
            // Loads and instantiates the marker prefab under TargetIconRoot on every call. Nothing
            // here keeps it or destroys it; that is left to the caller holding the returned list.
            GameObject targetIcon = Instantiate(Resources.Load("Prefab/UI/GamePlay/TargetIcon"), TargetIconRoot) as GameObject;
            targetIcon.GetComponent<PersistentAlignAnchor>().SetAnchor(headAnchor, null, false);
            return new List<GameObject> { targetIcon };
        }

        /// <summary>
        /// Fetches a reload text object from its pool and names it, so RemoveReloadUI can find it
        /// later under ReloadUIGroup by that name.
        /// </summary>
        public GameObject AddReloadTextUI(string name)
        {
            // The first request builds the pool from a freshly instantiated copy of the resource.
            // Later requests reuse that pool.
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadTextUIName))
            {
                GameObject prefab = Instantiate(Resources.Load(ReloadTextUIName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadTextUIName, prefab, false);
            }
            GameObject reloadTextUIObject = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadTextUIName);
            reloadTextUIObject.SetActive(true);
            // Callers should pass unique names, because RemoveReloadUI acts on the first child
            // whose name matches.
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(ReloadUIGroup, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            return reloadTextUIObject;
        }

        /// <summary>
        /// Banner variant of the reload text. It is instantiated fresh each time, not pooled, so it
        /// is freed only by destroying it, for example through RemoveReloadUI.
        /// </summary>
        public GameObject AddReloadTextUIForBanner(string name, GameplayCamp camp)
        {
            // Camp 0 gets the _01 prefab; every other camp value gets _02.
            string path = (int)camp == 0 ? "Prefab/UI/GamePlay/ReloadTextUI_01" : "Prefab/UI/GamePlay/ReloadTextUI_02";
            GameObject reloadTextUIObject = Instantiate(Resources.Load(path)) as GameObject;
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(ReloadUIGroup, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            return reloadTextUIObject;
        }

        /// <summary>
        /// Same lazy pool pattern as AddReloadTextUI, but with its own pool key and prefab.
        /// </summary>
        public GameObject AddReloadTextUIForOccupy(string name)
        {
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadTextUI_OccupyName))
            {
                GameObject prefab = Instantiate(Resources.Load(ReloadTextUI_OccupyName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadTextUI_OccupyName, prefab, false);
            }
            GameObject reloadTextUIObject = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadTextUI_OccupyName);
            reloadTextUIObject.SetActive(true);
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(ReloadUIGroup, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            return reloadTextUIObject;
        }

        /// <summary>
        /// Handler for CHECK_BOSS, which DoInitialization registers only in KILL_BOSS mode. It
        /// hides the single-player boss marker whatever the event carries.
        /// </summary>
        private void BossDeadEvent(EventData ed)
        {
            BOSSIcon.SetActive(false);
        }

        /// <summary>
        /// Reworks the control panel for a vehicle. It hides the character group, skill slots 0 and
        /// 2 and the member switch, and reuses slot 1 for the vehicle's skill icon.
        /// </summary>
        public void ChangeUIForVehicle(string pSkillIcon)
        {
            PlayerMessageGroup.gameObject.SetActive(false);
            SkillIconImageArray[0].transform.parent.gameObject.SetActive(false);
            SkillIconImageArray[2].transform.parent.gameObject.SetActive(false);
            UIService.LoadSkillIcon(SkillIconImageArray[1], pSkillIcon);
            UIService.LoadWeaponIcon(FireImage, "MachineGun_Icon");
            ButtonSwichMembers.SetActive(false);
            SkillMaskImageArray[1].fillAmount = 0f;
            // Setting -1 makes the NowAmmoNumber setter show the localized infinite-ammo text.
            NowAmmoNumber = -1;
        }

        /// <summary>
        /// Handler for CHANGED_CONTROL_PLAYER. It hides the revival countdown and rebinds the ammo
        /// display and button masks to the newly controlled character.
        /// </summary>
        private void ChangeUIForControlPlayer(EventData pData)
        {
            DisableRevivalCountdownTime();
            ChangeControlPlayerEventData data = pData as ChangeControlPlayerEventData;
            // Max is assigned before the current value because the NowAmmoNumber setter formats
            // its text with MaxAmmoNumber.
            MaxAmmoNumber = data.CharController.Unit.WeaponSimulator.AmmoData.MaxValue;
            NowAmmoNumber = data.CharController.Unit.WeaponSimulator.AmmoData.Value;
            // If the new character's weapon is not in percentage reload mode, fire input is
            // unlocked if needed and the fire overlay is cleared. Otherwise the overlay keeps its
            // current fill.
            if (!data.CharController.WeaponController.WeaponSimulator.GetReloadPercentageType())
            {
                data.CharController.WeaponController.UnlockFireInputIfNeeded();
                FireMaskImage.fillAmount = 0f;
            }
            // Clears every skill cooldown overlay, so no leftover cooldown from the previous
            // character stays visible.
            for (int i = 0; i < SkillMaskImageArray.Length; i++)
            {
                SkillMaskImageArray[i].fillAmount = 0f;
            }
        }

        /// <summary>
        /// Spawns a camp-colored auto-reload slider over the unit's head and registers it under the
        /// weapon data. Callers reach it through GetAutoReloadBarGobj or
        /// GetAutoReloadBarSliderAnimation.
        /// </summary>
        public void CreateAutoReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor)
        {
            CampUIPrefab prefab1 = Camps[pCamp];
            GameObject go = GameObjectSpawner.Spawn(prefab1.AutoReloadBarPrefab, AutoReloadBarGroup, Vector3.zero);
            // Created hidden; nothing in this class shows it, so a caller must activate it through
            // the lookup methods.
            go.SetActive(false);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.name = string.Format("AutoReloadBar Camp{0}_{1}", pCamp, go.name);
            PersistentAlignAnchor anchor = go.AddComponent<PersistentAlignAnchor>();
            anchor.SetAnchor(pHeadAnchor, null, false);
            // Placed 4 units above the head anchor, below the reload bar's offset of 6, so the two
            // bars do not overlap.
            anchor.SetOffset(new Vector3(0f, 4f, 0f));
            SliderAnimation component = go.GetComponent<SliderAnimation>();
            // Starts full (1 of 1).
            component.SetValue(1, 1);
            this.AutoReloadBarContainer.Add(pWeaponData, component);
        }

        /// <summary>
        /// Pins the one pre-placed boss marker to an anchor. With more than one player it forwards
        /// to MultiplayGame. A second call only moves the same marker.
        /// </summary>
        public void CreateBOSSIcon(Transform anchor)
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                MonoBehaviorSingleton<MultiplayGame>.Instance.CreateBOSSIcon(anchor);
            }
            else
            {
                PersistentAlignAnchor anchor2 = BOSSIcon.GetComponent<PersistentAlignAnchor>();
                anchor2.SetAnchor(anchor, null, false);
                BOSSIcon.SetActive(true);
            }
        }

        /// <summary>
        /// Public entry point: it picks the camp's HP bar prefab, tags the object name with the
        /// camp and binds the bar to the HP data. Example: camp 1 gives a name starting "Camp1_".
        /// </summary>
        public void CreateHPBar(BaseMinMaxValue pHPData, byte pCamp, Transform pHeadAnchor)
        {
            CampUIPrefab prefab1 = Camps[pCamp];
            SliderAnimation hpBar = this.CreateHPBar(prefab1.HPBarPrefab, pHeadAnchor);
            hpBar.gameObject.name = string.Format("Camp{0}_{1}", pCamp, hpBar.gameObject.name);
            this.InitializeHP(pHPData, hpBar);
        }

        /// <summary>
        /// Spawns the bar under HPBarGroup, makes it active and adds an anchor component that keeps
        /// it over the head transform.
        /// </summary>
        private SliderAnimation CreateHPBar(GameObject pHPBarPrefab, Transform pHeadAnchor)
        {
            GameObject hpBarObject = GameObjectSpawner.Spawn(pHPBarPrefab, HPBarGroup, Vector3.zero);
            hpBarObject.SetActive(true);
            PersistentAlignAnchor anchor = hpBarObject.AddComponent<PersistentAlignAnchor>();
            anchor.SetAnchor(pHeadAnchor, null, false);
            return hpBarObject.GetComponent<SliderAnimation>();
        }

        /// <summary>
        /// Pooled reload bar over the unit's head, offset 6 units up and kept hidden until a caller
        /// shows it through GetReloadBarGobj or GetReloadBarReloadUI.
        /// </summary>
        public void CreateReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor)
        {
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadUIName))
            {
                GameObject prefab = Instantiate(Resources.Load(ReloadUIName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadUIName, prefab, false);
            }
            GameObject reloadUIObject = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadUIName);
            reloadUIObject.SetActive(false);
            reloadUIObject.transform.SetParent(ReloadUIGroup, false);
            reloadUIObject.transform.localScale = Vector3.one;
            reloadUIObject.transform.localPosition = Vector3.zero;
            reloadUIObject.name = string.Format("ReloadBar Camp{0}_{1}", pCamp, reloadUIObject.name);
            // AddComponent runs on every fetch, including objects reused from the pool.
            PersistentAlignAnchor anchor = reloadUIObject.AddComponent<PersistentAlignAnchor>();
            anchor.SetAnchor(pHeadAnchor, null, false);
            anchor.SetOffset(new Vector3(0f, 6f, 0f));
            ReloadUI component = reloadUIObject.GetComponent<ReloadUI>();
            // Throws if the same weapon data is registered twice, because Dictionary.Add rejects
            // duplicate keys.
            this.ReloadBarContainer.Add(pWeaponData, component);
        }

        /// <summary>
        /// Slows the game to a tenth of normal speed, then after a 0.3 timer goes through the lose
        /// path (ShowLoseView, then OnBackToMain).
        /// </summary>
        public void DelayShowResult()
        {
            Time.timeScale = 0.1f;
            Timer timer = new CountDownTimer(0.3f, () => ShowLoseView());
            MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(timer);
        }

        public void DisableRevivalCountdownTime()
        {
            Timer.gameObject.SetActive(false);
        }

        public void DisableStakingButton()
        {
            StakingButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Unity calls this when the HUD is destroyed, so finalization also runs even if no caller
        /// invoked DoFinalization.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DoFinalization();
        }

        /// <summary>
        /// Undoes DoInitialization, and like it acts only when PlayerCount is 1. The HP callbacks
        /// are detached before the dictionary is cleared, so a second call finds no keys to detach.
        /// </summary>
        public void DoFinalization()
        {
            if (MatchData.Instance.PlayerCount == 1)
            {
                if (HPBarContainer != null)
                {
                    // Detaches OnHPChanged from each registered HP object, so those objects no
                    // longer call into this HUD.
                    foreach (BaseMinMaxValue value2 in HPBarContainer.Keys)
                    {
                        value2.ValueChangedCallback -= OnHPChanged;
                    }
                    HPBarContainer.Clear();
                }
                // Removes every handler DoInitialization can add. It also removes ones only some
                // modes add (vehicle, boss) and OnTurretKill, which OnPlayerEnterVehicle adds
                // later.
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnLocalPlayerEnterStakingRange);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnLocalPlayerExitStakingRange);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_BANNER_RANGE, OnLocalPlayerEnterBannerRange);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, OnLocalPlayerExitBannerRange);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE_RANGE, OnLocalPlayerEnterVehicleRange);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, OnLocalPlayerExitVehicleRange);
                EventCenter.RemoveListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeUIForControlPlayer);
                EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, OnPlayerEnterVehicle);
                EventCenter.RemoveListener(GameEvent.GAME_PLAY_ENEMY_DEAD, OnTurretKill);
                EventCenter.RemoveListener(GameEvent.GAME_PLAY_FIRE_MISS, ShowMiss);
                EventCenter.RemoveListener(GameEvent.CHECK_BOSS, BossDeadEvent);
            }
        }

        /// <summary>
        /// Sets up the HUD for a match: it shows the waiting message and, for single player only,
        /// subscribes to range, control, miss and mode-specific events. It then writes the mission
        /// text and prepares the miss pool.
        /// </summary>
        public void DoInitialization()
        {
            // ShowAllReady hides this again once every player is in.
            WaitingOtherPlayersJoin.gameObject.SetActive(true);
            if (MatchData.Instance.PlayerCount > 1)
            {
                ButtonSwichMembers.SetActive(false);
            }
            if (MatchData.Instance.PlayerCount == 1)
            {
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnLocalPlayerEnterStakingRange);
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnLocalPlayerExitStakingRange);
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_BANNER_RANGE, OnLocalPlayerEnterBannerRange);
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, OnLocalPlayerExitBannerRange);
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE_RANGE, OnLocalPlayerEnterVehicleRange);
                EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, OnLocalPlayerExitVehicleRange);
                EventCenter.AddListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeUIForControlPlayer);
                EventCenter.AddListener(GameEvent.GAME_PLAY_FIRE_MISS, ShowMiss);
                // Mode-specific subscriptions: turret defense waits for the player to enter the
                // vehicle before counting kills, and boss mode listens for the boss check.
                switch (MatchData.Instance.GetStageGameMode())
                {
                    case GameMode.TURRET_DEFENSE:
                        EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, OnPlayerEnterVehicle);
                        break;

                    case GameMode.KILL_BOSS:
                        EventCenter.AddListener(GameEvent.CHECK_BOSS, BossDeadEvent);
                        break;
                }
            }
            // Runs for every player count, with the default phase 1.
            SetGameMessage();
            if (MatchData.Instance.PlayerCount == 1)
            {
                InitializeMiss();
            }
        }

        /// <summary>
        /// The range object the local player is currently near. The range enter and exit handlers
        /// set and clear it.
        /// </summary>
        public Gunplay.Game.BasedController BasedControllerTarget { get; private set; }

        /// <summary>
        /// OnTimeChange handler that receives the remaining time. Example: at 30, the alarm event
        /// and a log fire and the music speeds to 1.3. At 10 the same happens with speed 1.8, plus
        /// the tick sound. At 25 nothing happens.
        /// </summary>
        private void GamePlayTimeVIM(double ts)
        {
            // Only exact whole values match after ToInt, so each alert fires only when the handler
            // receives a value that converts to 30 or 10.
            if (ObjectExtensions.ToInt(ts) == 30 || ObjectExtensions.ToInt(ts) == 10)
            {
                EventCenter.Notify(GameEvent.GAME_PLAY_TIME_ALARM, null);
                UIManager.SystemLogUI(string.Format(LocalizationManager.Instance.GetLocalizedString(this.TIME_CHAMGE_VIM), ObjectExtensions.ToInt(ts)), VIM_KEY.GAME_PLAY_TIME_CHANGE, 0.9f);
            }
            if (ObjectExtensions.ToInt(ts) == 30)
            {
                AudioController.Instance.SetMusicSpeed(1.3f);
            }
            if (ObjectExtensions.ToInt(ts) == 10)
            {
                AudioController.Instance.SetMusicSpeed(1.8f);
            }
            // From 10 down, a tick sound plays on every call.
            if (ObjectExtensions.ToInt(ts) <= 10)
            {
                AudioController.Instance.PlayTimeSound();
            }
        }

        /// <summary>
        /// Returns the auto-reload bar's GameObject for a weapon, or null if none was created for
        /// it.
        /// </summary>
        public UnityEngine.GameObject GetAutoReloadBarGobj(WeaponPhysicalSimulator pWeaponData)
        {
            SliderAnimation animation1 = null;
            if (!this.AutoReloadBarContainer.TryGetValue(pWeaponData, out animation1))
            {
                return null;
            }
            return animation1.gameObject;
        }

        /// <summary>
        /// Same lookup as above, but returns the slider component; it is null when the weapon has
        /// no bar.
        /// </summary>
        public SliderAnimation GetAutoReloadBarSliderAnimation(WeaponPhysicalSimulator pWeaponData)
        {
            SliderAnimation animation1 = null;
            this.AutoReloadBarContainer.TryGetValue(pWeaponData, out animation1);
            return animation1;
        }

        /// <summary>
        /// Returns null for HP data that never went through CreateHPBar, or after DoFinalization
        /// cleared the map.
        /// </summary>
        public GameObject GetHPBarGobj(BaseMinMaxValue pHPData)
        {
            SliderAnimation animation1 = null;
            if (this.HPBarContainer.TryGetValue(pHPData, out animation1))
            {
                return animation1.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Returns the reload bar object for a weapon, or null if none is registered.
        /// </summary>
        public GameObject GetReloadBarGobj(WeaponPhysicalSimulator pWeaponData)
        {
            ReloadUI reloadui1 = null;
            if (!this.ReloadBarContainer.TryGetValue(pWeaponData, out reloadui1))
            {
                return null;
            }
            return reloadui1.gameObject;
        }

        /// <summary>
        /// Returns the ReloadUI component for a weapon, or null if none is registered.
        /// </summary>
        public ReloadUI GetReloadBarReloadUI(WeaponPhysicalSimulator pWeaponData)
        {
            ReloadUI reloadui1 = null;
            this.ReloadBarContainer.TryGetValue(pWeaponData, out reloadui1);
            return reloadui1;
        }

        /// <summary>
        /// Forwards the banner index to the camp's leader icon; pCamp must be a valid index into
        /// LeaderIcons.
        /// </summary>
        public void InitializeBannerIcon(byte pCamp, int pBannerIndex)
        {
            LeaderIcon icon1 = LeaderIcons[pCamp];
            icon1.SetBannerIndex(pBannerIndex);
        }

        /// <summary>
        /// Clones the camp's comic dialog template, activates it and pins it over the head. It
        /// returns a list to match the multiplayer path.
        /// </summary>
        public List<DialogAnimation> InitializeComicDialog(GameplayCamp campType, Transform pHeadAnchor)
        {
            if (MatchData.Instance.AreMultiPlayer)
            {
                return MonoBehaviorSingleton<MultiplayGame>.Instance.InitializeComicDialog(campType, pHeadAnchor);
            }
            List<DialogAnimation> list = new List<DialogAnimation>();
            // The GameplayCamp value is cast straight to an index, so ComicDialogs must have an
            // entry for each camp value used.
            DialogAnimation animation1 = Instantiate(ComicDialogs[(int)campType]);
            animation1.gameObject.SetActive(true);
            animation1.transform.SetParent(ComicDialogs[(int)campType].transform.parent, false);
            PersistentAlignAnchor anchor = animation1.GetComponent<PersistentAlignAnchor>();
            anchor.SetAnchor(pHeadAnchor, null, false);
            list.Add(animation1);
            return list;
        }

        /// <summary>
        /// Forwards the leader index to the camp's leader icon.
        /// </summary>
        public void InitializeLeaderIcon(byte pCamp, int pLeaderIndex)
        {
            LeaderIcon icon1 = LeaderIcons[pCamp];
            icon1.SetIndex(pLeaderIndex);
        }

        /// <summary>
        /// Prepares miss popups: it swaps the prefab sprite for the current language, then creates
        /// the pool once.
        /// </summary>
        private void InitializeMiss()
        {
            Image component = MissPrefab.GetComponentInChildren<Image>();
            // Example: with MissUIName "Image/Resource/Miss_", a languageMode that renders as X
            // loads "Image/Resource/Miss_X".
            component.sprite = Resources.Load<Sprite>(MissUIName + SettingDataDynamic.Instance.languageMode);
            // Guarded so a repeat DoInitialization does not create the pool twice.
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(MissUIName))
            {
                GameObjectHolder.Instance.ObjectPool.CreatePools(MissUIName, MissPrefab, false);
            }
        }

        /// <summary>
        /// Binds one HP data object to its slider: it subscribes for changes, draws the current
        /// value, then registers the pair.
        /// </summary>
        private void InitializeHP(BaseMinMaxValue pHPData, SliderAnimation pHPBar)
        {
            // The subscription comes before the Add. If the same HP data is added twice, Add
            // throws and the callback is already attached a second time.
            pHPData.ValueChangedCallback += OnHPChanged;
            pHPBar.SetValue(pHPData.Value, pHPData.MaxValue);
            HPBarContainer.Add(pHPData, pHPBar);
        }

        /// <summary>
        /// Max first, then current, so the ammo text is formatted against the new max. Example: 30
        /// shows 30 over 30 in plain color.
        /// </summary>
        public void InitMaxAmmo(int pMaxAmmo)
        {
            MaxAmmoNumber = pMaxAmmo;
            NowAmmoNumber = MaxAmmoNumber;
        }

        /// <summary>
        /// Confirm-dialog callback and the end point of the lose and time-up paths. It plays a
        /// click and notifies GAME_PLAY_LOSE.
        /// </summary>
        public void OnBackToMain(object obj)
        {
            AudioController.Instance.PlayDefaultClick();
            EventCenter.Notify(GameEvent.GAME_PLAY_LOSE, new EventData());
        }

        /// <summary>
        /// HP change callback: it redraws the matching slider and hides it when HP reaches exactly
        /// 0. Nothing in this class turns it back on.
        /// </summary>
        private void OnHPChanged(BaseMinMaxValue pHPData)
        {
            SliderAnimation animation1 = HPBarContainer[pHPData];
            animation1.SetValue(pHPData.Value, pHPData.MaxValue);
            if (pHPData.Value == 0)
            {
                animation1.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Banner range handler. It shows the staking button over a banner that is not yet On, but
        /// only for the local player's own controller.
        /// </summary>
        private void OnLocalPlayerEnterBannerRange(EventData pData)
        {
            BasedControllerEnterRangeEventData data = pData as BasedControllerEnterRangeEventData;
            // Compares exact runtime types, so a subclass of BannerController does not pass this
            // check.
            if (typeof(BannerController) == data.Target.GetType())
            {
                BannerController target = data.Target as BannerController;
                // Events raised by other players' controllers are ignored.
                if (TrueSyncHolder.Instance.LocalPlayer != data.Controller.owner)
                {
                    return;
                }
                // Banners already in the On state show no button.
                if (target.Status != BannerController.TriggerStatus.On)
                {
                    // The target is recorded here even if the kidnapper check below then hides the
                    // button again.
                    this.BasedControllerTarget = target;
                    Transform headAnchor = this.BasedControllerTarget.BasedStateController.GetHeadAnchor();
                    ButtonMessage component = this.StakingButton.GetComponent<ButtonMessage>();
                    // Clears any earlier word before the button is reused for this banner.
                    component.HidWord();
                    StakingButton.SetAnchor(headAnchor, null, false);
                    StakingButton.gameObject.SetActive(true);
                    // If another player holds the banner, the button stays visible with localized
                    // word 91130. If the local player holds it, the button is hidden again.
                    CharacterInputController exitingPlayer = target.GetKidnapper() as CharacterInputController;
                    if (exitingPlayer != null)
                    {
                        if (exitingPlayer.ID != TrueSyncHolder.Instance.LocalPlayer.Id)
                        {
                            component.SetWord(91130);
                            return;
                        }
                        component.HidWord();
                        this.StakingButton.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Staking range handler. The button appears only when the target belongs to a different
        /// camp than the player, and a leader target is set to its scared emotion.
        /// </summary>
        private void OnLocalPlayerEnterStakingRange(EventData pData)
        {
            BasedControllerEnterRangeEventData data = pData as BasedControllerEnterRangeEventData;
            // Stored before the camp check, so even a same-camp target becomes the current target.
            this.BasedControllerTarget = data.Target;
            byte playerCamp = data.PlayerCamp;
            if (this.BasedControllerTarget.Camp != playerCamp)
            {
                Transform headAnchor = this.BasedControllerTarget.BasedStateController.GetHeadAnchor();
                StakingButton.SetAnchor(headAnchor, null, false);
                StakingButton.gameObject.SetActive(true);
                if (this.BasedControllerTarget is LeaderController)
                {
                    LeaderController basedControllerTarget = this.BasedControllerTarget as LeaderController;
                    basedControllerTarget.SetEmotion(LeaderController.Emotion.SCARING);
                }
                if (this.BasedControllerTarget is GuiseLeaderController)
                {
                    GuiseLeaderController guiseLeaderController = this.BasedControllerTarget as GuiseLeaderController;
                    guiseLeaderController.SetEmotion(GuiseLeaderController.Emotion.SCARING);
                }
            }
        }

        /// <summary>
        /// Vehicle range handler. Unlike staking, the button appears only when the vehicle's camp
        /// matches the player's.
        /// </summary>
        private void OnLocalPlayerEnterVehicleRange(EventData pData)
        {
            BasedControllerEnterRangeEventData data = pData as BasedControllerEnterRangeEventData;
            this.BasedControllerTarget = data.Target;
            byte playerCamp = data.PlayerCamp;
            if (this.BasedControllerTarget.Camp == playerCamp)
            {
                StakingButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Banner exit handler. It ignores non-range event data and other players' controllers,
        /// then hides the button and forgets the target.
        /// </summary>
        private void OnLocalPlayerExitBannerRange(EventData pData)
        {
            BasedControllerEnterRangeEventData data = pData as BasedControllerEnterRangeEventData;
            if (data == null)
            {
                return;
            }
            if (TrueSyncHolder.Instance.LocalPlayer != data.Controller.owner)
            {
                return;
            }
            this.DisableStakingButton();
            this.BasedControllerTarget = null;
        }

        /// <summary>
        /// Staking exit handler. It always hides the button, calms the leader back to normal and
        /// forgets it.
        /// </summary>
        private void OnLocalPlayerExitStakingRange(EventData pData)
        {
            this.StakingButton.gameObject.SetActive(false);
            // A LeaderController is calmed only if InSitu returns true, but it is forgotten either
            // way.
            if ((this.BasedControllerTarget != null) && (this.BasedControllerTarget is LeaderController))
            {
                LeaderController basedControllerTarget = this.BasedControllerTarget as LeaderController;
                if (basedControllerTarget.InSitu())
                {
                    basedControllerTarget.SetEmotion(LeaderController.Emotion.NORMAL);
                }
                this.BasedControllerTarget = null;
            }
            // Runs only when the first branch did not clear the target. The guise leader is calmed
            // but stays the current target.
            if ((this.BasedControllerTarget != null) && (this.BasedControllerTarget is GuiseLeaderController))
            {
                GuiseLeaderController guiseLeaderController = this.BasedControllerTarget as GuiseLeaderController;
                guiseLeaderController.SetEmotion(GuiseLeaderController.Emotion.NORMAL);
            }
        }

        /// <summary>
        /// Hides the button, and forgets the target only if it is a vehicle, so a non-vehicle
        /// target set elsewhere is left in place.
        /// </summary>
        private void OnLocalPlayerExitVehicleRange(EventData pData)
        {
            StakingButton.gameObject.SetActive(false);
            if ((this.BasedControllerTarget != null) && (this.BasedControllerTarget is VehicleController))
            {
                this.BasedControllerTarget = null;
            }
        }

        /// <summary>
        /// Time-up action for LIMITED_TIME. Running out the clock counts as a win: time slows to
        /// 0.1, then after a 0.3 timer ShowWinView runs.
        /// </summary>
        public void OnModeLimitedTimeTimeUp(object obj)
        {
            Time.timeScale = 0.1f;
            Timer timer = new CountDownTimer(0.3f, () => ShowWinView());
            MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(timer);
        }

        /// <summary>
        /// Resume callback of the settings dialog. It restores normal time and restarts the fly
        /// effect loops that OnSettingClicked stopped.
        /// </summary>
        public void OnPlayGame(object obj)
        {
            AudioController.Instance.PlayDefaultCancel();
            Time.timeScale = 1f;
            UIService.SetFlyEffectLoopsActive(true);
        }

        /// <summary>
        /// One-shot turret defense handler. On the first vehicle entry it swaps itself for the
        /// enemy-dead listener, so kills count only after the player has entered.
        /// </summary>
        private void OnPlayerEnterVehicle(EventData pData)
        {
            EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE, OnPlayerEnterVehicle);
            EventCenter.AddListener(GameEvent.GAME_PLAY_ENEMY_DEAD, OnTurretKill);
        }

        /// <summary>
        /// Pauses the match (timeScale 0, fly effect loops off) and opens a two-button confirm. One
        /// button leads to OnBackToMain and the other to OnPlayGame, per ConfirmUI.
        /// </summary>
        public void OnSettingClicked()
        {
            UIService.SetFlyEffectLoopsActive(false);
            Time.timeScale = 0f;
            AudioController.Instance.PlayDefaultClick();
            UIService.ShowConfirmUI(ConfirmUI.UIType.TwoBtn, LocalizationManager.Instance.GetLocalizedString(91110), null, new Action<object>(OnBackToMain), new Action<object>(OnPlayGame));
        }

        /// <summary>
        /// Time-up action for most modes: it slows time, then after a 0.3 timer takes the lose
        /// path.
        /// </summary>
        public void OnTimeUp(object obj)
        {
            Time.timeScale = 0.1f;
            GameMode stageGameMode = MatchData.Instance.GetStageGameMode();
            // Accumulated score first notifies GAME_TIME_UP with true, then goes through the same
            // lose notification.
            if (stageGameMode == GameMode.ACCUMULATED_SCORE)
            {
                Timer timer = new CountDownTimer(0.3f, () =>
                {
                    EventCenter.Notify(GameEvent.GAME_TIME_UP, new GameTimeUpEventData(true));
                    OnBackToMain(null);
                });
                MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(timer);
            }
            else
            {
                Timer timer2 = new CountDownTimer(0.3f, () => OnBackToMain(null));
                MonoBehaviorSingleton<TimerManager>.Instance.AddHeartbeat(timer2);
            }
        }

        /// <summary>
        /// Counts a turret kill right away, then flies an effect from the dead enemy to the mission
        /// anchor. The on-screen count is refreshed only when the flight ends.
        /// </summary>
        private void OnTurretKill(EventData pData)
        {
            EnemyEventData data = pData as EnemyEventData;
            // The count lives in a static on EnemyGroupObject, not in this HUD.
            EnemyGroupObject.CurKillAmount += 1;
            UIService.PlayFlyEffect(data.DeadCharData.transform.position, MissionTargetAnchor, FLY_EFFECT_DURATION, () => UpdateTurretKillCount(null));
        }

        /// <summary>
        /// Destroys the first direct child of ReloadUIGroup with this name, whether it came from a
        /// pool or not. A missing name does nothing.
        /// </summary>
        public void RemoveReloadUI(string name)
        {
            Transform child = ReloadUIGroup.Find(name);
            if (null != child)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Delegates to the countdown widget's unlimited mode. No time-up action is subscribed on
        /// this path.
        /// </summary>
        public void SetGameUnlmiitTime()
        {
            GameCountdownTimer.SetUnlimitTime();
        }

        /// <summary>
        /// Starts the clock with a minutes and seconds span and hooks the per-tick alerts. It then
        /// picks a time-up action by mode.
        /// </summary>
        public void SetGameCountdownTime(int pMinutes, int pSeconds)
        {
            GameCountdownTimer.SetTime(new TimeSpan(0, pMinutes, pSeconds), "[m]:[s]");
            // Each call adds another handler to OnTimeChange and TimeUpAction, and nothing in this
            // class removes them.
            GameCountdownTimer.OnTimeChange += new Action<double>(this.GamePlayTimeVIM);
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                case GameMode.HIJACKED_NUMBER:
                case GameMode.SEND_BOMB:
                case GameMode.DEATHMATCH:
                case GameMode.CHAOS:
                case GameMode.ACCUMULATED_SCORE:
                case GameMode.TURRET_DEFENSE:
                case GameMode.GUISE_LEADER:
                case GameMode.ESCORT_LEADER:
                case GameMode.ESCAPE:
                case GameMode.ELECTRIC_TOWER:
                case GameMode.FIND_TREASURE:
                case GameMode.KILL_BOSS:
                    GameCountdownTimer.TimeUpAction += new Action<object>(OnTimeUp);
                    break;

                case GameMode.LIMITED_TIME:
                    GameCountdownTimer.TimeUpAction += new Action<object>(OnModeLimitedTimeTimeUp);
                    break;

                // King of the hill subscribes no time-up action, as do any modes not listed here.
                case GameMode.KING_OF_THE_HILL:
                    break;
            }
        }

        /// <summary>
        /// Writes the mission title and progress line for the stage's mode. pPhase matters only for
        /// GUISE_LEADER and TURRET_DEFENSE.
        /// </summary>
        public void SetGameMessage(int pPhase = 1)
        {
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                    SetTargetTitle(91109);
                    // Leader-style modes compare finished leaders with camp 1's leader count. The
                    // finished count is shown in red until it reaches that count. Example: 1 of 3
                    // shows a red 1; 3 of 3 shows plain values.
                    if (GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber < GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1))
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber), GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    else
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber, GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    break;

                case GameMode.HIJACKED_NUMBER:
                    SetTargetTitle(91114);
                    if (GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber < GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1))
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber), GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    else
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber, GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    break;

                case GameMode.SEND_BOMB:
                    SetTargetTitle(91115);
                    if (GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber < GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1))
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber), GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    else
                    {
                        TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), GameObjectHolder.Instance.BasedControllerManager.FinishLeaderNumber, GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber(1));
                    }
                    break;

                case GameMode.DEATHMATCH:
                    SetTargetTitle(91116);
                    UpdateDeathmatchNumber();
                    break;

                // Modes with no numeric goal clear the progress line.
                case GameMode.LIMITED_TIME:
                    SetTargetTitle(91117);
                    TargetScheduleText.text = string.Empty;
                    break;

                case GameMode.CHAOS:
                    SetTargetTitle(91118);
                    UpdateChaosNumber();
                    break;

                case GameMode.KING_OF_THE_HILL:
                    SetTargetTitle(91119);
                    TargetScheduleText.text = string.Empty;
                    break;

                case GameMode.ACCUMULATED_SCORE:
                    SetTargetTitle(91120);
                    TargetScheduleText.text = string.Empty;
                    break;

                // Phase 1 shows a red 0 out of 1, phase 2 shows 1 out of 1, and any other phase
                // leaves the line unchanged.
                case GameMode.GUISE_LEADER:
                    SetTargetTitle(91162);
                    if (pPhase == 1)
                    {
                        TargetScheduleText.text = "<color=#ff0000>0</color>/1";
                    }
                    else if (pPhase == 2)
                    {
                        TargetScheduleText.text = "1/1";
                    }
                    break;

                // Phase 1 shows only the title with an empty line. Phase 2 switches to the kill
                // count, which can schedule a win at once if the target is already met.
                case GameMode.TURRET_DEFENSE:
                    if (pPhase != 1)
                    {
                        if (pPhase == 2)
                        {
                            SetTargetTitle(CONDITION_TEXT_TURRET_DEFENSE_2);
                            UpdateTurretKillCount(null);
                        }
                    }
                    else
                    {
                        SetTargetTitle(CONDITION_TEXT_TURRET_DEFENSE_1);
                        TargetScheduleText.text = string.Empty;
                    }
                    break;

                case GameMode.ESCORT_LEADER:
                    SetTargetTitle(91164);
                    TargetScheduleText.text = string.Empty;
                    break;

                // Escape and find treasure set only the title and leave the progress line as it
                // was.
                case GameMode.ESCAPE:
                    SetTargetTitle(91191);
                    break;

                case GameMode.ELECTRIC_TOWER:
                    SetTargetTitle(CONDITION_TEXT_ELECTR_TOWER_TITLE);
                    UpdateElectrTowerNumber();
                    break;

                case GameMode.FIND_TREASURE:
                    SetTargetTitle(91193);
                    break;

                case GameMode.KILL_BOSS:
                    this.SetTargetTitle(CONDITION_TEXT_BOSS_TITLE);
                    this.UpdateBOSSNumber();
                    break;
            }
            // A stage listed in the special message data replaces the mode title. It must run
            // after the switch, so the override wins.
            if (StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.ContainsKey(BattleData.Instance.CurStageID))
            {
                this.SetTargetTitle(StaticBase<int, SpecialStageMessageData, SpecialStageMessageDataManager>.Instance.Find(BattleData.Instance.CurStageID).MissionMessageID);
            }
        }

        /// <summary>
        /// Writes the remaining revival seconds as plain text; DisableRevivalCountdownTime hides
        /// it.
        /// </summary>
        public void SetRevivalCountdownTime(int pTime)
        {
            Timer.text = pTime.ToString();
        }

        public void SetSplitScreenSetting()
        {
        }

        public void SetTargetScheduleText(string txt)
        {
            TargetScheduleText.text = txt;
        }

        public void SetTargetTitle(int id)
        {
            TargetTitleText.SetText(id);
        }

        /// <summary>
        /// Called once every player has joined. In single player it builds the character info UI,
        /// then hides the waiting message.
        /// </summary>
        public void ShowAllReady()
        {
            if (MatchData.Instance.PlayerCount == 1)
            {
                PlayerMessageGroup.CreateCharacterMessageUI();
            }
            WaitingOtherPlayersJoin.gameObject.SetActive(false);
        }

        public void ShowDebugMessage(string pMessage)
        {
            DebugMessage.text = pMessage;
            DebugMessage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Points each navigation arrow from the player to one leader anchor. pLeaderAnchors must
        /// not be longer than LeaderNavigations.
        /// </summary>
        public void ShowLeaderNavigation(Transform pSelf, Transform[] pLeaderAnchors)
        {
            for (int i = 0; i < pLeaderAnchors.Length; i++)
            {
                Transform anchor = pLeaderAnchors[i];
                Navigation navigation = LeaderNavigations[i];
                navigation.SetNavigation(pSelf, anchor);
            }
        }

        /// <summary>
        /// Miss event handler. It takes a popup from the miss pool, pins it at the event's position
        /// and plays it, and the popup goes back to the pool when the animation ends.
        /// </summary>
        public void ShowMiss(EventData ed)
        {
            // Limited to single player, the only case where InitializeMiss created the pool.
            if (MatchData.Instance.PlayerCount <= 1)
            {
                GameObject go = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(MissUIName);
                go.SetActive(true);
                go.transform.SetParent(MissRoot, false);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.GetComponent<PersistentAlignAnchor>().SetAnchor((ed as FireMissEventData).pos, null, false);
                DialogAnimation animation = go.GetComponent<DialogAnimation>();
                // The lambda captures this popup, so each one returns itself when its own
                // animation ends.
                animation.playEndCallback = () => GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(go);
                animation.Show(0);
            }
        }

        /// <summary>
        /// Lose view goes through the same notification as leaving to main.
        /// </summary>
        private void ShowLoseView()
        {
            OnBackToMain(null);
        }

        /// <summary>
        /// Notifies GAME_PLAY_WIN; the scheduled win paths (limited time, turret defense) end here.
        /// </summary>
        private void ShowWinView()
        {
            EventCenter.Notify(GameEvent.GAME_PLAY_WIN, new EventData());
        }

        public void Update()
        {
        }

        /// <summary>
        /// Routes the count through NowAmmoNumber, so the text refreshes and its color rules apply.
        /// </summary>
        public void UpdateAmmo(int pAmmo)
        {
            NowAmmoNumber = pAmmo;
        }

        /// <summary>
        /// Boss progress: dead bosses in red until all are dead. The completed case prints the
        /// total on both sides.
        /// </summary>
        public void UpdateBOSSNumber()
        {
            if (EnemyGroupObject.AllDeadBOSSNum < EnemyGroupObject.AllBOSSNum)
            {
                TargetScheduleText.text = string.Format("{0}/{1}", string.Format("<color=#ff0000>{0}</color>", EnemyGroupObject.AllDeadBOSSNum), EnemyGroupObject.AllBOSSNum);
            }
            else
            {
                TargetScheduleText.text = string.Format("{0}/{1}", EnemyGroupObject.AllBOSSNum, EnemyGroupObject.AllBOSSNum);
            }
        }

        /// <summary>
        /// Chaos progress: dead enemies compared with camp 1's total from TrueSyncHolder, in red
        /// until reached. Once reached, both values show that total.
        /// </summary>
        public void UpdateChaosNumber()
        {
            if (EnemyGroupObject.AllDeadEnemyNum < TrueSyncHolder.Instance.GetAllCampNumber(1))
            {
                TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", EnemyGroupObject.AllDeadEnemyNum), TrueSyncHolder.Instance.GetAllCampNumber(1));
            }
            else
            {
                TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), TrueSyncHolder.Instance.GetAllCampNumber(1), TrueSyncHolder.Instance.GetAllCampNumber(1));
            }
        }

        /// <summary>
        /// Deathmatch progress against the stage's first value. Example: target 20 with 23 dead
        /// shows 20 and 20, because the completed branch prints the target twice.
        /// </summary>
        public void UpdateDeathmatchNumber()
        {
            if (EnemyGroupObject.AllDeadEnemyNum < MatchData.Instance.GetStageValue1())
            {
                TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", EnemyGroupObject.AllDeadEnemyNum), MatchData.Instance.GetStageValue1());
            }
            else
            {
                TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), MatchData.Instance.GetStageValue1(), MatchData.Instance.GetStageValue1());
            }
        }

        /// <summary>
        /// Tower progress uses the size of the destroyed-tower collection against the tower total.
        /// Unlike the boss and deathmatch counters, the completed case shows the real count.
        /// </summary>
        public void UpdateElectrTowerNumber()
        {
            if (EnemyGroupObject.AllDeadElectrTowerNum.Count < EnemyGroupObject.AllElectrTowerNum)
            {
                TargetScheduleText.text = string.Format("{0}/{1}", string.Format("<color=#ff0000>{0}</color>", EnemyGroupObject.AllDeadElectrTowerNum.Count), EnemyGroupObject.AllElectrTowerNum);
            }
            else
            {
                TargetScheduleText.text = string.Format("{0}/{1}", EnemyGroupObject.AllDeadElectrTowerNum.Count, EnemyGroupObject.AllElectrTowerNum);
            }
        }

        /// <summary>
        /// Loads icons into slots by position. The list must not have more entries than
        /// SkillIconImageArray.
        /// </summary>
        public void UpdateSkillIcon(List<string> pSkillIconNameList)
        {
            for (int i = 0; i < pSkillIconNameList.Count; i++)
            {
                UIService.LoadSkillIcon(SkillIconImageArray[i], pSkillIconNameList[i]);
            }
        }

        /// <summary>
        /// Turret kill display, and the only place the turret win is scheduled. Outside
        /// TURRET_DEFENSE it does nothing.
        /// </summary>
        private void UpdateTurretKillCount(EventData pData)
        {
            if (MatchData.Instance.GetStageGameMode() == GameMode.TURRET_DEFENSE)
            {
                if (EnemyGroupObject.CurKillAmount < EnemyGroupObject.MaxSpawnAmount)
                {
                    TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", EnemyGroupObject.CurKillAmount), EnemyGroupObject.MaxSpawnAmount);
                }
                else
                {
                    TargetScheduleText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), EnemyGroupObject.CurKillAmount, EnemyGroupObject.MaxSpawnAmount);
                }
                // The latch ensures one win per HUD even if kills keep arriving after the target
                // is met.
                if (EnemyGroupObject.CurKillAmount >= EnemyGroupObject.MaxSpawnAmount && !_turretWinScheduled)
                {
                    _turretWinScheduled = true;
                    Time.timeScale = 0.1f;
                    // MonoBehaviour.Invoke runs on scaled time, so at timeScale 0.1 the 0.3 delay
                    // lasts about 3 real seconds.
                    base.Invoke("ShowWinView", 0.3f);
                }
                // Integer division picks the midpoint. Example: MaxSpawnAmount 15 gives 7. The log
                // is skipped while a message under the same key is already present.
                if ((EnemyGroupObject.CurKillAmount == (EnemyGroupObject.MaxSpawnAmount / 2)) && !SystemMessage.SystemManger.ContainsKey(VIM_KEY.ENEMY_DEAD))
                {
                    UIManager.SystemLogUI(VIM_TURRET_KILL_HALF_ENEMIES, VIM_KEY.ENEMY_DEAD, 2f);
                }
            }
        }

        /// <summary>
        /// Current ammo shown in AmmoText. Assigning it rewrites the text: -1 shows the infinite
        /// label, a positive count shows current against max, and 0 or any other negative value
        /// shows the count in red.
        /// </summary>
        public int NowAmmoNumber
        {
            get
            {
                return this._nowAmmoNumber;
            }
            set
            {
                this._nowAmmoNumber = value;
                // -1 is the vehicle or unlimited marker, set by ChangeUIForVehicle.
                if (this.NowAmmoNumber == -1)
                {
                    this.AmmoText.text = LocalizationManager.Instance.GetLocalizedString(INFINITE_TEXT);
                }
                else if (this.NowAmmoNumber > 0)
                {
                    // Example: 12 with max 30 formats both values plainly through localized format
                    // 90815.
                    this.AmmoText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), this.NowAmmoNumber, this.MaxAmmoNumber);
                }
                else
                {
                    // Example: 0 with max 30 puts a red 0 into the same localized format.
                    this.AmmoText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", this.NowAmmoNumber), this.MaxAmmoNumber);
                }
            }
        }
    }
}
