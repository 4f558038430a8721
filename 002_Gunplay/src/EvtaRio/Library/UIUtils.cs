/*
 * Converts positions between UI and world spaces and stretches a RectTransform over its parent;
 * the three methods are independent and keep no state.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace EvtaRio.Library
{
    public class UIUtils
    {

        public static Vector2 GetBottomLeftPosition(RectTransform pCanvas, RectTransform pUIAnchor)
        {
            float _x = 0f;
            float _y = 0f;

            // Only anchors pinned to the top-left corner are handled, and y is re-based from the
            // top edge to the bottom. Example: a canvas 1080 high with anchoredPosition (50,-200)
            // gives (50,880). Other anchors log a warning and give (0,0).
            if (pUIAnchor.anchorMin.x == 0f && pUIAnchor.anchorMax.x == 0f
                && pUIAnchor.anchorMin.y == 1f && pUIAnchor.anchorMax.y == 1f)
            {
                _x = pUIAnchor.anchoredPosition.x;
                _y = pCanvas.rect.height + pUIAnchor.anchoredPosition.y;
            }
            else
            {
                Debug.LogWarning(string.Format("Don't support this anchor (min: {0}, max: {1}", pUIAnchor.anchorMin, pUIAnchor.anchorMax));
            }
            return new Vector2(_x, _y);
        }

        public static Vector3 ConvertToUIPos(Camera fromCamera, Vector3 worldPos, Camera canvasCamera)
        {
            if (fromCamera != null && canvasCamera != null)
            {
                // The viewport z, the distance in front of fromCamera, is reused as the depth in
                // front of canvasCamera. If either camera is null, the result is Vector3.zero.
                Vector3 viewPos = fromCamera.WorldToViewportPoint(worldPos);
                Vector3 uiPos = canvasCamera.ViewportToWorldPoint(viewPos);
                return uiPos;
            }
            return Vector3.zero;
        }

        public static void StretchUIGobj(GameObject gobj)
        {
            RectTransform rectTransform = gobj.transform as RectTransform;
            if (rectTransform == null)
            {
                return;
            }
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
        }
    }
}
