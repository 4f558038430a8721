/*
 * Plays a list of CG entries, each an image with an optional dialog line, advancing one entry per
 * confirm press and calling a completion callback after the last. Awake builds the confirm button
 * for player 0, and OnEnable/OnDisable attach and detach its handler. SetData starts a run from
 * the first entry, and the ending can pause and resume input through DisableForEnding and
 * EnableForEnding.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Gunplay.UI
{
    public class CGUIController
    {
        //Entity Button
        public EntityButton ConfirmButton;
    }

    public class CGUI : BaseUI
    {
        public const string PREFAB_NAME = "Common/CGUI";

        //text
        [SerializeField]
        private RisingText DialogText;

        //image
        [SerializeField]
        private Image CGImage;

        [SerializeField]
        private ClickListener ConfirmListener;

        [SerializeField]
        private GameObject DialogFrame;

        //Entity Button Controllers
        private CGUIController firstPlayerController;

        /// <summary>
        /// Name of the image currently loaded, so consecutive entries that share an image skip
        /// reloading it.
        /// </summary>
        private string curCGName = null;
        private int curIndex = 0;

        private List<Data.CGData> staticCGDataList;
        private Action cgCompleteCallback;

        protected override void Awake()
        {
            int playerID = 0;

            // Set up first player controller
            firstPlayerController = new CGUIController();
            // Confirm is bound to joystick button 0 for player 0 and, through the click listener,
            // to the Space key.
            firstPlayerController.ConfirmButton = BaseButton.CreateButton<EntityButton>(ConfirmListener.gameObject, KeyCode.JoystickButton0, playerID);
            firstPlayerController.ConfirmButton.SetClickListener(ConfirmListener, KeyCode.Space);
        }


        void OnEnable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = OnTouchScreen;
        }


        void OnDisable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = null;
        }


        public void SetData(List<Data.CGData> pStaticCGDataList, Action pCGCompleteCallback)
        {
            staticCGDataList = pStaticCGDataList;
            cgCompleteCallback = pCGCompleteCallback;

            // Clearing the cached name forces the first entry's image to load even if it matches
            // the last image of the previous run.
            curCGName = null;
            curIndex = 0;
            ShowNextCG();
        }


        private void ShowNextCG()
        {
            // The entry at curIndex is shown before curIndex is incremented; with two entries,
            // SetData shows 0, the first press shows 1, and the second press finds 2 out of range
            // and fires the completion callback.
            if (curIndex < staticCGDataList.Count)
            {
                ShowCGAndDialog(staticCGDataList[curIndex]);
            }
            else
            {
                //Dialog is completed
                staticCGDataList = null;
                if (cgCompleteCallback != null)
                    cgCompleteCallback();
            }
            curIndex++;
        }


        private void ShowCGAndDialog(Data.CGData pStaticCGData)
        {
            if (curCGName != pStaticCGData.Image)
            {
                UIService.LoadCG(CGImage, pStaticCGData.Image);
                curCGName = pStaticCGData.Image;
            }

            // A StringID of 0 marks an image-only entry and hides the dialog frame.
            if (pStaticCGData.StringID == 0)
            {
                DialogFrame.SetActive(false);
            }
            else
            {
                DialogFrame.SetActive(true);
                string dialogString = LocalizationManager.Instance.GetLocalizedString(pStaticCGData.StringID);
                DialogText.text = dialogString;
            }
        }


        //For Ending only, since the DialogUI in Main and Gameplay are different GameObject  
        public void DisableForEnding()
        {
            // Detaching the trigger stops confirm presses from advancing the CGs until
            // EnableForEnding reattaches it.
            OnDisable();
            DialogFrame.SetActive(false);
        }

        //For Ending only  
        public void EnableForEnding()
        {
            OnEnable();
            DialogFrame.SetActive(true);
        }



        public void OnTouchScreen()
        {
            ShowNextCG();
        }
    }
}
