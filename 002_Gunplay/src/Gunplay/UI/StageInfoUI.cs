/*
 * Detail panel for one stage, showing its description, objective text and reward icons, with
 * buttons to fight, open the team screen or close. SetStageData must run before the fight button
 * is used, since the fight callback sends the stored stage's ID. Reward icons are tracked in a
 * list, so showing a new stage replaces the previous icons instead of stacking them.
 */
using Gunplay.Data;
using EvtaRio.Library;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class StageInfoUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "WorldWar/StageInfoUI";

        [SerializeField]
        private RisingText introductionText;
        [SerializeField]
        private RisingText objectiveText;
        [SerializeField]
        private RectTransform stageRewardItemParent;

        public System.Action<int> OnFightCallback;
        public System.Action OnTeamButtonCallback;

        private GameObject simpleRewardItemPrefab;
        private StageData staticStageData;
        /// <summary>
        /// Only icons created here are listed, so clearing never touches other children of the
        /// reward parent.
        /// </summary>
        private List<SimpleRewardItemUI> simpleRewardItemGobjList = new List<SimpleRewardItemUI>();

        public void SetStageData(StageData pStaticStageData)
        {
            staticStageData = pStaticStageData;

            introductionText.text = LocalizationManager.Instance.GetLocalizedString(pStaticStageData.Description);
            objectiveText.text = StageService.GetObjectiveText(pStaticStageData);

            // 清空原来的图标
            ClearRewardItems();

            // 显示奖励
            simpleRewardItemPrefab = UIService.LoadUI(UIService.UIType.SimpleRewardItemUI);
            for (int i = 0; i < pStaticStageData.Rewards.Length; i++)
            {
                var rewardData = RewardDataManager.Instance.Find(pStaticStageData.Rewards[i]);
                // Character fragment rewards are skipped, so a stage with three rewards, one of
                // them a fragment, shows two icons.
                if (rewardData.RewardType == (int)RewardType.REWARD_TYPE_CHARACTER_FRAGMENT)
                {
                    continue;
                }

                var rewardObj = GameObject.Instantiate(simpleRewardItemPrefab);
                rewardObj.transform.SetParent(stageRewardItemParent, false);
                SimpleRewardItemUI simpleRewardUI = rewardObj.GetComponent<SimpleRewardItemUI>();
                simpleRewardUI.InitUI(pStaticStageData.Rewards[i]);
                simpleRewardItemGobjList.Add(simpleRewardUI);
            }

            // Moving to the last sibling draws the panel over the other children of the same
            // parent.
            transform.SetAsLastSibling();
        }

        private void ClearRewardItems()
        {
            for (int i = 0; i < simpleRewardItemGobjList.Count; i++)
            {
                GameObject.Destroy(simpleRewardItemGobjList[i].gameObject);
            }
            simpleRewardItemGobjList.Clear();
        }

        public void OnCloseButton()
        {
            AudioController.Instance.PlayDefaultCancel();
            UIManager.HideUI(this);
        }

        public void OnTeamButton()
        {
            if (OnTeamButtonCallback != null)
            {
                // The click sound and the callback both happen only when a listener is attached.
                AudioController.Instance.PlayDefaultClick();
                OnTeamButtonCallback();
            }
        }

        public void OnFightButton()
        {
            if (OnFightCallback != null)
            {
                AudioController.Instance.PlayDefaultClick();
                OnFightCallback(staticStageData.ID);
            }
        }
    }
}
