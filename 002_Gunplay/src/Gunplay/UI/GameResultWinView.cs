/*
 * Runs the victory screen. Once it has a stored score and reward dictionary, it builds four reward
 * slots, a panel for each blue-camp player, the camp colours and the button group that is shown.
 * Perform methods pause the view's Animator by setting its speed to zero; when the coin count-up
 * tween ends, when every panel reports its experience gain, or when there is nothing to show, its
 * speed goes back to one. Button callbacks are only stored by SetCallbacks and are put on the
 * buttons in OnAllPerformanceEnd, either the world map button alone or the other three.
 */
using UnityEngine;
using System;
using Gunplay.Game;
using Gunplay.Feature;
using DG.Tweening;
using EvtaRio.Library;
using UnityEngine.UI;
using System.Collections.Generic;
using Gunplay.Data;

namespace Gunplay.UI
{
    /// <summary>
    /// Buttons for the single local player, index 0.
    /// </summary>
    public class WinViewController
    {
        public EntityButton PlayAgainButton;
        public EntityButton HomeButton;
        public EntityButton ContinueButton;
        public EntityButton WorldMapButton;
    }
	public class GameResultWinView : AnimatedView
	{
	    [SerializeField] private ClickListener HomeListener;
        [SerializeField] private ClickListener PlayAgainListener;
		[SerializeField] private ClickListener ContinueListener;
		[SerializeField] private ClickListener WorldMapListener;

		public enum ButtonState
		{
			Normal,
			UnlockBattlefield
		}

		/// <summary>
		/// Localization id of the amount format string, and the reward value fills its first
		/// placeholder.
		/// </summary>
		private const int AMOUNT_TEXT = 90813;
		/// <summary>
		/// Number of reward slots created in advance; diamond and material entries each take the
		/// next slot, so at most four of them fit.
		/// </summary>
		private const int REWARD_AMOUNT = 4;
		private const float ICON_SIZE = 85f;
		private const float GAIN_PERFORMANCE_TIME = 1.0f;

		[SerializeField] private CharacterIcon CharacterIcon;

		[SerializeField] private RectTransform WorldWarCampBackgroud;
		[SerializeField] private RectTransform CharGroupParent;
		[SerializeField] private RectTransform stageRewardItemParent;
		[SerializeField] private Text IntegrationText;
		[SerializeField] private RisingText CoinText;
		[SerializeField] private GameObject[] NormalButtons;
		[SerializeField] private GameObject[] UnlockBattlefieldButtons;

		/// <summary>
		/// Held here until OnAllPerformanceEnd puts them on the buttons.
		/// </summary>
		private System.Action PlayAgainCallback;
		private System.Action HomeCallback;
		private System.Action ContinueCallback;
		private System.Action WorldMapCallback;

		private GameObject simpleRewardItemPrefab;
		private GameObject bottomTextIconPrefab;

		private int GainScore;
		private Dictionary<string, int> Rewards;
		private int expGain;

		private List<BottomTextIconUI> bottomTextIconUIList = new List<BottomTextIconUI>();
		private List<CharacterInformationUI> CharacterInformationUIList = new List<CharacterInformationUI>();

		private Animator winViewAnim;

		/// <summary>
		/// Counts panels that finished their experience animation, compared against the panel
		/// count.
		/// </summary>
		private int expGainCompleteCount;

		/// <summary>
		/// Starting value of the coin tween, which counts it up to coinGain.
		/// </summary>
		private int curCoin;
		private int coinGain;

		private int curScore;

		private Tweener tweener;

