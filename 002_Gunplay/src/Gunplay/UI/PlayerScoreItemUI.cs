/*
 * Fills one ranking row with a rank label, a player name colored by camp, a formatted score and an
 * optional divider line.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using Gunplay.Game;

namespace Gunplay.UI
{
    public class PlayerScoreItemUI : MonoBehaviour
    {
        private const int RANK_1_TEXT = 90831;
        private const int RANK_2_TEXT = 90832;
        private const int RANK_3_TEXT = 90833;
        private const int SCORE_TEXT = 90834;
        private const int OUT_OF_RANKING_TEXT = 90843;

        [SerializeField]
        private RisingText rankText;
        [SerializeField]
        private RisingText nameText;
        [SerializeField]
        private RisingText scoreText;
        [SerializeField]
        private GameObject bottomLine;

        private Color camp0Color = new Color32(55, 100, 229, 255);
        private Color camp1Color = new Color32(239, 45, 53, 255);

        public void SetPlayerScore(int pRank, string pPlayerName, WorldWarCamp pCamp, int pScore, bool pShowBottomLine = true)
        {
            // -1 means out of ranking, and ranks 1 to 3 use their own localized labels; any other
            // value, such as 15, is shown as the number itself.
            string rank = string.Empty;
            switch (pRank)
            {
                case -1:
                    rank = LocalizationManager.Instance.GetLocalizedString(OUT_OF_RANKING_TEXT);
                    break;
                case 1:
                    rank = LocalizationManager.Instance.GetLocalizedString(RANK_1_TEXT);
                    break;
                case 2:
                    rank = LocalizationManager.Instance.GetLocalizedString(RANK_2_TEXT);
                    break;
                case 3:
                    rank = LocalizationManager.Instance.GetLocalizedString(RANK_3_TEXT);
                    break;
                default:
                    rank = pRank.ToString();
                    break;
            }
            rankText.text = rank;

            // A camp that is neither blue nor red leaves the name color as it was before this
            // call.
            if (pCamp == WorldWarCamp.CAMP_BLUE)
            {
                nameText.color = camp0Color;
            }
            else if (pCamp == WorldWarCamp.CAMP_RED)
            {
                nameText.color = camp1Color;
            }
            nameText.text = pPlayerName;

            // The score is passed as the first argument of the localized format string.
            scoreText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(SCORE_TEXT), pScore);

            bottomLine.SetActive(pShowBottomLine);
        }
    }
}
