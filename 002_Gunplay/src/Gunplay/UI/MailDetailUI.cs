/*
 * Popup that shows one mail's title, body, sender and any unclaimed rewards, and claims those
 * rewards from the server. Init fills the view from the static mail data found by the mail's id.
 * OnClickReceive sends a claim and, on reply, updates the player and broadcasts RECEIVE_MAIL. Open
 * popups and list rows listen for that event and redraw from the mail it carries.
 */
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
    public class MailDetailUI : MonoBehaviour
    {

        [SerializeField]
        private GameObject gobjReceive;

        [SerializeField]
        private Transform transAnchor;

        [SerializeField]
        private RewardItemUI rewardItemUI;

        [SerializeField]
        private RisingText textTitle;

        [SerializeField]
        private RisingText textContent;

        [SerializeField]
        private RisingText textSender;

        MailComposition mailComposition;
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
        /// The mail id is parsed to int to find its MailData. Rewards are listed only while
        /// unclaimed, and the receive button shows only when the mail has at least one reward.
        /// </summary>
        public void Init(MailComposition mail)
        {

            mailComposition = mail;
            MailData data = MailDataManager.Instance.Find(mail.Information.Id.ToInt());
            textTitle.text = ": " + data.TitleText;
            textContent.text = data.ContentText;
            textSender.text = ": " + data.SenderText;
            if (mail.Status.HasReceivedReward == false)
            {
                gobjReceive.SetActive(data.Rewards.Length > 0);
                foreach (var rewarID in data.Rewards)
                {
                    AddReward(rewarID);
                }
            }
            else
            {
                gobjReceive.SetActive(false);
            }
        }

        #endregion

        #region EventHandler

        public void OnClickClose()
        {

            Destroy(gameObject);
        }

        public void OnClickReceive()
        {
            UIService.ShowLoadingUI();
            // Status is set locally before the request, so the redraw after the broadcast finds
            // the reward claimed, hides the receive button and lists no rewards.
            mailComposition.Status.HasRead = true;
            mailComposition.Status.HasReceivedReward = true;
            var request = new ClaimRewardRequestDTO(MainData.Instance.UserData, ClaimType.MAIL, mailComposition.Information.Id, mailComposition.Information.SequenceNumber);
            HTTPHandler.Instance.SendThenReceive<ClaimRewardResponseDTO>(request, (ClaimRewardResponseDTO pResponse) =>
                {
                    MainData.Instance.UpdatePlayerInformation(pResponse.Information);
                    EventCenter.Notify(MainEvent.RECEIVE_MAIL, new ReceiveEventData(mailComposition));
                    UIService.HideLoadingUI();
                });

        }
        #endregion

        #region Method

        private void AddReward(string rewardID)
        {

            var rewardItem = Instantiate(rewardItemUI);
            rewardItem.Init(rewardID);
            // Parented with worldPositionStays left at true, unlike the list rows, which pass
            // false.
            rewardItem.transform.SetParent(transAnchor);
        }
        void Clear()
        {
            foreach (Transform child in transAnchor)
            {
                Destroy(child.gameObject);
            }
        }
        #endregion

        #region  Event Handler
        /// <summary>
        /// Redraws from the mail carried by the event. Old reward icons are destroyed, which Unity
        /// completes at frame end, and Init then rebuilds the view.
        /// </summary>
        void OnReceived(EventData eventData)
        {

            var receiveEventData = eventData as ReceiveEventData;
            Clear();
            Init(receiveEventData.mailComposition);
        }
        #endregion
    }
}