        private WinViewController firstPlayerController;
        #region Event callback setting
		private void CreatePlayerControllerIfNeeded()
		{
			if (firstPlayerController != null) {
				return;
			}

			// Always use the first
			int firstIndex = 0;
			firstPlayerController = new WinViewController();

			// Continue and world map both use JoystickButton0 and Space; OnAllPerformanceEnd gives
			// a trigger to only one of them.
			firstPlayerController.ContinueButton = BaseButton.CreateButton<EntityButton>(ContinueListener.gameObject, KeyCode.JoystickButton0, firstIndex);
			firstPlayerController.HomeButton = BaseButton.CreateButton<EntityButton>(HomeListener.gameObject, KeyCode.JoystickButton1, firstIndex);
			firstPlayerController.PlayAgainButton = BaseButton.CreateButton<EntityButton> (PlayAgainListener.gameObject, KeyCode.JoystickButton2, firstIndex);
            firstPlayerController.ContinueButton.SetClickListener(ContinueListener, KeyCode.Space );
            firstPlayerController.HomeButton.SetClickListener (HomeListener, KeyCode.Escape);
			firstPlayerController.PlayAgainButton.SetClickListener(PlayAgainListener, KeyCode.C);

			firstPlayerController.WorldMapButton = BaseButton.CreateButton<EntityButton>(WorldMapListener.gameObject, KeyCode.JoystickButton0, firstIndex);
			firstPlayerController.WorldMapButton.SetClickListener(WorldMapListener, KeyCode.Space);

		}

        public void SetCallbacks (Action pPlayAgainCallback, Action pHomeCallback, Action pContinueCallback, Action pWorldMapCallback)
        {
        	// Creating the controller here makes sure OnDisable and OnAllPerformanceEnd find the
        	// buttons.
        	CreatePlayerControllerIfNeeded();

			PlayAgainCallback = pPlayAgainCallback;
            HomeCallback = pHomeCallback;
            ContinueCallback = pContinueCallback;
            WorldMapCallback = pWorldMapCallback;
        }
        #endregion
        /// <summary>
        /// The null check covers a view disabled before SetCallbacks created the controller.
        /// </summary>
        void OnDisable()
        {
			if (firstPlayerController != null) {
				firstPlayerController.PlayAgainButton.OnTrigger = null;
    			firstPlayerController.HomeButton.OnTrigger = null;
    			firstPlayerController.ContinueButton.OnTrigger = null;
    			firstPlayerController.WorldMapButton.OnTrigger = null;
			}
        }

        /// <summary>
        /// Must come before DoInitialization, because SetRewardItem enumerates Rewards.
        /// </summary>
        public void SetWinningRewards (int pGainScore, Dictionary<string, int> pRewards)
		{
			GainScore = pGainScore;
			Rewards = pRewards;
		}

		public void DoInitialization (int pSelfCharacterIndex)
		{
			// With unscaled time the Animator keeps playing even while Time.timeScale is zero.
			winViewAnim = gameObject.GetComponent<Animator>();
			if(winViewAnim != null ){
				winViewAnim.updateMode = AnimatorUpdateMode.UnscaledTime;
			}

            CoinText.text = "0";

            // Both prefabs load only once and must exist before SetRewardItem and SetCharacterInfo
            // create copies of them.
            if(simpleRewardItemPrefab == null ){
				// This field holds the CharacterInformationUI prefab that SetCharacterInfo creates
				// copies of.
				simpleRewardItemPrefab = UIService.LoadUI(UIService.UIType.CharacterInformationUI);
			}

			if( bottomTextIconPrefab == null ){
				bottomTextIconPrefab = UIService.LoadUI(UIService.UIType.BottomTextIconUI);
			}
            
			// Set the character icon
			{
				CharacterIcon.SetIndex (pSelfCharacterIndex);
			}

			SetWorldWarColor ();
			SetRewardItem ();
			SetCharacterInfo ();
            SetButtons();
		}

        public override void Show()
        {
            AudioController.Instance.StopMusic();
            base.Show();
        }

        void OnDestroy()
        {
            if (tweener != null)
            {
                // Kill(false) stops the tween without completing it, so its OnComplete does not
                // run after the view is gone.
                tweener.Kill(false);
                tweener = null;
            }
        }

