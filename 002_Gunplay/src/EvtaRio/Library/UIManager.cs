/*
 * Screens are prefabs under Resources/Prefab/UI/<path>. GetUI instantiates a screen once under the
 * canvas of its target, keeps it by path and returns it on later calls (a screen destroyed with
 * its scene is created again). ShowUI and HideUI activate and deactivate a screen, so its
 * OnEnable/OnDisable run. Each target has one canvas (with a camera of its own), created in the
 * current scene when first needed. SystemLogUI shows a message on the main canvas for a while and
 * records it under its key in SystemMessage.SystemManger, which callers check so a message is not
 * repeated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvtaRio.Library
{
    public static class UIManager
    {
        public enum CanvasTarget
        {
            MAIN,
            BATTLE,
        }

        private const string UI_PREFAB_PATH = "Prefab/UI/";
        private const float SYSTEM_LOG_TIME = 3f;

        private static Dictionary<string, BaseUI> uiDict = new Dictionary<string, BaseUI>();
        private static Dictionary<CanvasTarget, RectTransform> canvasDict = new Dictionary<CanvasTarget, RectTransform>();

        public static RectTransform MainCanvasTransform
        {
            get { return GetCanvas(CanvasTarget.MAIN); }
        }

        public static RectTransform BattleCanvasTransform
        {
            get { return GetCanvas(CanvasTarget.BATTLE); }
        }

        public static Camera GetMainCanvasCamera()
        {
            return MainCanvasTransform.GetComponent<Canvas>().worldCamera;
        }

        public static BaseUI GetUI(string pPath, CanvasTarget pTarget = CanvasTarget.MAIN)
        {
            if (!HasUI(pPath))
            {
                GameObject prefab = Resources.Load<GameObject>(UI_PREFAB_PATH + pPath);
                GameObject uiGobj = Object.Instantiate(prefab, GetCanvas(pTarget), false);
                uiGobj.name = prefab.name;
                uiDict[pPath] = uiGobj.GetComponent<BaseUI>();
            }
            return uiDict[pPath];
        }

        public static bool HasUI(string pPath)
        {
            BaseUI ui;
            return uiDict.TryGetValue(pPath, out ui) && ui != null;
        }

        public static void ShowUI(string pPath)
        {
            ShowUI(GetUI(pPath));
        }

        public static void ShowUI(BaseUI pUI)
        {
            pUI.gameObject.SetActive(true);
        }

        public static void HideUI(string pPath)
        {
            if (HasUI(pPath))
            {
                HideUI(uiDict[pPath]);
            }
        }

        public static void HideUI(BaseUI pUI)
        {
            pUI.gameObject.SetActive(false);
        }

        public static void SystemLogUI(int pTextID, VIM_KEY pKey, float pShowTime = 0f)
        {
            SystemLogUI(LocalizationManager.Instance.GetLocalizedString(pTextID), pKey, pShowTime);
        }

        /// <summary>
        /// A show time of 0 means the default time.
        /// </summary>
        public static void SystemLogUI(string pMessage, VIM_KEY pKey, float pShowTime = 0f)
        {
            float showTime = pShowTime > 0f ? pShowTime : SYSTEM_LOG_TIME;
            Gunplay.Game.SystemMessage.SystemManger[pKey] = new Gunplay.Game.SystemMessage(pMessage, showTime);

            Text logText = new GameObject("SystemLogUI", typeof(Text)).GetComponent<Text>();
            logText.transform.SetParent(MainCanvasTransform, false);
            logText.text = pMessage;
            Object.Destroy(logText.gameObject, showTime);
        }

        private static RectTransform GetCanvas(CanvasTarget pTarget)
        {
            RectTransform canvasTransform;
            if (!canvasDict.TryGetValue(pTarget, out canvasTransform) || canvasTransform == null)
            {
                GameObject canvasGobj = new GameObject(pTarget + "Canvas", typeof(Canvas), typeof(CanvasScaler));
                GameObject cameraGobj = new GameObject(pTarget + "UICamera", typeof(Camera));
                cameraGobj.transform.SetParent(canvasGobj.transform, false);

                Canvas canvas = canvasGobj.GetComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceCamera;
                canvas.worldCamera = cameraGobj.GetComponent<Camera>();
                canvas.sortingOrder = (int)pTarget;

                canvasTransform = (RectTransform)canvasGobj.transform;
                canvasTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
                canvasDict[pTarget] = canvasTransform;
            }
            return canvasTransform;
        }
    }
}
