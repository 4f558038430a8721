/*
 * Mailbox screen that fetches the player's mail list from the server each time it is enabled and
 * builds one row per mail. While the request is out, the loading overlay shows and the content is
 * hidden. On reply it fills the list, sizes the scroll area, sets the empty notice and count, then
 * reveals the content. Disabling destroys the rows, so the next enable starts from an empty list.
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
    public class MailUI : BaseUI
    {
        public System.Action onClickBack;

        [SerializeField]
        private GameObject gobjDone;

        [SerializeField]
        private GameObject gobjNoMoreMail;

        [SerializeField]
        private Transform transMailAnchor;

        [SerializeField]
        private MailItemUI mailItemUI;

        [SerializeField]
        private MailDetailUI ailDetailUI;

        [SerializeField]
        private RisingText textNowMailAmount;

        [SerializeField]
        private RisingText textMaxMailAmount;

        [SerializeField]
        private ScrollRect mailListScrollRect;
        #region LifeCycle
        private void Start()
        {
            // The maximum comes from the Mail_Maximum config entry and is set once.
            textMaxMailAmount.text = "/ " + ConfigDataManager.Instance.Find("Mail_Maximum").Value;
        }
        void OnEnable()
        {
            ToLoadingState();
            var request = new ReceiveMailRequestDTO(MainData.Instance.UserData);
            HTTPHandler.Instance.SendThenReceive<ReceiveMailResponseDTO>(request, (ReceiveMailResponseDTO pResponse) =>
                {
                    foreach (var mail in pResponse.MailList)
                    {
                        AddMail(mail);
                    }
                    UpdateScrollRect();
                    gobjNoMoreMail.SetActive(pResponse.MailList.Count <= 0);
                    textNowMailAmount.text = pResponse.MailList.Count.ToString();
                    ToLoadingDoneState();
                });
        }





        void OnDisable()
        {
            Clear();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// If onClickBack is null, the back button does nothing.
        /// </summary>
        public void OnClickBack()
        {
            if (onClickBack != null)
            {
                onClickBack();
            }
        }
        /// <summary>
        /// The popup is parented to the root with worldPositionStays false so it keeps its prefab
        /// layout; it outlives the list and destroys itself when closed.
        /// </summary>
        void OnClickRead(MailComposition mail)
        {
            var detail = Instantiate(ailDetailUI);
            detail.Init(mail);
            detail.transform.SetParent(transform.root, false);
        }
        #endregion

        #region Method

        void AddMail(MailComposition mail)
        {
            var mailItem = Instantiate(mailItemUI);
            mailItem.Init(mail);
            mailItem.transform.SetParent(transMailAnchor, false);
            mailItem.onClickRead = OnClickRead;
        }
        void ToLoadingState()
        {
            gobjDone.SetActive(false);

            UIService.ShowLoadingUI();
        }
        void ToLoadingDoneState()
        {
            gobjDone.SetActive(true);
            UIService.HideLoadingUI();
        }
        void Clear()
        {
            foreach (Transform child in transMailAnchor)
            {
                Destroy(child.gameObject);
            }
        }
        /// <summary>
        /// Content height is the row count times cell height plus spacing; for example, 5 rows of
        /// 100 with spacing 10 give 550, and the width is kept.
        /// </summary>
        void UpdateScrollRect()
        {
            GridLayoutGroup layout = mailListScrollRect.content.GetComponent<GridLayoutGroup>();
            float contentSizeY = (layout.cellSize.y + layout.spacing.y) * layout.transform.childCount;
            mailListScrollRect.content.sizeDelta = new Vector2(mailListScrollRect.content.sizeDelta.x, contentSizeY);
        }
        #endregion
    }
}
