/*
 * One row of the personal task list: a description, a single reward icon, and a claim button whose
 * label reflects progress. The owner calls SetProgress, then SetPersonalTaskData, then
 * SetButtonState, because the Undone label reads the stored progress values. A claim goes out
 * through OnReceiveButtonCallback with the task ID and a callback that switches the row to
 * Received. The row therefore changes only when the owner calls that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class PersonalTaskItemUI : MonoBehaviour
    {
        private const int RECEIVE_TEXT = 90835;
        private const int UNDONE_TEXT = 90836;
        private const int RECEIVED_TEXT = 90842;
        private const int PROGRESS_FORMAT = 90843;

        [SerializeField]
        private RisingText descText;
        [SerializeField]
        private RectTransform simpleRewardItemParent;
        [SerializeField]
        private RisingText receiveButtonText;
        [SerializeField]
        private Button receiveButton;

        public System.Action<string, Action> OnReceiveButtonCallback;

        /// <summary>
        /// Last state given to SetButtonState; the button is clickable only in CanReceive.
        /// </summary>
        public ButtonState CurButtonState { get; private set; }

        private SimpleRewardItemUI simpleRewardItemUI;
        private Data.PersonalTaskData staticTaskData;
        /// <summary>
        /// Progress values kept for the Undone label; SetButtonState reads them, so SetProgress has
        /// to be called first.
        /// </summary>
        private int curValue;
        private int maxValue;

        public void SetProgress(int pCur, int pMax)
        {
            curValue = pCur;
            maxValue = pMax;
        }

        public void SetPersonalTaskData(Data.PersonalTaskData pStaticTaskData)
        {
            staticTaskData = pStaticTaskData;

            descText.text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(staticTaskData.Description);

            // The reward icon is created once per row and reused; later calls only re-initialise
            // it with the new reward ID.
            if (simpleRewardItemUI == null)
            {
                GameObject simpleRewardObj = GameObject.Instantiate(UIService.LoadUI(UIService.UIType.SimpleRewardItemUI));
                simpleRewardObj.transform.SetParent(simpleRewardItemParent, false);
                simpleRewardItemUI = simpleRewardObj.GetComponent<SimpleRewardItemUI>();
            }
            simpleRewardItemUI.InitUI(staticTaskData.RewardID);
        }

        public void SetButtonState(ButtonState pButtonState)
        {
            CurButtonState = pButtonState;

            if (CurButtonState == ButtonState.CanReceive)
            {
                receiveButton.enabled = true;
            }
            else
            {
                receiveButton.enabled = false;
            }

            // If the state matches none of the three cases, the label is set to an empty string.
            string text = string.Empty;
            switch (CurButtonState)
            {
                case ButtonState.Undone:
                    // For example, current 2 of max 5 fills the progress format with 2 and 5; a
                    // max of 1 or less shows the plain undone text.
                    if (maxValue > 1)
                    { // 不止一次，则显示进度
                        text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(PROGRESS_FORMAT);
                        text = string.Format(text, curValue, maxValue);
                    }
                    else
                    {
                        text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(UNDONE_TEXT);
                    }
                    break;
                case ButtonState.CanReceive:
                    text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(RECEIVE_TEXT);
                    break;
                case ButtonState.Received:
                    text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(RECEIVED_TEXT);
                    break;
            }

            receiveButtonText.text = text;
        }

        public void OnReceiveButton()
        {
            if (OnReceiveButtonCallback != null)
            {
                // The row becomes Received only if the listener invokes this callback; if it never
                // does, the row keeps its current state.
                OnReceiveButtonCallback(staticTaskData.ID, () => {
                    SetButtonState(ButtonState.Received);
                });
            }
        }

        public enum ButtonState
        {
            Undone,
            CanReceive,
            Received
        }
    }
}