		private void SetCharacterInfo ()
		{
			ClearCharacterInfo ();

            // Player ids are looked up as i+1, which assumes the dictionary keys run from 1 to
            // Count; with four entries, ids 1 to 4 are read. Only blue-camp players get a panel.
            for (int i = 0; i < MatchData.Instance.PlayerStaticDataInfoDict.Count; ++i)
            {
                    if(MatchData.Instance.GetPlayerStaticDataInfo((byte) (i+1)).camp == (byte)WorldWarCamp.CAMP_BLUE)
                    {
    					GameObject textIconUIObject = Instantiate(simpleRewardItemPrefab);
    					textIconUIObject.transform.SetParent(CharGroupParent, false);
    					CharacterInformationUI characterInformationUI = textIconUIObject.GetComponent<CharacterInformationUI>();
    					
                        characterInformationUI.SetInfoData(MatchData.Instance.GetPlayerStaticDataInfo((byte) (i+1)));
                        CharacterInformationUIList.Add(characterInformationUI);
                    }
			}
		}

		/// <summary>
		/// Coin and experience entries add up instead of taking slots, so coin entries of 50 and 30
		/// make coinGain 80. Diamond and material entries fill slots in order, and any other
		/// resource type is skipped.
		/// </summary>
		private void SetRewardItem ()
		{	
			ClearAndCreateRewardItems ();

            int itemIndex = 0;
			expGain = 0;
			coinGain = 0;
            CoinText.text = "0";
			foreach (var reward in Rewards)
			{
				ResourceKey resourceKey = ResourceKeyParser.GetResourceKey (reward.Key);
				ResourceType type = resourceKey.Type;
				switch (type)
				{
				case ResourceType.Coin:
					coinGain += reward.Value;
					break;

				case ResourceType.Exp:
					expGain += reward.Value;
					break;

				case ResourceType.Diamond:
					BottomTextIconUI diamondReward = bottomTextIconUIList [itemIndex];
					UIService.LoadResourceIcon (diamondReward.IconImage, resourceKey.Type);

					string diamondAmount = LocalizationManager.Instance.GetLocalizedString (AMOUNT_TEXT);
					diamondAmount = string.Format (diamondAmount, reward.Value);
					diamondReward.SetBottomText (diamondAmount);
					itemIndex++;
					break;

				case ResourceType.MATERIAL:
					BottomTextIconUI pc = bottomTextIconUIList [itemIndex];
					MaterialData staticMaterialData = MaterialDataManager.Instance.Find (resourceKey.Id);
					UIService.LoadMaterialIcon (pc.IconImage, staticMaterialData.Icon);

					string pieceAmount = LocalizationManager.Instance.GetLocalizedString (AMOUNT_TEXT);
					pieceAmount = string.Format (pieceAmount, reward.Value);
					pc.SetBottomText (pieceAmount);
					// The callback ignores its index and id and shows the material's name and
					// description as a tip.
					pc.OnIconCallback = (int pIndex, string pID) => {
						UIService.ShowTipsUI (staticMaterialData.Name, staticMaterialData.Description, null);
					};
					itemIndex++;
					break;
				}
			}
		}

		private void PerformScoreGain ()
		{
			// Only a zero GainScore resumes the Animator here.
			winViewAnim.speed = 0;

			if (GainScore == 0){
				OnPerformScoreGainComplete ();
				return;
			}
		}

		private void OnPerformScoreGainComplete ()
		{
			if (winViewAnim != null) {
				winViewAnim.speed = 1;
			}
		}

		private void GetAndSetStageName ()
		{
			IntegrationText.text = MatchData.Instance.GetStageName ();
		}

		private void PerformCoinGain ()
		{			
			winViewAnim.speed = 0;

			// With no coins the Animator resumes at once and the text stays at "0".
			if (coinGain == 0) {
				OnPerformCoinGainComplete ();
				return;
			}

			// SetUpdate(true) makes the tween ignore timeScale; with curCoin 0 and coinGain 120
			// the text counts from 0 to 120 over one second and then resumes the Animator.
			tweener = DOTween.To (() => curCoin, x => curCoin = x, coinGain, GAIN_PERFORMANCE_TIME).SetUpdate (true).OnUpdate (() => {
				if (CoinText != null) {
					CoinText.text = curCoin.ToString ();
				}
			}).OnComplete (() => {
				OnPerformCoinGainComplete ();
			});
		}

