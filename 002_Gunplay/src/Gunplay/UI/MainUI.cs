/*
 * Runs the main menu screen. It keeps a top info bar and the leader's portrait current, and
 * forwards each menu button to an Action that the owning code assigns. The bar is created once on
 * the first enable and refreshed on every enable.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gunplay.UI
{
	public class MainUI : BaseUI, IJoystickController
	{
		public const string PREFAB_NAME = "Main/MainUI";

		enum FocusTarget
		{
			PlayButton,
			SetupButton,
		}

		[SerializeField]
		private Image PortraitImage;

        [SerializeField]
        RectTransform TopAreaParent;

        private TopInfoUI topInfoUI;

		/// <summary>
		/// Assigned by the owner; each button handler invokes its callback only when one is set, so
		/// an unassigned button does nothing.
		/// </summary>
		public Action OnWorldWarButtonCallback;
        public Action OnTeamButtonCallback;
        public Action OnEquipButtonCallback;
        public Action OnMailButtonCallback;
        public Action OnActivityButtonCallback;
        public Action OnSettingButtonCallback;
        public Action OnTaskButtonCallback;

        /// <summary>
        /// The bar is created once, parented without keeping its world position, and stretched to
        /// fill TopAreaParent. Its type, head icon and name are then refreshed each time the menu
        /// is shown.
        /// </summary>
        void OnEnable()
        {
            if (topInfoUI == null)
            {
                GameObject go = GameObject.Instantiate(UIService.LoadUI(UIService.UIType.TopInfoUI)) as GameObject;
                go.transform.SetParent(TopAreaParent, false);
                UIUtils.StretchUIGobj(go);

                topInfoUI = go.GetComponent<TopInfoUI>();
            }

            topInfoUI.SetUIType(TopInfoUI.UIType.PlayerInfo);
            topInfoUI.UpdateHeadIcon();
            topInfoUI.UpdatePlayerName(null);

            UpdateLeaderImages();
        }

        /// <summary>
        /// Looks up the team leader's ally data and loads that ally's portrait into PortraitImage.
        /// </summary>
        void UpdateLeaderImages()
        {
            int leaderAllyID = Gunplay.Feature.MainData.Instance.GetLeaderAllyID();
            AllyData leaderAllyData = AllyDataManager.Instance.Find(leaderAllyID);
            UIService.LoadCharPortrait(PortraitImage, leaderAllyData.Portrait);
        }

        public void OnTeamButton()
        {
            if (OnTeamButtonCallback != null)
            {
                OnTeamButtonCallback();
            }
        }

        public void OnEquipButton()
        {
            if (OnEquipButtonCallback != null)
            {
                OnEquipButtonCallback();
            }
        }

        public void OnTaskButton()
        {
            if (OnTaskButtonCallback != null)
            {
                OnTaskButtonCallback();
            }
        }

        public void OnSettingButton()
        {
            if (OnSettingButtonCallback != null)
            {
                OnSettingButtonCallback();
            }
        }

        public void OnWorldWarButton()
        {
            if (OnWorldWarButtonCallback != null)
            {
                OnWorldWarButtonCallback();
            }
        }

        public void OnActivityButton()
        {
            if (OnActivityButtonCallback != null)
            {
                OnActivityButtonCallback();
            }
        }

        public void OnMailButton()
        {
            if (OnMailButtonCallback != null)
            {
                OnMailButtonCallback();
            }
        }

        public void OnAnnounceButton()
        {
            Debug.Log("Announce");
        }

        public void OnDailyRewardButton()
        {
            Debug.Log("DailyReward");
        }
    }
} // end namespace
