/*
 * Shows the leaderboard panel with two parts. One fixed item for the player's own score is created
 * once in Awake and only updated afterwards. A scrolling list of top scores is rebuilt on every
 * SetTopScores call. Both use the same item prefab, and the last SetPlayerScore argument is false
 * for the own entry and true for list entries.
 */
using Gunplay.DataTransferObject;
using EvtaRio.Library;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class WorldWarScoreUI : BaseUI
    {
        public const string PREFAB_NAME = "WorldWar/WorldWarScoreUI";

        [SerializeField]
        private RectTransform myPlayerScoreItemParent;

        [SerializeField]
        private RectTransform topPlayerScoreItemParent;
        [SerializeField]
        private ScrollRect topPlayerScoreItemScrollRect;
        [SerializeField]
        private GridLayoutGroup topPlayerScoreItemGridLayoutGroup;

        private GameObject playerScoreItemPrefab;
        private PlayerScoreItemUI myPlayerScoreItemUI;
        private List<PlayerScoreItemUI> topPlayerScoreItemUIList;

        protected override void Awake()
        {
            base.Awake();
            playerScoreItemPrefab = UIService.LoadUI(UIService.UIType.PlayerScoreItemUI);
            topPlayerScoreItemUIList = new List<PlayerScoreItemUI>();
            // Created once here, so SetMyScore only updates this item and never instantiates;
            // SetMyScore therefore depends on Awake having run.
            InitMyScore();
        }

        private void InitMyScore()
        {
            GameObject playerScoreItemGobj = Instantiate(playerScoreItemPrefab);
            playerScoreItemGobj.transform.SetParent(myPlayerScoreItemParent, false);
            myPlayerScoreItemUI = playerScoreItemGobj.GetComponent<PlayerScoreItemUI>();
        }

        public void SetMyScore(LeaderboardData pData)
        {
            myPlayerScoreItemUI.SetPlayerScore(pData.Ranking, pData.Name, pData.Camp, pData.Score, false);
        }

        /// <summary>
        /// Replaces the whole list: old items are destroyed, one item per entry is made in list
        /// order, then the content is sized for the count and the view jumps to the top. An empty
        /// list leaves no items.
        /// </summary>
        public void SetTopScores(List<LeaderboardData> pDataList)
        {
            ClearPlayerScoreItemUIList();

            LeaderboardData leaderboardData = null;
            GameObject playerScoreItemGobj = null;
            PlayerScoreItemUI playerScoreItemUI = null;
            for (int i = 0; i < pDataList.Count; i++)
            {
                leaderboardData = pDataList[i];
                playerScoreItemGobj = Instantiate(playerScoreItemPrefab);
                playerScoreItemGobj.transform.SetParent(topPlayerScoreItemParent, false);
                playerScoreItemUI = playerScoreItemGobj.GetComponent<PlayerScoreItemUI>();
                playerScoreItemUI.SetPlayerScore(leaderboardData.Ranking, leaderboardData.Name, leaderboardData.Camp, leaderboardData.Score, true);
                topPlayerScoreItemUIList.Add(playerScoreItemUI);
            }

            // Zero extra height, so the content height comes only from the grid settings and the
            // entry count.
            UIService.AdjustScrollRectContentHeight(topPlayerScoreItemParent, topPlayerScoreItemGridLayoutGroup, pDataList.Count, 0f);
            topPlayerScoreItemScrollRect.verticalNormalizedPosition = 1; // Scroll to top
        }

        private void ClearPlayerScoreItemUIList()
        {
            for (int i = 0; i < topPlayerScoreItemUIList.Count; i++)
            {
                Destroy(topPlayerScoreItemUIList[i].gameObject);
            }
            topPlayerScoreItemUIList.Clear();
        }

        public void OnCloseButton()
        {
            UIManager.HideUI(this);
        }
    }
}
