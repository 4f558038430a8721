/*
 * Modal confirmation popup with a message and one or two buttons. SetUI fills it in and stores
 * callbacks along with a caller-supplied parameter. Either button hides the popup and passes that
 * parameter to its own callback. Awake builds confirm and cancel buttons for player 0, and
 * OnEnable/OnDisable attach and detach their handlers.
 */
using System;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;


namespace Gunplay.UI
{
    public class ConfirmUIController
    {
        // Entity Button
        public EntityButton ConfirmButton;
        public EntityButton CancelButton;
    }

    public class ConfirmUI : BaseUI
    {
        public const string PREFAB_NAME = "Common/ConfirmUI";

        public RisingText contentText;//內容

        public GameObject cancelBtnGobj;

        [SerializeField]
        private ClickListener ConfirmListener; // Listens to clicks on the buttons

        [SerializeField]
        private ClickListener CancelListener; // Listens to clicks on the buttons


        // Entity Button Controllers
        private ConfirmUIController firstPlayerController;

        public Action<object> onConfirmBtnCallback;
        public Action<object> onCancelBtnCallback;
        /// <summary>
        /// Opaque value from SetUI, handed back unchanged to whichever callback fires.
        /// </summary>
        private object param;

        public enum UIType 
        {
            OneBtn,
            TwoBtn
        }

        protected override void Awake()
        {
            base.Awake();

            int playerID = 0;

            // Set up first player controller
            firstPlayerController = new ConfirmUIController();
            // Confirm maps to joystick button 0 and Space; cancel maps to joystick button 1 and
            // Escape.
            firstPlayerController.ConfirmButton = BaseButton.CreateButton<EntityButton>(ConfirmListener.gameObject, KeyCode.JoystickButton0, playerID);
            firstPlayerController.CancelButton = BaseButton.CreateButton<EntityButton>(CancelListener.gameObject, KeyCode.JoystickButton1, playerID);
            firstPlayerController.ConfirmButton.SetClickListener(ConfirmListener, KeyCode.Space);
            firstPlayerController.CancelButton.SetClickListener(CancelListener, KeyCode.Escape);
        }


        void OnEnable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = OnConfirmButton;
            firstPlayerController.CancelButton.OnTrigger = OnCancelButton;
        }


        void OnDisable()
        {
            firstPlayerController.ConfirmButton.OnTrigger = null;
            firstPlayerController.CancelButton.OnTrigger = null;
        }

        public void SetUI(UIType uiType, string pText, object pParam = null, Action<object> pOnConfirmBtnCallback = null, Action<object> pOnCancelBtnCallback = null)
        {
            if (uiType == UIType.OneBtn)
            {
                // OneBtn leaves only the confirm button visible; any other type also shows cancel.
                cancelBtnGobj.SetActive(false);
            }
            else
            {
                cancelBtnGobj.SetActive(true);
            }


            contentText.text = pText;
            param = pParam;
            // Both callbacks are replaced on every call, so null arguments clear callbacks left
            // over from a previous use.
            onConfirmBtnCallback = pOnConfirmBtnCallback;
            onCancelBtnCallback = pOnCancelBtnCallback;

            //keep UI always show in the foreground
            transform.SetAsLastSibling();
        }


        private void OnConfirmButton()
        {
            // The popup is hidden before the callback runs, so the callback runs with it already
            // closed.
            UIManager.HideUI(this);
            
            if (onConfirmBtnCallback != null)
            {
                onConfirmBtnCallback(param);
            }
        }


        /// <summary>
        /// Cancel mirrors confirm: it hides the popup first, then invokes the cancel callback with
        /// the same parameter.
        /// </summary>
        private void OnCancelButton()
        {
            UIManager.HideUI(this);

            if (onCancelBtnCallback != null)
            {
                onCancelBtnCallback(param);
            }
        }
    }
}
