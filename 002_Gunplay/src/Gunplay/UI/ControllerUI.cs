/*
 * Drives the on-screen gameplay UI for one local player's view: bars, texts and icons that follow
 * characters' heads, the ammo and skill cooldown displays, and one interaction button shown near
 * staking, banner and vehicle targets. DoInitialization subscribes the range, control-change, miss
 * and (in boss mode) boss events to EventCenter. DoFinalization, also run from OnDestroy, removes
 * those listeners and detaches the HP callbacks. Each head element is spawned under HPPanelUI,
 * given a PersistentAlignAnchor bound to a transform and camera, and stored in a dictionary keyed
 * by its data source so later updates and lookups can find it. The enter and exit range handlers
 * share state through BasedControllerTarget.
 */
using Gunplay.Data; 
using Gunplay.Game;
using Gunplay.Feature;
using EvtaRio.Library;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Gunplay.UI
{
    /// <summary>
    /// 각 Local Player에 따른 UI 객체의 컨트롤러
    /// </summary>
    public class ControllerUI : EvtaRio.Library.BaseUI
    {
	    /// <summary>
	    /// Passed to MultiplayGame.GetControllers to fetch this player's camera, which ShowMiss and
	    /// CreateBOSSIcon use to place their markers.
	    /// </summary>
	    public int ControllerIndex;
	    
        [HideInInspector]
        public GameObject HPPanel;
        /// <summary>
        /// Parent for all spawned head bars, reload texts, score popups, dialogs and miss markers;
        /// it must be assigned before any Create, Add or Show method runs.
        /// </summary>
        [HideInInspector]
        public GameObject HPPanelUI;
        [HideInInspector]
        public RectTransform rectTransform;
        public LongPressListener FireListener;
        public ClickListener StakingListener;
        /// <summary>
        /// Three skill slots; SkillMaskImageArray uses the same indices, so a skill index must be
        /// valid in both arrays.
        /// </summary>
        public ClickListener[] UseSkillListenerArray = new ClickListener[3];       
        public Image FireMaskImage;
        public Image[] SkillMaskImageArray = new Image[3];

        /// <summary>
        /// One shared interaction button that is moved over whichever staking, banner or vehicle
        /// target is in range, so only one target can show it at a time.
        /// </summary>
        [SerializeField]
        private PersistentAlignAnchor StakingButton;
        /// <summary>
        /// Indexed directly by camp number, so a camp value must be below the array length when HP
        /// or auto-reload bars are created.
        /// </summary>
        [SerializeField]
        private CampUIPrefab[] Camps;
        [SerializeField]
        private LeaderIcon[] LeaderIcons;
        [SerializeField]
        public Transform HPBarGroup;
        [SerializeField]
        private Transform AutoReloadBarGroup;
        /// <summary>
        /// Indexed by the integer value of GameplayCamp in InitializeComicDialog.
        /// </summary>
        [SerializeField]
        private GameObject[] ComicDialogs;
        /// <summary>
        /// Template for the pooled miss markers; InitializeMiss changes its sprite by language
        /// before the pool is built.
        /// </summary>
        [SerializeField]
        private GameObject MissPrefab;
        [SerializeField]
        private Transform MissRoot;
        [SerializeField]
        private Text AmmoText;

        public RectTransform ReloadUIGroup;
        public CharacterInformationGroup PlayerMessageGroup;
        public GameObject CallBackUI;

        [SerializeField]
        private Image[] SkillIconImageArray;//技能圖片槽
        [SerializeField]
        private Transform TargetIconRoot;
        [SerializeField]
        private GameObject BOSSIcon;
        /// <summary>
        /// Keyed by HP data because OnHPChanged receives only the data object; DoFinalization walks
        /// these keys to unsubscribe.
        /// </summary>
        private Dictionary<BaseMinMaxValue, SliderAnimation> HPBarContainer = new Dictionary<BaseMinMaxValue, SliderAnimation>();
        /// <summary>
        /// Weapon-keyed lookups for the bars; the getters below return null for weapons that were
        /// never registered.
        /// </summary>
        private Dictionary<WeaponPhysicalSimulator, SliderAnimation> AutoReloadBarContainer = new Dictionary<WeaponPhysicalSimulator, SliderAnimation>();
        private Dictionary<WeaponPhysicalSimulator, ReloadUI> ReloadBarContainer = new Dictionary<WeaponPhysicalSimulator, ReloadUI>();
        /// <summary>
        /// Holds at most one hold-reload text per character, from either the normal or the occupy
        /// prefab, because both Add methods insert here and Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        private Dictionary<CharacterInputController, ReloadUI> ReloadTextUIContainer = new Dictionary<CharacterInputController, ReloadUI>();
        /// <summary>
        /// Target of the last accepted enter-range event; the exit handlers read it to reset
        /// emotions and then clear it.
        /// </summary>
        public BasedController BasedControllerTarget { get; private set; }

        /// <summary>
        /// These Resources paths also serve as object pool keys.
        /// </summary>
        private static string ReloadUIName = "Prefab/UI/GamePlay/ReloadUI";
        private static string ReloadTextUIName = "Prefab/UI/GamePlay/ReloadTextUI";
        private static string ReloadTextUI_OccupyName = "Prefab/UI/GamePlay/ReloadTextUI_Occupy";

        [SerializeField]
        private GameObject BannerScore;
        /// <summary>
        /// Prefix of the miss sprite path, completed with the current language mode; it is also the
        /// key of the miss pool.
        /// </summary>
        private static string MissUIName = "Image/Resource/Miss_";
        [SerializeField]
        public GameObject ButtonSwichMembers;

        private void Awake()
        {
			rectTransform = gameObject.GetComponent<RectTransform>();
        }
        
        /// <summary>
        /// Must run once before the UI receives gameplay events. The boss listener is added only in
        /// KILL_BOSS mode, so no event hides BOSSIcon in other modes.
        /// </summary>
        public void DoInitialization()
        {
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnLocalPlayerEnterStakingRange);
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnLocalPlayerExitStakingRange);
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_BANNER_RANGE, OnLocalPlayerEnterBannerRange);
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, OnLocalPlayerExitBannerRange);
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE_RANGE, OnLocalPlayerEnterVehicleRange);
			EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, OnLocalPlayerExitVehicleRange);
			EventCenter.AddListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeUIForControlPlayer);
			EventCenter.AddListener(GameEvent.GAME_PLAY_FIRE_MISS, ShowMiss);
			// Builds the miss pool so that ShowMiss, subscribed just above, has objects to take.
			InitializeMiss();
			if (MatchData.Instance.GetStageGameMode() == GameMode.KILL_BOSS)
			{
				EventCenter.AddListener(GameEvent.CHECK_BOSS, BossDeadEvent);
			}
		}

        /// <summary>
        /// Each HP data source is unsubscribed before the map is cleared, so later HP changes no
        /// longer call OnHPChanged on this UI.
        /// </summary>
        public void DoFinalization()
        {
            if (null != HPBarContainer)
            {
				foreach (BaseMinMaxValue min in HPBarContainer.Keys)
				{
					min.ValueChangedCallback -= OnHPChanged;
				}
				HPBarContainer.Clear();
            }
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnLocalPlayerEnterStakingRange);
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnLocalPlayerExitStakingRange);
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_BANNER_RANGE, OnLocalPlayerEnterBannerRange);
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_BANNER_RANGE, OnLocalPlayerExitBannerRange);
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_VEHICLE_RANGE, OnLocalPlayerEnterVehicleRange);
			EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, OnLocalPlayerExitVehicleRange);
			EventCenter.RemoveListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeUIForControlPlayer);
			EventCenter.RemoveListener(GameEvent.GAME_PLAY_FIRE_MISS, ShowMiss);
			EventCenter.RemoveListener(GameEvent.CHECK_BOSS, BossDeadEvent);
		}

        protected override void OnDestroy()
        {
            base.OnDestroy();
			DoFinalization();
		}

        void Start()
        {
            // Both start hidden, and nothing in this class shows them again.
            HPPanel.SetActive(false);
			HPBarGroup.gameObject.SetActive(false);
		}

        /// <summary>
        /// Character 頭上的 HP Bar
        /// </summary>
        public void CreateHPBar(BaseMinMaxValue pHPData, byte pCamp, Transform pHeadAnchor, Camera camera)
        {
            // The prefab comes from the camp's CampUIPrefab, so each camp can use its own bar
            // look.
            GameObject hpBarGobj = GameObjectSpawner.Spawn(Camps[pCamp].HPBarPrefab, HPPanelUI.transform, Vector3.zero);
			hpBarGobj.SetActive(true);
			// Keeps the bar following the head anchor, projected through the given camera.
			PersistentAlignAnchor align = hpBarGobj.AddComponent<PersistentAlignAnchor>();
			align.SetAnchor(pHeadAnchor, camera);
            SliderAnimation hpBar = hpBarGobj.GetComponent<SliderAnimation>();
            hpBar.gameObject.name = string.Format("Camp{0}_{1}", pCamp, hpBar.gameObject.name);
            // From here on, every change to pHPData refreshes this bar through OnHPChanged.
            pHPData.ValueChangedCallback += OnHPChanged;
			hpBar.SetValue(pHPData.Value, pHPData.MaxValue);
            // Dictionary.Add throws if the same HP data is registered twice, so each HP source
            // gets one bar per ControllerUI.
            HPBarContainer.Add(pHPData, hpBar);
		}

        public GameObject GetHPBarGobj(BaseMinMaxValue pHPData)
        {
            // The indexer throws KeyNotFoundException when no bar was created for this data.
            return HPBarContainer[pHPData].gameObject;
        }

        private void OnHPChanged(BaseMinMaxValue pHPData)
        {
            SliderAnimation hpBar = HPBarContainer[pHPData];
			hpBar.SetValue(pHPData.Value, pHPData.MaxValue);
            // A bar that reaches zero is hidden, not destroyed, and stays in the map. A later
            // nonzero value updates the slider but does not reactivate the bar.
            if (pHPData.Value == 0)
            {
                hpBar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the staking button over a target from another camp and sets a leader's emotion to
        /// scaring. A target in the player's own camp is stored but shows nothing.
        /// </summary>
        private void OnLocalPlayerEnterStakingRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData eventData = pData as BasedControllerEnterRangeEventData;
	        if (null == eventData)
	        {
		        return;
	        }
	        // An event with no controller is accepted. One whose controller is not in this UI's
	        // group belongs to another local player's UI and is ignored; the other range handlers
	        // apply the same filter.
	        if (null != eventData.Controller && !PlayerMessageGroup.IsControllerInGroup(eventData.Controller.ID))
	        {
		        return;
	        }
			
			BasedControllerTarget = eventData.Target;
			byte playerCamp = eventData.PlayerCamp;
	
			if (BasedControllerTarget.Camp != playerCamp)
	        {
				Transform targetHeadAnchor = BasedControllerTarget.BasedStateController.GetHeadAnchor();
				StakingButton.SetAnchor(targetHeadAnchor, null, false);
				StakingButton.gameObject.SetActive(true);

				// The two leader types are checked separately because each has its own Emotion
				// enum.
				if (BasedControllerTarget is LeaderController)
				{
					LeaderController targetController = BasedControllerTarget as LeaderController;
					targetController.SetEmotion(LeaderController.Emotion.SCARING);
				}

				if (BasedControllerTarget is GuiseLeaderController)
				{
					GuiseLeaderController targetController = BasedControllerTarget as GuiseLeaderController;
					targetController.SetEmotion(GuiseLeaderController.Emotion.SCARING);
				}

			}
        }

        private void OnLocalPlayerExitStakingRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData eventData = pData as BasedControllerEnterRangeEventData;
	        if (null == eventData)
	        {
		        return;
	        }
	        if (null != eventData.Controller && !PlayerMessageGroup.IsControllerInGroup(eventData.Controller.ID))
	        {
		        return;
	        }

	        StakingButton.gameObject.SetActive(false);

			// A LeaderController returns to normal only while InSitu is true, while a
			// GuiseLeaderController always does.
			if (BasedControllerTarget != null && BasedControllerTarget is LeaderController)
			{
				LeaderController targetController = BasedControllerTarget as LeaderController;
				if (targetController.InSitu())
				{
					targetController.SetEmotion(LeaderController.Emotion.NORMAL);
				}
			}
			if (BasedControllerTarget != null && BasedControllerTarget is GuiseLeaderController)
			{
				GuiseLeaderController targetController = BasedControllerTarget as GuiseLeaderController;
				targetController.SetEmotion(GuiseLeaderController.Emotion.NORMAL);
			}
			// Cleared whatever the target's type, so a following exit event finds nothing to
			// reset.
			BasedControllerTarget = null;
        }

        /// <summary>
        /// Hides the button and forgets the target without touching any emotion, unlike the exit
        /// handler.
        /// </summary>
        public void ClearPlayerExitStakingRange()
        {
			StakingButton.gameObject.SetActive(false);
			BasedControllerTarget = null;
		}

        private void OnLocalPlayerEnterBannerRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData enterBannerRange = pData as BasedControllerEnterRangeEventData;
	        if (null == enterBannerRange)
	        {
		        return;
	        }
	        if (null != enterBannerRange.Controller && !PlayerMessageGroup.IsControllerInGroup(enterBannerRange.Controller.ID))
	        {
		        return;
	        }

	        // Exact type comparison, so a subclass of BannerController does not count as a banner
	        // here.
	        if (typeof(BannerController) == enterBannerRange.Target.GetType())
	        {
		        BannerController bannerController = enterBannerRange.Target as BannerController;
		        // A banner whose status is On gets no button and leaves BasedControllerTarget as
		        // it was.
		        if (bannerController.Status != BannerController.TriggerStatus.On)
		        {
			        BasedControllerTarget = bannerController;

			        Transform targetHeadAnchor = BasedControllerTarget.BasedStateController.GetHeadAnchor();
			        ButtonMessage skillButtonMessage = StakingButton.GetComponent<ButtonMessage>();
			        // Clears any text left from an earlier banner before deciding what to show.
			        skillButtonMessage.HidWord();
			        StakingButton.SetAnchor(targetHeadAnchor, null, false);
			        StakingButton.gameObject.SetActive(true);
			        // If a character holds the banner, one outside this UI's group gets the button
			        // with a text, and one inside the group hides the button. A banner with no
			        // such holder keeps the bare button.
			        CharacterInputController cic = bannerController.GetKidnapper() as CharacterInputController;
			        if (cic != null)
			        {
				        if (!PlayerMessageGroup.IsControllerInGroup(cic.ID))
				        {
					        skillButtonMessage.SetWord(91130);
				        }
				        else
				        {
					        skillButtonMessage.HidWord();
					        StakingButton.gameObject.SetActive(false);
				        }
			        }
		        }
	        }
        }

        private void OnLocalPlayerExitBannerRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData enterBannerRange = pData as BasedControllerEnterRangeEventData;
	        if (null == enterBannerRange)
	        {
		        return;
	        }
	        if (null != enterBannerRange.Controller && !PlayerMessageGroup.IsControllerInGroup(enterBannerRange.Controller.ID))
	        {
		        return;
	        }
	        // Clears the target whatever its type, unlike the vehicle exit handler.
	        DisableStakingButton();
			BasedControllerTarget = null;
        }

        public void DisableStakingButton()
        {
            StakingButton.gameObject.SetActive(false);
        }

		public void InitializeLeaderIcon(byte pCamp, int pLeaderIndex)
		{
			// LeaderIcons is indexed by camp, as Camps is.
			LeaderIcon leaderIcon = LeaderIcons[pCamp];
			leaderIcon.SetIndex(pLeaderIndex);
		}

        public void InitializeBannerIcon(byte pCamp, int pBannerIndex)
        {
            LeaderIcon leaderIcon = LeaderIcons[pCamp];
            leaderIcon.SetBannerIndex(pBannerIndex);
        }

		public void UpdateFireFillAmount(float fill)
		{
			FireMaskImage.fillAmount = fill;
		}

        /// <summary>
        /// The setter always rewrites AmmoText, so every ammo update goes through the property.
        /// </summary>
        private int _nowAmmoNumber;//目前子彈數量
        public int NowAmmoNumber
        {
            get
            {
                return _nowAmmoNumber;
            }
            set
            {
                _nowAmmoNumber = value;
                // There are three cases. -1 shows a fixed localized text, positive values show
                // current and max, and zero or any other negative value shows the count inside a
                // red color tag. With max 30, a value of 12 uses the plain format, while 0 is
                // wrapped in red.
                if (NowAmmoNumber == -1)//無限子彈預設 -1
                {
                    AmmoText.text = LocalizationManager.Instance.GetLocalizedString(91163);
                }
                else
                {
                    if (NowAmmoNumber > 0)
                    {
                        AmmoText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), NowAmmoNumber, MaxAmmoNumber);
                    }
                    else
                    {
                        AmmoText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(90815), string.Format("<color=#ff0000>{0}</color>", NowAmmoNumber), MaxAmmoNumber);
                    }
                }
           
            }
        }
        /// <summary>
        /// The setter reads this, so it must be set before NowAmmoNumber for the text to show a new
        /// maximum.
        /// </summary>
        private int MaxAmmoNumber;//最大子彈數量
        public void InitMaxAmmo(int pMaxAmmo)
        {
            MaxAmmoNumber = pMaxAmmo;
            // Starts full: InitMaxAmmo(30) displays 30 as both current and max.
            NowAmmoNumber = MaxAmmoNumber;
        }
        public void UpdateAmmo(int pAmmo)
        {
            NowAmmoNumber = pAmmo;
        }

		public void UpdateSkillFillAmount(int skillIndex, float fill)
		{
			SkillMaskImageArray[skillIndex].fillAmount = fill;
		}

        /// <summary>
        /// Spawned inactive, so nothing shows until a caller activates it through
        /// GetAutoReloadBarGobj. It sits 4 units above the head anchor, below the 6-unit reload bar
        /// and reload text.
        /// </summary>
        public void CreateAutoReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor, Camera camera)
        {
            CampUIPrefab campUIPrefab = Camps[pCamp];
            GameObject barGobj = GameObjectSpawner.Spawn(Camps[pCamp].AutoReloadBarPrefab, HPPanelUI.transform, Vector3.zero);
            barGobj.SetActive(false);
            barGobj.transform.localScale = Vector3.one;
            barGobj.transform.localPosition = Vector3.zero;
            barGobj.name = string.Format("AutoReloadBar Camp{0}_{1}", pCamp, barGobj.name);
            PersistentAlignAnchor align = barGobj.AddComponent<PersistentAlignAnchor>();
            align.SetAnchor(pHeadAnchor, camera);
            align.SetOffset(new Vector3(0, 4, 0));
            SliderAnimation bar = barGobj.GetComponent<SliderAnimation>();
            // Starts full.
            bar.SetValue(1, 1);
            // Throws if a weapon is registered twice.
            AutoReloadBarContainer.Add(pWeaponData, bar);
        }

        public GameObject GetAutoReloadBarGobj(WeaponPhysicalSimulator pWeaponData)
        {
            SliderAnimation bar = null;
            // Returns null for an unknown weapon instead of throwing.
            if (AutoReloadBarContainer.TryGetValue(pWeaponData, out bar))
            {
                return bar.gameObject;
            }
            return null;
        }

        public SliderAnimation GetAutoReloadBarSliderAnimation(WeaponPhysicalSimulator pWeaponData)
        {
            SliderAnimation bar = null;
            AutoReloadBarContainer.TryGetValue(pWeaponData, out bar);
            return bar;
        }

        public void CreateReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor, Camera camera)
        {
            // The pool is created on first use from an instantiated Resources copy that serves as
            // its template; later calls, including those from other ControllerUIs, reuse it.
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadUIName))
            {
                GameObject ReloadUIGameObject = Instantiate(Resources.Load(ReloadUIName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadUIName, ReloadUIGameObject, false);
            }

            GameObject barGobj = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadUIName);
            barGobj.SetActive(false);
            // Passing false keeps local values, so the scale and position reset below are relative
            // to HPPanelUI.
            barGobj.transform.SetParent(HPPanelUI.transform, false);
            barGobj.transform.localScale = Vector3.one;
            barGobj.transform.localPosition = Vector3.zero;
            barGobj.name = string.Format("ReloadBar Camp{0}_{1}", pCamp, barGobj.name);
            PersistentAlignAnchor align = barGobj.AddComponent<PersistentAlignAnchor>();
            align.SetAnchor(pHeadAnchor, camera);
            align.SetOffset(new Vector3(0, 6, 0));
            ReloadUI bar = barGobj.GetComponent<ReloadUI>();
            ReloadBarContainer.Add(pWeaponData, bar);
        }

        public GameObject GetReloadBarGobj(WeaponPhysicalSimulator pWeaponData)
        {
            ReloadUI bar = null;
            if (ReloadBarContainer.TryGetValue(pWeaponData, out bar))
            {
                return bar.gameObject;
            }
            return null;
        }

        public ReloadUI GetReloadBarReloadUI(WeaponPhysicalSimulator pWeaponData)
        {
            ReloadUI bar = null;
            ReloadBarContainer.TryGetValue(pWeaponData, out bar);
            return bar;
        }

        /// <summary>
        /// Shows a hold-reload countdown over a character's head and works with UpdateHoldReloadUI
        /// and DestroyHoldReloadUI. Callers can check HasHoldReloadUI first, since the map rejects
        /// a second entry for the same character.
        /// </summary>
        public ReloadUI AddReloadTextUI(CharacterInputController cic, string name, Camera camera)
        {
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadTextUIName))
            {
                GameObject ReloadTextUIGameObject = Instantiate(Resources.Load(ReloadTextUIName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadTextUIName, ReloadTextUIGameObject, false);
            }

            GameObject reloadTextUIObject = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadTextUIName);
            reloadTextUIObject.SetActive(true);
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(HPPanelUI.transform, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            PersistentAlignAnchor align = reloadTextUIObject.GetComponent<PersistentAlignAnchor>();
            // A pooled object may already carry an anchor from an earlier use, so one is added
            // only when missing.
            if (align == null)
            {
                align = reloadTextUIObject.AddComponent<PersistentAlignAnchor>();
            }
            align.SetAnchor(cic.StateController.HeadAnchor, camera);
            align.SetOffset(new Vector3(0, 6, 0));
            ReloadUI bar = reloadTextUIObject.GetComponent<ReloadUI>();
            ReloadTextUIContainer.Add(cic, bar);
            return bar;
        }

        /// <summary>
        /// Same steps as AddReloadTextUI, but with the occupy prefab and its own pool.
        /// </summary>
        public ReloadUI AddReloadTextUIForOccupy(CharacterInputController cic, string name, Camera camera)
        {
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(ReloadTextUI_OccupyName))
            {
                GameObject ReloadTextUIGameObject = Instantiate(Resources.Load(ReloadTextUI_OccupyName)) as GameObject;
                GameObjectHolder.Instance.ObjectPool.CreatePools(ReloadTextUI_OccupyName, ReloadTextUIGameObject, false);
            }
            GameObject reloadTextUIObject = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(ReloadTextUI_OccupyName);
            reloadTextUIObject.SetActive(true);
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(HPPanelUI.transform, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            PersistentAlignAnchor align = reloadTextUIObject.GetComponent<PersistentAlignAnchor>();
            if (align == null)
            {
                align = reloadTextUIObject.AddComponent<PersistentAlignAnchor>();
            }
            align.SetAnchor(cic.StateController.HeadAnchor, camera);
            align.SetOffset(new Vector3(0, 6, 0));
            ReloadUI bar = reloadTextUIObject.GetComponent<ReloadUI>();
            ReloadTextUIContainer.Add(cic, bar);
            return bar;
        }

        public bool HasHoldReloadUI(CharacterInputController cic)
        {
            return ReloadTextUIContainer.ContainsKey(cic);
        }

        public void UpdateHoldReloadUI(CharacterInputController cic, float time, float totalTime)
        {
            ReloadUI bar = null;
            // Does nothing for a character without a countdown.
            if (!ReloadTextUIContainer.TryGetValue(cic, out bar))
            {
                return;
            }
            // SetCD gets the fraction time/totalTime and a label of the whole seconds plus one.
            // For example, time 2.3 with totalTime 5 gives 0.46 and "3", and time 0.4 gives "1".
            float value = time/totalTime;
            int s = (int)time + 1;
            bar.SetCD(value, s.ToString(), false);
        }

        public void DestroyHoldReloadUI(CharacterInputController cic)
        {
            ReloadUI bar = null;
            if (!ReloadTextUIContainer.TryGetValue(cic, out bar))
            {
                return;
            }
            // Returns the object to the pool and drops the map entry, so the same character can
            // get a new countdown later.
            GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(bar.gameObject);
            ReloadTextUIContainer.Remove(cic);
        }

        public GameObject AddReloadTextUIForBanner(string name, GameplayCamp camp)
        {
            // Camp A uses the _01 prefab and every other camp the _02 one. The object is neither
            // pooled nor tracked, so the caller owns it.
            string uiResName = (camp == GameplayCamp.A) ? "Prefab/UI/GamePlay/ReloadTextUI_01" : "Prefab/UI/GamePlay/ReloadTextUI_02";
            GameObject reloadTextUIObject = Instantiate(Resources.Load(uiResName)) as GameObject;
            reloadTextUIObject.name = name;
            reloadTextUIObject.transform.SetParent(HPPanelUI.transform, false);
            reloadTextUIObject.transform.localScale = Vector3.one;
            reloadTextUIObject.transform.localPosition = Vector3.zero;
            return reloadTextUIObject;
        }

        public void RemoveReloadUI(string name)
        {
            // Transform.Find with a plain name searches only the direct children of ReloadUIGroup;
            // an unknown name is ignored.
            Transform reloadUI = ReloadUIGroup.Find(name);
            if (null == reloadUI)
            {
                return;
            }
            Destroy(reloadUI.gameObject);
        }
        
        /// <summary>
        /// Resyncs ammo, fire mask and skill masks to the newly controlled character. Ammo and
        /// skill fills are copied only when PlayerMessageGroup has that character selected.
        /// </summary>
        private void ChangeUIForControlPlayer(EventData pData)
        {
	        ChangeControlPlayerEventData eventData = pData as ChangeControlPlayerEventData;

	        if (PlayerMessageGroup.IsSelect(eventData.CharController))
	        {
		        // Max is set first because the NowAmmoNumber setter formats the text with
		        // MaxAmmoNumber.
		        MaxAmmoNumber = eventData.CharController.Unit.WeaponSimulator.AmmoData.MaxValue;
		        NowAmmoNumber = eventData.CharController.Unit.WeaponSimulator.AmmoData.Value;
	        }
	        
			// When GetReloadPercentageType is false, fire input is unlocked if needed and the fire
			// mask is cleared; otherwise the fire mask keeps its value.
			if (!eventData.CharController.WeaponController.WeaponSimulator.GetReloadPercentageType())
	        {
		        eventData.CharController.WeaponController.UnlockFireInputIfNeeded();
                FireMaskImage.fillAmount = 0.0f;
	        }

            for (int i = 0; i < SkillMaskImageArray.Length; i++)
            {
                // Every mask is reset to zero first, so for a character not selected in this group
                // all masks stay empty.
                SkillMaskImageArray[i].fillAmount = 0.0f;
                if (PlayerMessageGroup.IsSelect(eventData.CharController))
                {
                    UpdateSkillFillAmount(i, eventData.CharController.CharSimulator.GetSkillCDPercentage(i).AsFloat());
                }
            }
        }

        public void UpdateSkillIcon(List<string> pSkillIconNameList)
        {
            // Loops over the name list, so the list may not be longer than SkillIconImageArray; a
            // shorter list leaves the later icons unchanged.
            for (int i = 0; i < pSkillIconNameList.Count; i++)
            {
                UIService.LoadSkillIcon(SkillIconImageArray[i], pSkillIconNameList[i]);
            }
        }

        /// <summary>
        /// Instantiates a new score popup on each call and shows the score with a plus sign, for
        /// example 15 becomes "+15".
        /// </summary>
        public void AddBannerScore(int Score, Transform anchor,Camera camera)
        {
            GameObject BannerScoreObj = GameObject.Instantiate(BannerScore);
            // SetParent keeps the world position here, so local position and scale are reset
            // explicitly below.
            BannerScoreObj.transform.SetParent(HPPanelUI.transform);
            Text pointText = BannerScoreObj.GetComponentInChildren<RisingText>() as Text;
            pointText.text = string.Format("+{0}", Score);
            RectTransform pointRectTransform = BannerScoreObj.GetComponent<RectTransform>() as RectTransform;
            pointRectTransform.localPosition = new Vector3(0, 0, 0);
            pointRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            BannerScoreObj.GetComponent<PersistentAlignAnchor>().SetAnchor(anchor, camera);
        }

        /// <summary>
        /// Loads and instantiates the target icon on each call and returns it; removing it is up to
        /// the caller.
        /// </summary>
        public GameObject AddSayTargetObject(Transform HeadAnchor, Camera camera)
        {
            GameObject sayTargetUIObject = Instantiate(Resources.Load("Prefab/UI/GamePlay/TargetIcon")) as GameObject;
            sayTargetUIObject.transform.SetParent(HPPanelUI.transform);
            sayTargetUIObject.transform.localScale = Vector3.one;
            sayTargetUIObject.transform.localPosition = Vector3.zero;
            sayTargetUIObject.GetComponent<PersistentAlignAnchor>().SetAnchor(HeadAnchor, camera);
            return sayTargetUIObject;
        }

        public DialogAnimation InitializeComicDialog(GameplayCamp campType, Transform headAnchor, Camera camera)
        {
            // The camp enum value selects the dialog prefab, so ComicDialogs needs an entry for
            // each camp value used.
            GameObject GO = Instantiate(ComicDialogs[(int)campType]);
            GO.SetActive(true);
            GO.transform.SetParent(HPPanelUI.transform);
            GO.transform.localScale = Vector3.one;
            GO.transform.localPosition = Vector3.zero;
            GO.GetComponent<PersistentAlignAnchor>().SetAnchor(headAnchor, camera);
            DialogAnimation da = GO.GetComponent<DialogAnimation>();
           
            return da;
        }

        /// <summary>
        /// Vehicles show the button only for the player's own camp, the opposite of the staking
        /// rule.
        /// </summary>
        private void OnLocalPlayerEnterVehicleRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData eventData = pData as BasedControllerEnterRangeEventData;
	        if (null == eventData)
	        {
		        return;
	        }
	        if (null != eventData.Controller && !PlayerMessageGroup.IsControllerInGroup(eventData.Controller.ID))
	        {
		        return;
	        }
			
			// Stored even when the camps differ.
			BasedControllerTarget = eventData.Target;
			byte playerCamp = eventData.PlayerCamp;
			
			if (BasedControllerTarget.Camp == playerCamp)
			{
				StakingButton.gameObject.SetActive(true);
			}
		}

        private void OnLocalPlayerExitVehicleRange(EventData pData)
        {
	        BasedControllerEnterRangeEventData eventData = pData as BasedControllerEnterRangeEventData;
	        if (null == eventData)
	        {
		        return;
	        }
	        if (null != eventData.Controller && !PlayerMessageGroup.IsControllerInGroup(eventData.Controller.ID))
	        {
		        return;
	        }
	        
	        StakingButton.gameObject.SetActive(false);
			
			// Clears the target only when it is exactly a VehicleController, so a target set by
			// another range is kept.
			if (BasedControllerTarget != null && typeof(VehicleController) == BasedControllerTarget.GetType())
			{
				BasedControllerTarget = null;
			}
        }

        private void InitializeMiss()
        {
            Image missImage = MissPrefab.GetComponentInChildren<Image>() as Image;
            // The language mode suffix picks the sprite. It is set on the template, so only a pool
            // built after this call uses it.
            missImage.sprite = Resources.Load<Sprite>(MissUIName + SettingDataDynamic.Instance.languageMode);
            // The pool key is shared across ControllerUIs, and the first one creates the pool.
            if (!GameObjectHolder.Instance.ObjectPool.HasPools(MissUIName))
            {
                GameObjectHolder.Instance.ObjectPool.CreatePools(MissUIName, MissPrefab, false);
            }
        }

        public void ShowMiss(EventData ed)
        {
            GameObject go = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool(MissUIName);
            go.SetActive(true);
            go.transform.SetParent(HPPanelUI.transform, false);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
			// This UI's own camera places the marker at the event position.
			MultiplayGame.ControllerSetting controller = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(ControllerIndex);
			// The cast is unchecked, so the event must be a FireMissEventData.
			go.GetComponent<PersistentAlignAnchor>().SetAnchor((ed as FireMissEventData).pos, controller.Camera);
            DialogAnimation da = go.GetComponent<DialogAnimation>();
            // When the animation ends, the marker goes back to the pool, so each miss reuses
            // pooled objects.
            da.playEndCallback = () =>
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(go);
            }; 
            da.Show(0);
        }

		/// <summary>
		/// BOSSIcon is a single object moved under HPPanelUI and anchored; a second call re-anchors
		/// the same icon.
		/// </summary>
		public void CreateBOSSIcon(Transform anchor)
		{
			BOSSIcon.SetActive(true);
			BOSSIcon.transform.SetParent(HPPanelUI.transform, false);
			MultiplayGame.ControllerSetting controller = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(ControllerIndex);
			BOSSIcon.GetComponent<PersistentAlignAnchor>().SetAnchor(anchor, controller.Camera);
		}

        /// <summary>
        /// Any CHECK_BOSS event hides the icon; the event data is not examined.
        /// </summary>
        private void BossDeadEvent(EventData ed)
        {
            BOSSIcon.SetActive(false);
        }
    }
}
