/*
 * Shows a list of dialog lines one at a time, each with an optional speaker name and a portrait
 * highlighted in one of the head slots. Each confirm press advances one line, and a completion
 * callback runs after the last. SetCurSceneType lays out the panel for the main scene or for
 * gameplay. SetDisplayDialogs or SetDisplayDialogForEnding starts a run by clearing the portrait
 * cache and showing the first line. Awake builds confirm and skip buttons for player 0,
 * OnEnable/OnDisable attach their handlers, and skip only forwards to OnSkipButtonCallback.
 */
using System;
using System.Collections.Generic;
using Gunplay.Data;
using EvtaRio.Library;

using UnityEngine;
using UnityEngine.UI;


namespace Gunplay.UI
{
    public class DialogUIController
    {
        // Entity Button
        public EntityButton ConfirmButton;
        public EntityButton SkipButton;
    }

    public class DialogUI : BaseUI
    {
        public const string PREFAB_NAME = "Common/DialogUI";


        [SerializeField]
        private RisingText DialogText;

        [SerializeField]
        private Image[] Heads;

        [SerializeField]
        private ClickListener ConfirmListener;

        [SerializeField]
        private ClickListener SkipListener;

        // Entity Button Controllers
        private DialogUIController firstPlayerController;

        public Action OnSkipButtonCallback; // Called on skip button

        public enum SceneType
        {
            Main,
            Gameplay,
        };

        /// <summary>
        /// Portrait name last loaded into each head slot, parallel to Heads, so a speaker on the
        /// same side with the same portrait is not reloaded.
        /// </summary>
        private string[] LoadedPortraits;

        /// <summary>
        /// Index of the line on screen; runs start it at -1 so the first DisplayNextDialog lands on
        /// 0.
        /// </summary>
        private int DialogIndex;
        private List<DialogData> DialogList;
        private Action DialogDoneCallback;

        /// <summary>
        /// Panel height used by the main scene layout.
        /// </summary>
        private static float FIXED_WIDTH = 720;

        protected override void Awake()
        {
            base.Awake();

            int playerID = 0;

            // Set up first player controller
            firstPlayerController = new DialogUIController();
            // Confirm maps to joystick button 0 and Space; skip maps to joystick button 1 and
            // Escape.
            firstPlayerController.ConfirmButton = BaseButton.CreateButton<EntityButton>(ConfirmListener.gameObject, KeyCode.JoystickButton0, playerID);
            firstPlayerController.SkipButton = BaseButton.CreateButton<EntityButton>(SkipListener.gameObject, KeyCode.JoystickButton1, playerID);
            firstPlayerController.ConfirmButton.SetClickListener(ConfirmListener, KeyCode.Space);
            firstPlayerController.SkipButton.SetClickListener(SkipListener, KeyCode.Escape);
        }


        void OnEnable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = OnTouchScreen;
            firstPlayerController.SkipButton.OnTrigger = OnSkipButton;
        }


