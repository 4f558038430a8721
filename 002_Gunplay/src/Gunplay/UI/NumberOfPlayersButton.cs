/*
 * A selectable button for a player count. On Awake it writes the count into a localized label, and
 * it exposes calls to show or hide a mask overlay and to mark the button selected with a red
 * background or unselected with a white one.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class NumberOfPlayersButton : MonoBehaviour
    {
        [SerializeField]
        int NumberOfPlayers;
        [SerializeField]
        RisingText Text;

        [SerializeField]
        Image Background;

        [SerializeField]
        Image Mask;

        void Awake()
        {
            // Localized format string that receives NumberOfPlayers as its only argument.
            string wordFormat = LocalizationManager.Instance.GetLocalizedString(91200);

            Text.text = string.Format(wordFormat, NumberOfPlayers);
        }

        public int GetNumberOfPlayers()
        {
            return NumberOfPlayers;
        }

        public void ShowMask()
        {
            Mask.gameObject.SetActive(true);
        }

        public void HideMask()
        {
            Mask.gameObject.SetActive(false);
        }

        public void ShowSelect()
        {
            Background.color = Color.red;
        }

        public void ShowUnselect()
        {
            Background.color = Color.white;
        }
    }
} // end namespace
