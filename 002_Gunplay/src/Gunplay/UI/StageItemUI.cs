/*
 * One card in the stage list: stage name, a completed label, reward icons with amounts, and either
 * an enter button or a lock image. BattlefieldUI calls SetStageData and then SetCanEnterStage
 * after creating the card. A click sends the card's own GameObject back, so the list can work out
 * which stage it is. Tapping a reward icon opens that reward's tip.
 */
using Gunplay.Data;
using Gunplay.Feature;
using EvtaRio.Library;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class StageItemUI : MonoBehaviour
    {
        private const int AMOUNT_TEXT_FORMAT = 90813;
        private const int MISSION_COMPLETED_TEXT = 61036;
        private const float AMOUNT_TEXT_Y_OFFSET = -35;

        [SerializeField]
        private RisingText stageNameText;
        [SerializeField]
        private RisingText stageLvText;
        [SerializeField]
        private RectTransform stageRewardItemParent;
        [SerializeField]
        private Button enterButton;
        [SerializeField]
        private Image lockImage;

        public System.Action<GameObject> OnStageItemCallback;

        private GameObject bottomTextIconPrefab;

        public bool CanEnterStage { get; private set; }

        public void SetStageData(StageData pStaticStageData)
        {
            bottomTextIconPrefab = UIService.LoadUI(UIService.UIType.BottomTextIconUI);
            stageNameText.text = LocalizationManager.Instance.GetLocalizedString(pStaticStageData.Name);

            GameObject obj;
            BottomTextIconUI ui;
            RewardData rewardData;

            string amountFormat = LocalizationManager.Instance.GetLocalizedString(AMOUNT_TEXT_FORMAT);
            string amountText;

            // stageLvText is set only for a completed stage; otherwise it keeps whatever text the
            // prefab holds.
            bool isComplete = MainData.Instance.IsStageCompleted(pStaticStageData.ID);
            if (isComplete)
            {
                stageLvText.text = LocalizationManager.Instance.GetLocalizedString(MISSION_COMPLETED_TEXT);
            }

            // Icons are added under the parent without clearing any earlier ones.
            for (int i = 0; i < pStaticStageData.Rewards.Length; i++)
            {
                rewardData = RewardDataManager.Instance.Find(pStaticStageData.Rewards[i]);
                if (rewardData.RewardType == (int)RewardType.REWARD_TYPE_CHARACTER_FRAGMENT)
                {
                    continue;
                }

                obj = GameObject.Instantiate(bottomTextIconPrefab);
                obj.transform.SetParent(stageRewardItemParent, false);
                ui = obj.GetComponent<BottomTextIconUI>();

                RewardService.LoadRewardIcon(rewardData, ui.IconImage);
                ui.SetID(rewardData.ID);
                // The index is the position in the full Rewards array, so skipped fragments leave
                // gaps: rewards A, fragment, B give indices 0 and 2.
                ui.SetIndex(i);

                // 文本显示数量
                amountText = string.Format(amountFormat, rewardData.RewardAmount);
                ui.SetBottomText(amountText);
                ui.SetBottomTextYOffset(AMOUNT_TEXT_Y_OFFSET);

                // Plain assignment, so each icon has only this handler; the handler ignores the
                // index and looks the reward up again by ID.
                ui.OnIconCallback = OnRewardIcon;
            }
        }

        public void SetCanEnterStage(bool pCanEnter)
        {
            // Exactly one of the enter button and the lock image is visible at a time.
            enterButton.gameObject.SetActive(pCanEnter);
            lockImage.gameObject.SetActive(!pCanEnter);

            CanEnterStage = pCanEnter;
        }

        private void OnRewardIcon(int pIndex, string pID)
        {
            RewardData rewardData = RewardDataManager.Instance.Find(pID);
            RewardService.ShowRewardTip(rewardData);
        }

        public void OnStageItem()
        {
            if (OnStageItemCallback != null)
            {
                AudioController.Instance.PlayDefaultClick();
                // Passing the GameObject rather than stage data lets BattlefieldUI map the card to
                // its stage ID through its list position.
                OnStageItemCallback(gameObject);
            }
        }


    }
}
