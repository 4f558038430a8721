/*
 * Shows a simple icon with an overlay chosen by its state (normal, locked, in use or change) plus
 * a caption, and reports clicks to the owner as (Index, ID).
 */
using System;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    // 簡易圖示UI
    public class SimpleIconUI : MonoBehaviour
    {
        /// <summary>
        /// Each state other than Normal turns on exactly one overlay; Normal turns all three off.
        /// </summary>
        public enum UIType
        {
            Normal,
            IsLock,
            IsUsing,
            Change,
        }

        [Header("Icon圖片"), SerializeField]
        public Image IconImage;
       
        [Header("Icon上鎖物件"), SerializeField]
        private GameObject UsingAreaGobj;
        [Header("Icon上鎖物件"), SerializeField]
        private GameObject LockAreaGobj;
        [Header("Icon上鎖物件"), SerializeField]
        private GameObject ChangeAreaGobj;


        [Header("Button底層文字"), SerializeField]
        private RisingText UsingText;

        /// <summary>
        /// Receives (Index, ID), both ints, when the icon is clicked; while null, clicks do
        /// nothing.
        /// </summary>
        public Action<int, int> OnSimpleIconCallback;


        public int ID { get; private set; }
        public int Index { get; private set; }
        /// <summary>
        /// Last state passed to SetUIType; Normal until then, since it is the enum's default value.
        /// </summary>
        public UIType CurUIType { get; private set; }


        public void SetID(int pID)
        {
            ID = pID;
        }


        public void SetIndex(int pIndex)
        {
            Index = pIndex;
        }


        public void SetUIType(UIType pUIType)
        {
            CurUIType = pUIType;

            // Every case sets all three overlays, so switching states never leaves the previous
            // overlay showing.
            switch (CurUIType)
            {
                case  UIType.Normal:
                    UsingAreaGobj.SetActive(false);
                    LockAreaGobj.SetActive(false);
                    ChangeAreaGobj.SetActive(false);
                    break;

                case UIType.IsLock:
                    UsingAreaGobj.SetActive(false);
                    LockAreaGobj.SetActive(true);
                    ChangeAreaGobj.SetActive(false);
                    break;

                case UIType.IsUsing:
                    UsingAreaGobj.SetActive(true);
                    LockAreaGobj.SetActive(false);
                    ChangeAreaGobj.SetActive(false);
                    break;

                case UIType.Change:
                    UsingAreaGobj.SetActive(false);
                    LockAreaGobj.SetActive(false);
                    ChangeAreaGobj.SetActive(true);
                    break;
            }
        }

        public void SetUsingText(string pText)
        {
            UsingText.text = pText;
        }


        //透過 EventTriggerListener 來呼叫
        public void OnSimpleIcon()
        {
            if (OnSimpleIconCallback != null)
            {
                OnSimpleIconCallback(Index, ID);
            }
        }
    }
}
