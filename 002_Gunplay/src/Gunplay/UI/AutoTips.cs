/*
 * Opens the shared tips popup when this object is clicked, showing the title and content string
 * IDs set in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Gunplay.UI
{
    public class AutoTips: MonoBehaviour, IPointerClickHandler
    {
        public const string PREFAB_PATH = "Prefab/UI/Common/TipsUI";

        [SerializeField]
        private int titleID = 0; //title
        [SerializeField]
        private int contentID = 0; //content

        public void OnPointerClick(PointerEventData eventData)
        {
            UIService.ShowTipsUI(titleID, contentID, null);
        }
    }
}
