/*
 * One row of the mail list, showing date, title, sender, icon and a pair of buttons that tell
 * whether the mail is done. Opening a row marks it read, tells the server when the mail has no
 * rewards, and passes the mail to onClickRead so the list can open a detail popup. The row redraws
 * itself when a RECEIVE_MAIL event names its mail.
 */
using System.Linq;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class MailItemUI : MonoBehaviour
    {
        /// <summary>
        /// Set by the list when the row is created; if it is null, reading only changes the local
        /// status.
        /// </summary>
        public System.Action<MailComposition> onClickRead;
        [SerializeField]
        private Image imgIcon;

        [SerializeField]
        private Button btnReceived;

        [SerializeField]
        private Button btnUnreceived;

        [SerializeField]
        private RisingText textDate;

        [SerializeField]
        private RisingText textTitle;

        [SerializeField]
        private RisingText textSender;

        private MailComposition mailComposition;
        private static System.Action<BoolResponseDTO> ng;
        float maxSize = 86f;

        #region LifeCycle
        void Start()
        {
            EventCenter.AddListener(MainEvent.RECEIVE_MAIL, OnReceived);
        }

        void OnDestroy()
        {
            EventCenter.RemoveListener(MainEvent.RECEIVE_MAIL, OnReceived);
        }
        #endregion

        #region Layout
        /// <summary>
        /// Finds the static data by the id parsed to int, and picks the icon by treating the data's
        /// Icon value as a MailType.
        /// </summary>
        public void Init(MailComposition mail)
        {
            mailComposition = mail;
            MailData data = MailDataManager.Instance.Find(mail.Information.Id.ToInt());
            textDate.text = ": " + mail.Information.SendDate;
            textTitle.text = ": " + data.TitleText;
            textSender.text = ": " + data.SenderText;
            UIService.LoadMailIcon(imgIcon, (MailType)data.Icon);
            UpdateReceivedState();
        }
        #endregion

        #region  Event Handler

        /// <summary>
        /// Mails without rewards are reported read here, and the response handler is empty; mails
        /// with rewards are marked read by the claim in the detail popup instead.
        /// </summary>
        public void OnClickRead()
        {
            MailData data = MailDataManager.Instance.Find(mailComposition.Information.Id.ToInt());
            if (data.Rewards.Length <= 0)
            {
                var request = new ReadContentRequestDTO(MainData.Instance.UserData, new int[] { mailComposition.Information.SequenceNumber });
                HTTPHandler.Instance.SendThenReceive<BoolResponseDTO>(request, (BoolResponseDTO pResponse) =>
                     {

                     });
            }
            if (onClickRead != null)
            {
                onClickRead(mailComposition);
            }

            // Read status is set locally without waiting for any server reply.
            mailComposition.Status.HasRead = true;
            UpdateReceivedState();
        }

        #endregion

        #region Method

        /// <summary>
        /// Done means read for mails without rewards and claimed for mails with rewards; exactly
        /// one of the two buttons is active.
        /// </summary>
        void UpdateReceivedState()
        {
            MailData data = MailDataManager.Instance.Find(mailComposition.Information.Id.ToInt());
            if (data.Rewards.Length <= 0)
            {
                btnReceived.gameObject.SetActive(mailComposition.Status.HasRead);
                btnUnreceived.gameObject.SetActive(mailComposition.Status.HasRead == false);
            }
            else
            {
                btnReceived.gameObject.SetActive(mailComposition.Status.HasReceivedReward);
                btnUnreceived.gameObject.SetActive(mailComposition.Status.HasReceivedReward == false);
            }
        }
        #endregion

        #region  Event Handler
        void OnReceived(EventData eventData)
        {
            var receiveEventData = eventData as ReceiveEventData;
            // Every row receives each RECEIVE_MAIL event, so the sequence number picks out the row
            // whose mail was claimed.
            if (receiveEventData.mailComposition.Information.SequenceNumber == mailComposition.Information.SequenceNumber)
            {
                Init(receiveEventData.mailComposition);
            }
        }
        #endregion


        /// <summary>
        /// Scales the icon so its longer side becomes maxSize: a native 172×100 image gets scale
        /// 0.5 and ends at 86×50.
        /// </summary>
        void ImageResize()
        {
            imgIcon.SetNativeSize();
            float max = Mathf.Max(imgIcon.rectTransform.sizeDelta.x, imgIcon.rectTransform.sizeDelta.y);
            float scale = maxSize / max;
            imgIcon.rectTransform.sizeDelta *= scale;
        }
    }

}
