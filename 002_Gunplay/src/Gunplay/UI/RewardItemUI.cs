/*
 * One reward entry in a mail popup. Init finds the reward data by id, shows the amount as "X"
 * followed by the number, loads the icon for its resource type, then scales the icon so its longer
 * side is 86 units.
 */
using System.Linq;
using Gunplay.Data;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class RewardItemUI : MonoBehaviour
    {
        [SerializeField]
        private RisingText textAmount;

        [SerializeField]
        private Image imgIcon;
        float maxSize = 86f;

   
        #region Layout
        public void Init(string rewardID)
        {
            RewardData data = RewardDataManager.Instance.Find(rewardID);
            textAmount.text = "X" + data.RewardAmount.ToString();
            UIService.LoadResourceIcon(imgIcon, (ResourceType)data.RewardType);
            ImageResize();
        }
        #endregion
        void ImageResize()
        {
            imgIcon.SetNativeSize();
            float max = Mathf.Max(imgIcon.rectTransform.sizeDelta.x, imgIcon.rectTransform.sizeDelta.y);
            float scale = maxSize / max;
            imgIcon.rectTransform.sizeDelta *= scale;
        }
    }
}