		private void OnPerformCoinGainComplete ()
		{
			if (winViewAnim != null) {
				winViewAnim.speed = 1;
			}
		}

		private void PerformExpGain () 
		{
			winViewAnim.speed = 0;

            // Resetting the count lets the method run again; if no panel exists, no completion
            // arrives and the Animator stays at speed zero.
            expGainCompleteCount = 0;

            CharacterInformationUI characterInformationUI;
            for (int i = 0; i < CharacterInformationUIList.Count; ++i)
            {
                characterInformationUI = CharacterInformationUIList [i];
                characterInformationUI.IncreaseExp(expGain, OnPerformExpGainComplete);
            }
		}

		private void OnPerformExpGainComplete ()
		{
			++expGainCompleteCount;

			if(expGainCompleteCount == this.CharacterInformationUIList.Count){
                // Experience goes to the team once, on the last panel's callback, such as the
                // third of three.
                MainData.Instance.AddExpToAllTeamMember(expGain);
				winViewAnim.speed = 1;
			}
		}

		private void OnAllPerformanceEnd ()
		{
			// Matches SetButtons, so only the visible group gets triggers.
			bool hasNewUnlockedBattlefield = MainData.Instance.HasNewUnlockedBattlefield;
			if (hasNewUnlockedBattlefield) {
				firstPlayerController.WorldMapButton.OnTrigger = WorldMapCallback;
			} 
			else {
				firstPlayerController.PlayAgainButton.OnTrigger = PlayAgainCallback;
				firstPlayerController.HomeButton.OnTrigger = HomeCallback;
				firstPlayerController.ContinueButton.OnTrigger = ContinueCallback;
			}
		}

		private void ClearCharacterInfo ()
		{
			for (int i = 0; i < CharacterInformationUIList.Count; i++) {
				Destroy (CharacterInformationUIList [i].gameObject);
			}
			CharacterInformationUIList.Clear ();
		}

		/// <summary>
		/// Destroys the old slots and creates four fresh ones sized to ICON_SIZE, which
		/// SetRewardItem fills by index.
		/// </summary>
		private void ClearAndCreateRewardItems ()
		{
			for (int i = 0; i < bottomTextIconUIList.Count; i++) {
				Destroy (bottomTextIconUIList [i].gameObject);
			}
			bottomTextIconUIList.Clear ();

			for (int i = 0; i < REWARD_AMOUNT; i++) {
				GameObject bottomTextIconUI = Instantiate (bottomTextIconPrefab);
				bottomTextIconUI.transform.SetParent (stageRewardItemParent, false);
				BottomTextIconUI pc = bottomTextIconUI.GetComponent<BottomTextIconUI> ();

				pc.SetIconSize (ICON_SIZE);
				bottomTextIconUIList.Add (pc);
			}
		}

		private void SetWorldWarColor ()
		{
			// Any camp other than blue or red keeps the default Color32.
			Color32 campColor = new Color32();
			
			if(MainData.Instance.PlayerJoinedCamp == WorldWarCamp.CAMP_BLUE)
			{
				campColor = new Color32 (55, 100, 229, 255); //#3764E5
			}
			else if(MainData.Instance.PlayerJoinedCamp == WorldWarCamp.CAMP_RED){
				campColor = new Color32 (230, 45, 53, 255); //#E62D35
			}

			for (int i = 0; i < WorldWarCampBackgroud.childCount; i++) {
				WorldWarCampBackgroud.GetChild (i).GetComponent<Image> ().color = campColor;
			}
		}

		private void SetButtons ()
		{
			// Shows the unlock group when a battlefield was newly unlocked and the normal group
			// otherwise.
			bool hasNewUnlockedBattlefield = MainData.Instance.HasNewUnlockedBattlefield;

			for (int i = 0; i < NormalButtons.Length; i++) {
				NormalButtons [i].SetActive (!hasNewUnlockedBattlefield);
			}

			for (int i = 0; i < UnlockBattlefieldButtons.Length; i++) {
				UnlockBattlefieldButtons [i].SetActive (hasNewUnlockedBattlefield);
			}
		}
	}
}
