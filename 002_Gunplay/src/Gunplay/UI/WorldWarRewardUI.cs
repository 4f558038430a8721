/*
 * Fills the war reward panel from static tables. The war's win and lose mail rewards become simple
 * items under two parents, and its rank reward IDs become grid items whose count sets the scroll
 * content height. Awake loads both item prefabs and creates the tracking lists, so SetWarData must
 * run after Awake. Each SetWarData call destroys the items built by the previous call before
 * building new ones, so the same panel can show another war.
 */
using EvtaRio.Library;
using CynoFen;
using Gunplay.Data;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class WorldWarRewardUI : BaseUI
    {
        public const string PREFAB_NAME = "WorldWar/WorldWarRewardUI";
        /// <summary>
        /// Fixed height of the rest of the scroll content; InitRankRewards adds the sized rank grid
        /// height to it.
        /// </summary>
        private const float REWARDS_PARENT_BASE_HEIGHT = 416f;
        /// <summary>
        /// Extra height passed to AdjustScrollRectContentHeight together with the rank item count.
        /// </summary>
        private const float RANK_REWARD_BASE_HEIGHT = 70f;

        [SerializeField]
        private RectTransform winnerStageRewardItemParent;
        [SerializeField]
        private RectTransform loserStageRewardItemParent;

        [SerializeField]
        private RectTransform rewardsParent;
        [SerializeField]
        private ScrollRect rewardsParentScrollRect;

        [SerializeField]
        private RectTransform rankRewardItemParent;
        [SerializeField]
        private RectTransform rankRewardRectTransform;
        [SerializeField]
        private GridLayoutGroup rankRewardGridLayoutGroup;

        private GameObject simpleRewardItemPrefab;
        private GameObject rankRewardItemPrefab;
        /// <summary>
        /// Holds both win and lose items, so one clear removes both groups.
        /// </summary>
        private List<SimpleRewardItemUI> simpleRewardItemUIList;
        private List<RankRewardItemUI> rankRewardItemUIList;

        protected override void Awake()
        {
            simpleRewardItemPrefab = UIService.LoadUI(UIService.UIType.SimpleRewardItemUI);
            rankRewardItemPrefab = UIService.LoadUI(UIService.UIType.RankRewardItemUI);
            simpleRewardItemUIList = new List<SimpleRewardItemUI>();
            rankRewardItemUIList = new List<RankRewardItemUI>();
        }

        /// <summary>
        /// Rebuilds every reward section for one war, then scrolls back to the top so a new war
        /// isn't shown at the old scroll offset.
        /// </summary>
        public void SetWarData(WarData pStaticWarData)
        {
            ClearSimpleRewardItemUIList();

            GameObject simpleRewardItemGobj;
            SimpleRewardItemUI simpleRewardItemUI;
            MailData winMailData = MailDataManager.Instance.Find(pStaticWarData.WinMail);
            for (int i = 0; i < winMailData.Rewards.Length; i++)
            {
                simpleRewardItemGobj = Instantiate(simpleRewardItemPrefab);
                simpleRewardItemGobj.transform.SetParent(winnerStageRewardItemParent, false);
                simpleRewardItemUI = simpleRewardItemGobj.GetComponent<SimpleRewardItemUI>();
                simpleRewardItemUI.InitUI(winMailData.Rewards[i]);
                simpleRewardItemUIList.Add(simpleRewardItemUI);
            }

            // Lose items go into the same list as win items, only under a different parent.
            MailData loseMailData = MailDataManager.Instance.Find(pStaticWarData.LoseMail);
            for (int i = 0; i < loseMailData.Rewards.Length; i++)
            {
                simpleRewardItemGobj = Instantiate(simpleRewardItemPrefab);
                simpleRewardItemGobj.transform.SetParent(loserStageRewardItemParent, false);
                simpleRewardItemUI = simpleRewardItemGobj.GetComponent<SimpleRewardItemUI>();
                simpleRewardItemUI.InitUI(loseMailData.Rewards[i]);
                simpleRewardItemUIList.Add(simpleRewardItemUI);
            }

            // Rank rewards are built last because their grid height sets the total content height.
            InitRankRewards(pStaticWarData.RankReward);
            rewardsParentScrollRect.verticalNormalizedPosition = 1; // Scroll to top
        }

        private void ClearSimpleRewardItemUIList()
        {
            for (int i = 0; i < simpleRewardItemUIList.Count; i++)
            {
                // Destroy takes effect at the end of the frame, but the list is emptied at once,
                // so new items are never tracked alongside old ones.
                Destroy(simpleRewardItemUIList[i].gameObject);
            }
            simpleRewardItemUIList.Clear();
        }

        private void InitRankRewards(int[] pRankRewardArray)
        {
            ClearRankRewardItemUIList();

            RankRewardData rankRewardData;
            GameObject rankRewardItemGobj;
            RankRewardItemUI rankRewardItemUI;
            for (int i = 0; i < pRankRewardArray.Length; i++)
            {
                rankRewardData = RankRewardDataManager.Instance.Find(pRankRewardArray[i]);
                rankRewardItemGobj = Instantiate(rankRewardItemPrefab);
                rankRewardItemGobj.transform.SetParent(rankRewardItemParent, false);
                rankRewardItemUI = rankRewardItemGobj.GetComponent<RankRewardItemUI>();
                rankRewardItemUI.SetRankRewardData(rankRewardData);
                rankRewardItemUIList.Add(rankRewardItemUI);
            }

            // The rank grid must be sized first, because the next line reads its resulting
            // sizeDelta.y. For example, a grid height of 300 gives the rewards parent 300 + 416 =
            // 716.
            UIService.AdjustScrollRectContentHeight(rankRewardRectTransform, rankRewardGridLayoutGroup, pRankRewardArray.Length, RANK_REWARD_BASE_HEIGHT);
            var height = rankRewardRectTransform.sizeDelta.y + REWARDS_PARENT_BASE_HEIGHT;
            // Only the height changes; the width keeps its current value.
            rewardsParent.sizeDelta = new Vector2(rewardsParent.sizeDelta.x, height);
        }

        private void ClearRankRewardItemUIList()
        {
            for (int i = 0; i < rankRewardItemUIList.Count; i++)
            {
                Destroy(rankRewardItemUIList[i].gameObject);
            }
            rankRewardItemUIList.Clear();
        }

        public void OnCloseButton()
        {
            UIManager.HideUI(this);
        }
    }
}
