/*
 * Displays one accessory slot: the icon, lock and empty overlays, and a tip text. It reports
 * clicks back with the slot's index and accessory ID. The owner should set ID and Index first,
 * since both the tip text lookup and the click callback read them.
 */
using System;
using Gunplay.Data;
using CynoFen;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    // 飾品雛型UI
    public class AccessoryIconUI : MonoBehaviour
    {
        [Header("飾品圖片"), SerializeField]
        public Image IconImage;


        [Header("飾品上鎖物件"), SerializeField]
        private GameObject LockGobj;
        [Header("飾品提示文字"), SerializeField]
        private RisingText AttributeText;
        [Header("當物件為空時"), SerializeField]
        private GameObject EmptyGobj;

        /// <summary>
        /// Receives (Index, ID) when the icon is clicked; while null, clicks do nothing.
        /// </summary>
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


        public void SetAttributeText(string pText)
        {
            // With an ID set, the accessory's localized name appears in white on its own line
            // above the given text; without one, the text is shown as given.
            if (ID != null)
            {
                AccessoryData staticAccessoryData = StaticBase<string, AccessoryData, AccessoryDataManager>.Instance.Find(ID);
                var localization = string.Format("<color=#ffffff>{0}</color>\n{1}", LocalizationManager.Instance.GetLocalizedString(staticAccessoryData.Name), pText);
                AttributeText.text = localization;
            }
            else
            {
                AttributeText.text = pText;
            }
        }


        public void SetLockState(bool pIsLock)
        {
            LockGobj.SetActive(pIsLock);
        }

        public void SetEmptyState(bool pIsEmpty)
        {
            EmptyGobj.SetActive(pIsEmpty);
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
