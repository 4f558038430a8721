/*
 * Shows how the two sides stand on one battlefield by hiding the trailing side's extra soldier
 * figures according to a ratio.
 */
using UnityEngine;

namespace Gunplay.UI
{
    public class WorldWarSoldiers : MonoBehaviour
    {
        private const float BLUE_LEADING_RATIO = 0.33f;
        private const float RED_LEADING_RATIO = 0.66f;

        [SerializeField]
        private GameObject[] BlueSoldiers = new GameObject[3];
        [SerializeField]
        private GameObject[] RedSoldiers = new GameObject[3];

        /// <summary>
        /// A ratio below 0.33 hides red soldiers 1 and 2, above 0.66 hides blue 1 and 2, and
        /// anything in between shows all of them. Element 0 of each side is never touched. For
        /// example, 0.2 leaves one red and three blue figures.
        /// </summary>
        public void SetSoldierRatio(float pRatio)
        {
            // First set all to true to avoid conflict,
            // then hide the trailing side according to the ratio.
            RedSoldiers[1].SetActive(true);
            RedSoldiers[2].SetActive(true);
            BlueSoldiers[1].SetActive(true);
            BlueSoldiers[2].SetActive(true);

            if (pRatio < BLUE_LEADING_RATIO)
            {
                RedSoldiers[1].SetActive(false);
                RedSoldiers[2].SetActive(false);
            }
            else if (pRatio > RED_LEADING_RATIO)
            {
                BlueSoldiers[1].SetActive(false);
                BlueSoldiers[2].SetActive(false);
            }
        }
    }
}
