/*
 * Shows a localized tooltip panel: Init sets the title, sizes the width from it, fills the
 * content, sizes the height from both, then positions the panel, brings it to front and pulls it
 * back inside the 1280x720 canvas. Sizing reads preferred text sizes, so each text must be set
 * before its resize call.
 */
using UnityEngine;
using TrueSync;

namespace Gunplay.UI
{
    public class TipsUI : EvtaRio.Library.BaseUI
    {
        //UI画布设计尺寸
        public const float CanvasWidth = 1280.0f;
        public const float CanvasHeight = 720.0f;
        //UI资源地址
        public const string PREFAB_PATH = "Common/TipsUI";

        [SerializeField]
        RectTransform transPlane;
        [SerializeField]
        RisingText textTitle;
        [SerializeField]
        RisingText textContent;
        [SerializeField]
        float minWidth = 256.0f;
        [SerializeField]
        float maxWidth = 384.0f;

        public void Init(Vector3 position, int titleID, int contentID, string Properties = null)
        {
            textTitle.text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(titleID);
            Resize_Width();
            // Content containing five consecutive spaces is dropped; otherwise it is followed by a
            // newline, then the optional Properties text in green.
            textContent.text = string.Format("{0}<color=#7DFF41FF>{1}</color>", EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(contentID).Contains("     ") ? string.Empty : EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(contentID) + "\n", Properties != null ? Properties : string.Empty);
            Resize_Height();
            transPlane.anchoredPosition3D = position;
            transform.SetAsLastSibling();
            CheckAndResetPosition();
        }

        private void Resize_Width()
        {
            // With the default limits, a title wanting 500 gives a 384-wide panel.
            float width = Mathf.Clamp(textTitle.preferredWidth, minWidth, maxWidth);
            transPlane.sizeDelta = new UnityEngine.Vector2(width, transPlane.sizeDelta.y);
        }

        private void Resize_Height()
        {
            // The 16 adds padding; a 40-tall title and 100-tall content give 156.
            float height = textTitle.rectTransform.sizeDelta.y + textContent.preferredHeight + 16;
            transPlane.sizeDelta = new UnityEngine.Vector2(transPlane.sizeDelta.x, height);
        }

        private void CheckAndResetPosition()
        {
            Vector2 planePosition = transPlane.anchoredPosition;
            Vector2 planeSize = transPlane.sizeDelta;
            // With x 1100 and width 256, the right edge reaches 1356, so x becomes
            // 1280-256-10=1014.
            if (planePosition.x + planeSize.x > 1270)
            {
                planePosition.x = CanvasWidth - planeSize.x - 10;
            }
            if (planePosition.y - planeSize.y < -710)
            {
                planePosition.y = -CanvasHeight + planeSize.y + 10;
            }
            transPlane.anchoredPosition = planePosition;
        }

        public void OnClickClose()
        {
            UIService.HideTipsUI();
        }
    }
}
