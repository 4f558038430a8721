/*
 * Sign-in screen that waits for the dynamic data download before showing its play button, then
 * hands clicks to its owner through two public actions. Awake builds the button, OnEnable and
 * OnDisable attach and detach its trigger, and Update polls the loader's done flag to swap the
 * loading view for the button. A play press runs the button animation and start sound, then calls
 * onClickLogin half a second later.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using Gunplay.Data;

namespace Gunplay.UI
{
    /// <summary>
    /// Awake must fill PlayButton before OnEnable reads it, which Unity's Awake-before-OnEnable
    /// order on the same object provides.
    /// </summary>
    public class LoginUIController
    {
        public EntityButton PlayButton;
    }

    public class LoginUI : BaseUI
    {
        public enum UIType
        {
            Register,
            Login,
            LoginWithFB,
        }

        public const string PREFAB_NAME = "LoginUI";

        public ClickListener LoginListener;
        public ClickListener LacebookListener;
        public System.Action onClickLogin;
        public System.Action onClickFacebook;

        public RisingText VersionText;
        public RisingText PlayerIDText;
        public GameObject LoadingDataView;
        public Image LoadingBar;
        public RisingText DownloadMessage;
        public RisingText DownloadDetailedMessage;
        public GameObject LoginBtnObject;
        public GameObject FacebookBtnObject;

        LoginUIController firstPlayerController;

        UIType curUIType;
        bool CompleteType = false;

        protected override void Awake()
        {
            base.Awake();

            int buttonID = 0;
            firstPlayerController = new LoginUIController();
            // The play button answers to joystick button 0 and, through its listener, to Space.
            firstPlayerController.PlayButton = BaseButton.CreateButton<EntityButton>(LoginListener.gameObject, KeyCode.JoystickButton0, buttonID);
            firstPlayerController.PlayButton.SetClickListener(LoginListener, KeyCode.Space);

            LacebookListener.ClickedCallback = OnFacebookClicked;
        }

        /// <summary>
        /// Attaching the trigger here and clearing it in OnDisable means presses are ignored while
        /// the screen is hidden.
        /// </summary>
        void OnEnable()
        {
            // register ClickedCallback.
            firstPlayerController.PlayButton.OnTrigger = OnLoginClicked;
        }

        void OnDisable()
        {
            // uninstall ClickedCallback.
            firstPlayerController.PlayButton.OnTrigger = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            LacebookListener.ClickedCallback = null;
        }

        void OnLoginClicked()
        {
            LoginBtnObject.GetComponent<Animation>().Play();

            AudioController.Instance.PlaySound(SoundType.game_start_01.ToString());

            // Invoke finds the method by its name, so renaming OnClickLogin silently stops the
            // login; the delay lets the animation and sound begin before the owner acts.
            Invoke("OnClickLogin", 0.5f);
        }

        void OnClickLogin()
        {
            if (onClickLogin != null)
            {
                onClickLogin();
            }
        }

        void OnFacebookClicked()
        {
            if (onClickFacebook != null)
            {
                onClickFacebook();
            }
        }

        /// <summary>
        /// Appends only if the text does not already contain the suffix, so repeated calls add it
        /// once.
        /// </summary>
        public void AddSuffixVersionText(string pText)
        {
            if (VersionText.text.Contains(pText) == false)
            {
                VersionText.text += pText;
            }
        }

        public void SetPlayerID(string pID)
        {
            PlayerIDText.text = "PlayerID: " + pID;
        }

        void Update()
        {
            // CompleteType makes this schedule DownloadComplete only once, even though IsLoadDone
            // stays true on later frames.
            if (DynamicDataLoader.IsLoadDone == true && CompleteType == false)
            {
                CompleteType = true;
                Invoke("DownloadComplete", 0.5f);
            }
        }

        /// <summary>
        /// Hides the progress view and reveals the play button half a second after loading
        /// finishes.
        /// </summary>
        void DownloadComplete()
        {
            LoadingDataView.SetActive(false);
            ShowButtons();
            CancelInvoke("DownloadComplete");
        }

        public void SetUIType(UIType pType)
        {
            curUIType = pType;
        }

        void ShowButtons()
        {
            LoginBtnObject.SetActive(true);
        }
    }
}
