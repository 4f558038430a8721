/*
 * Keeps a top bar's coin and diamond labels, player name and leader head icon in step with
 * MainData. Start loads the currency icons and fills the counters, then subscribes to the currency
 * and name events; OnDestroy removes those same two listeners. Counter changes are animated as a
 * count up or down, while the head icon reloads only when the leader ally ID changes. SetUIType
 * swaps between the info area and a back button whose click is routed to OnBackButtonCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using EvtaRio.Library;
using Gunplay.Feature;
using Gunplay.Data;

namespace Gunplay.UI {
	public class TopInfoUI : MonoBehaviour {
		public enum UIType {
			PlayerInfo,
			BackButton,
			ShowNSButtonAB,
			ShowNSButtonABXY,
			ShowNSButtonABX
		}

		[SerializeField]
		private GameObject PlayerInfoAreaGobj;
		[SerializeField]
		private GameObject BackButtonGobj;

		[SerializeField]
		private Image HeadImage;
		[SerializeField]
		private RisingText PlayerNameText;
		[SerializeField]
		private RisingText CoinText;
		[SerializeField]
		private RisingText DiamondText;
		[SerializeField]
		private Image CoinImage;
		[SerializeField]
		private Image DiamondImage;
		public Action OnBackButtonCallback;

		/// <summary>
		/// Cached leader ID; starting at -1 makes the first UpdateHeadIcon call load an icon unless
		/// the leader ID is itself -1.
		/// </summary>
		private int leaderAllyID = -1;

		private void Start() {
			LoadCurrencyIcons();
			UpdateCurrencies();
			EventCenter.AddListener(MainEvent.UPDATE_CURRENCIES, UpdateCurrencies);
			EventCenter.AddListener(MainEvent.UPDATE_PLAYER_NAME, UpdatePlayerName);
        }

		private void OnDestroy() {
			EventCenter.RemoveListener(MainEvent.UPDATE_CURRENCIES, UpdateCurrencies);
			EventCenter.RemoveListener(MainEvent.UPDATE_PLAYER_NAME, UpdatePlayerName);
		}

		private void LoadCurrencyIcons() {
			UIService.LoadResourceIcon(CoinImage, ResourceType.Coin);
			UIService.LoadResourceIcon(DiamondImage, ResourceType.Diamond);
		}

		/// <summary>
		/// The label's current text is the tween's start value, so a label showing 100 when the
		/// coin total becomes 250 counts from 100 to 250 over one second. An empty label, as on the
		/// first call from Start, is set straight to the new value.
		/// </summary>
		private void UpdateCurrencies(EventData pData = null) {
			int newCoin = MainData.Instance.GetCurrency(ResourceType.Coin);
			int nowCoinText = CoinText.text.ToInt();
			if (nowCoinText != newCoin && !string.IsNullOrEmpty(CoinText.text)) {
				// SetUpdate(true) runs the tween on unscaled time, so the counter still moves when
				// Time.timeScale is 0 or changed.
				DOTween.To(() => {
					return nowCoinText;
				}, (x) => {
					nowCoinText = x;
				}, newCoin, 1f).SetUpdate(true).OnUpdate(() => {
					CoinText.text = nowCoinText.ToString();
				}).OnComplete(() => {
					CoinText.text = nowCoinText.ToString();
				});
			} else {
				CoinText.text = newCoin.ToString();
			}

			int newDiamond = MainData.Instance.GetCurrency(ResourceType.Diamond);
			int nowDiamondText = DiamondText.text.ToInt();
			if (nowDiamondText != newDiamond && !string.IsNullOrEmpty(DiamondText.text)) {
				DOTween.To(() => {
					return nowDiamondText;
				}, (x) => {
					nowDiamondText = x;
				}, newDiamond, 1f).SetUpdate(true).OnUpdate(() => {
					DiamondText.text = nowDiamondText.ToString();
				}).OnComplete(() => {
					DiamondText.text = nowDiamondText.ToString();
				});
			} else {
				DiamondText.text = newDiamond.ToString();
			}
		}

		/// <summary>
		/// Only PlayerInfo and BackButton change anything; the other values leave both objects as
		/// they were.
		/// </summary>
		public void SetUIType(UIType pUIType) {
			switch (pUIType) {
				case UIType.PlayerInfo:
					PlayerInfoAreaGobj.SetActive(true);
					BackButtonGobj.SetActive(false);
					break;
				case UIType.BackButton:
					PlayerInfoAreaGobj.SetActive(false);
					BackButtonGobj.SetActive(true);
					break;
			}
		}

		public void UpdatePlayerName(EventData pData = null) {
			PlayerNameText.text = MainData.Instance.GetPlayerName();
		}

		public void UpdateHeadIcon() {
			int newLeaderAllyID = MainData.Instance.GetLeaderAllyID();
			if (newLeaderAllyID != leaderAllyID) {
				leaderAllyID = newLeaderAllyID;
				AllyData allyData = AllyDataManager.Instance.Find(leaderAllyID);
				UIService.LoadCharHeadIcon(HeadImage, allyData.Icon);
			}
		}

		/// <summary>
		/// The cancel sound plays only when a callback is set, so an unassigned back button stays
		/// silent.
		/// </summary>
		public void OnBackButton() {
			if (OnBackButtonCallback != null) {
				AudioController.Instance.PlayDefaultCancel();
				OnBackButtonCallback();
			}
		}

		public void OnCoinPlusButton(){
			Debug.Log("CoinPlus");
		}

		public void OnDiamondPlusButton(){
			Debug.Log("DismondPlus");
		}
	}
}
