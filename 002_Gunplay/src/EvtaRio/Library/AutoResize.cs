/*
 * Once, in Start, stretches this RectTransform to the root RectTransform's size minus a reserved
 * margin on each enabled axis; later size changes of the root are not followed.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class AutoResize : MonoBehaviour
    {
        public bool isAutoResizeWidth = false;
        public float reservedWidth = 0;
        public bool isAutoResizeHeight = false;
        public float reservedHeight = 0;

        void Start()
        {
            var parentSize = transform.root.GetComponent<RectTransform>().sizeDelta;
            var thisTransform = this.GetComponent<RectTransform>();
            var thisSize = thisTransform.sizeDelta;
            if (isAutoResizeWidth)
            {
                // Example: root width 1280 and reservedWidth 200 give 1080; an axis that is not
                // enabled keeps its current size.
                thisSize.x = parentSize.x - reservedWidth;
            }
            if (isAutoResizeHeight)
            {
                thisSize.y = parentSize.y - reservedHeight;
            }
            thisTransform.sizeDelta = thisSize;
        }
    }
}
