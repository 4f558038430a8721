/*
 * Shows an icon with a caption underneath and forwards clicks to the owner with the index and ID
 * it was given. The caption's height and the icon background's square size can be adjusted per
 * use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    // 底部文字圖示UI
    public class BottomTextIconUI : MonoBehaviour
    {
        [Header("圖示圖片"), SerializeField]
        public Image IconImage;


        [Header("Button底層文字"), SerializeField]
        private RisingText BottomText;
        [Header("Icon 背景 rect"), SerializeField]
        private RectTransform IconBackground;

        public Action<int, string> OnIconCallback;

        public string ID { get; private set; }
        public int Index { get; private set; }


        public void SetID(string pID)
        {
            ID = pID;
        }


        public void SetIndex(int pIndex)
        {
            Index = pIndex;
        }

        public void SetBottomText(string pText)
        {
            BottomText.text = pText;
        }

        /// <summary>
        /// Only the vertical anchored position changes and x is kept, so the default -40 places the
        /// caption 40 units below its anchor.
        /// </summary>
        public void SetBottomTextYOffset(float pNewOffset = -40)
        {
            BottomText.rectTransform.anchoredPosition = new Vector2(BottomText.rectTransform.anchoredPosition.x, pNewOffset);
        }

        /// <summary>
        /// Width and height get the same value so the background stays square, e.g. the default 100
        /// gives 100×100.
        /// </summary>
        public void SetIconSize(float pNewSize = 100)
        {
            IconBackground.sizeDelta = new Vector2(pNewSize, pNewSize);
        }

        //透過 EventTriggerListener 來呼叫
        public void OnIcon()
        {
            if (OnIconCallback != null)
            {
                OnIconCallback(Index, ID);
            }
        }
    }
}