        void OnDisable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = null;
            firstPlayerController.SkipButton.OnTrigger = null;
        }

        public void SetCurSceneType(SceneType pSceneType)
        {
            RectTransform rectTransform = transform as RectTransform;

            switch (pSceneType)
            {
                case SceneType.Main:
                    // The main scene hides all heads and the skip button and uses a full-width
                    // band centred vertically and 720 units tall, since equal vertical anchors
                    // make sizeDelta.y the height.
                    for (int i = 0; i < Heads.Length; ++i)
                    {
                        Heads[i].gameObject.SetActive(false);
                    }
                    SkipListener.gameObject.SetActive(false);

                    rectTransform.anchorMin = new Vector2(0f, 0.5f);
                    rectTransform.anchorMax = new Vector2(1f, 0.5f);
                    rectTransform.sizeDelta = new Vector2(0f, FIXED_WIDTH);
                    break;

                case SceneType.Gameplay:
                    // Gameplay stretches the panel over its whole parent and leaves the heads
                    // alone; SetTalkingHead shows them per line.
                    SkipListener.gameObject.SetActive(true);
                    
                    rectTransform.anchorMin = new Vector2(0f, 0f);
                    rectTransform.anchorMax = new Vector2(1f, 1f);
                    rectTransform.sizeDelta = new Vector2(0f, 0f);
                    break;
            }
        }

        //For Ending Only, since the dialog will be shown together with a CG
        public void SetDisplayDialogForEnding(List<DialogData> pDialogList, Action pDialogDoneCallback)
        {
            DialogList = pDialogList;
            DialogDoneCallback = pDialogDoneCallback;

            // Unlike SetDisplayDialogs, the heads' current visibility is kept here instead of all
            // being hidden first.
            LoadedPortraits = new string[Heads.Length];

            for (int i = 0; i < LoadedPortraits.Length; ++i)
            {
                LoadedPortraits[i] = null;
            }

            DialogIndex = -1;
            DisplayNextDialog();
        }

        public void SetDisplayDialogs(List<DialogData> pDialogList, Action pDialogDoneCallback)
        {
            DialogList = pDialogList;
            DialogDoneCallback = pDialogDoneCallback;

            LoadedPortraits = new string[Heads.Length];

            for (int i = 0; i < LoadedPortraits.Length; ++i)
            {
                LoadedPortraits[i] = null;
            }

            for (int i = 0; i < Heads.Length; ++i)
            {
                Heads[i].gameObject.SetActive(false);
            }

            DialogIndex = -1;
            DisplayNextDialog();
        }


        private void DisplayNextDialog()
        {
            DialogIndex++;

            // Past the last line, the list is dropped and the callback fires; with three lines,
            // the first shows on start and the third confirm press completes the run.
            if (DialogIndex < DialogList.Count)
            {
                SetDisplayDialog(DialogList[DialogIndex]);
            }
            else
            {
                //Dialog is completed
                DialogList = null;
                if (DialogDoneCallback != null)
                    DialogDoneCallback();
            }
        }


        private void SetDisplayDialog(DialogData pDialogData)
        {
            string dialogueText = GetDialogString(pDialogData.Name, pDialogData.StringID);
            DialogText.text = dialogueText;

            //Turn off Head before set new channel
            for (int i = 0; i < Heads.Length; ++i)
            {
                // All heads are greyed first so that only the current speaker, set to white below,
                // stands out.
                Heads[i].color = Color.grey;
            }
            SetTalkingHead(pDialogData.Side, pDialogData.Portrait);
        }


        private string GetDialogString(int pCharNameStringID, int pDialogStringID)
        {
            string dialogueText = LocalizationManager.Instance.GetLocalizedString(pDialogStringID);

            // A name string ID of 0 means no speaker; otherwise the text reads "Name:\n" followed
            // by the line.
            if (pCharNameStringID != 0)
            {
                string characterNameString = LocalizationManager.Instance.GetLocalizedString(pCharNameStringID);
                dialogueText = string.Format("{0}:\n{1}", characterNameString, dialogueText);
            }

            return dialogueText;
        }


        private void SetTalkingHead(int pSide, string pPortrait)
        {
            // Side -1 hides every head, for lines with no portrait.
            if (pSide == -1)
            {
                for (int i = 0; i < Heads.Length; ++i)
                {
                    Heads[i].gameObject.SetActive(false);
                }
            }
            else if (pSide < LoadedPortraits.Length)
            {
                // A null portrait keeps the sprite the slot already has and only highlights it; a
                // side at or beyond the slot count leaves every head grey.
                if (pPortrait != null && LoadedPortraits[pSide] != pPortrait)
                {
                    ReloadHead(pSide, pPortrait);
                    LoadedPortraits[pSide] = pPortrait;
                }

                Image image = Heads[pSide];
                image.color = Color.white;
                image.gameObject.SetActive(true);
            }
        }


        private void ReloadHead(int pSide, string pPortrait)
        {
            UIService.LoadCharPortrait(Heads[pSide], pPortrait);
        }


        public void OnTouchScreen()
        {
            DisplayNextDialog();
        }

        public void OnSkipButton()
        {
            if (OnSkipButtonCallback != null)
                OnSkipButtonCallback(); // For Gameplay only
        }
    }    
}
