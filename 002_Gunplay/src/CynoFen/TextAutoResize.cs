/*
 * Sets a Text element's rectangle to the size its text prefers, on either axis or both, once at
 * start and again whenever Resize is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CynoFen
{
    public class TextAutoResize : MonoBehaviour
    {
        public bool isAutoResizeWidth = true;
        public bool isAutoResizeHeight = true;

        private void Start()
        {
            Resize();
        }

        public void Resize()
        {
            var rectTransform = GetComponent<RectTransform>();
            var text = GetComponent<Text>();
            if (text == null || rectTransform == null) return;

            var newSize = rectTransform.sizeDelta;
            if (isAutoResizeWidth)
            {

                newSize.x = text.preferredWidth;

            }

            if (isAutoResizeHeight)
            {
                newSize.y = text.preferredHeight;

            }

            // sizeDelta equals the rect's size only when its anchors are not stretched on that
            // axis.
            rectTransform.sizeDelta = newSize;
        }

    }
}
