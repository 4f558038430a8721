/*
 * Fills the battlefield channel panel with one row per MessageTime entry and stacks the rows
 * downward by hand. SetUI stops any build still running, destroys the existing rows and starts a
 * coroutine that adds one row per frame. The coroutine waits for the end of the frame before
 * reading each row's height, so the text has been laid out by then. Row positions and the final
 * content height come from the running sum of those heights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CynoFen;
using EvtaRio.Library;
using System;
using Gunplay.DataTransferObject;

namespace Gunplay.UI
{
    public class BattlefieldChannelUI : BaseUI
    {
        public const string PREFAB_NAME = "WorldWar/BattlefieldChannelUI";

        [SerializeField]
        private RectTransform BattlefieldChannelItemParent;
        [SerializeField]
        private ScrollRect BattlefieldChannelItemScrollRect;
        
        private List<BattlefieldChannelItemUI> itemUIList;
        private GameObject itemUIPrefab;
        private List<MessageTime> messageTimeList;
        private Coroutine createItemUIsCoroutine;

        /// <summary>
        /// Creates the list and loads the row prefab on the first call; later calls leave both as
        /// they are.
        /// </summary>
        private void Init()
        {
            if (itemUIList == null)
            {
                itemUIList = new List<BattlefieldChannelItemUI>();
            }
            if (itemUIPrefab == null)
            {
                itemUIPrefab = UIService.LoadUI(UIService.UIType.BattlefieldChannelItemUI);
            }
        }

        public void SetUI(List<MessageTime> pList)
        {
            Init();
            // Stopping the old build first keeps it from adding rows for the previous list after
            // ClearItemUIs has run.
            if (createItemUIsCoroutine != null)
            {
                StopCoroutine(createItemUIsCoroutine);
                createItemUIsCoroutine = null;
            }
            messageTimeList = pList;
            ClearItemUIs();
            createItemUIsCoroutine = StartCoroutine(CreateItemUIs());
        }

        private void ClearItemUIs()
        {
            for (int i = 0; i < itemUIList.Count; i++)
            {
                GameObject.Destroy(itemUIList[i].gameObject);
            }
            itemUIList.Clear();
        }

        private IEnumerator CreateItemUIs()
        {
            var curIndex = 0;
            float newHeight = 0;
            while(curIndex< messageTimeList.Count)
            {
                GameObject itemUIGobj = GameObject.Instantiate(itemUIPrefab);
                itemUIGobj.transform.SetParent(BattlefieldChannelItemParent, false);
                // Each row goes below the earlier ones at minus the height so far; after rows of
                // 100 and 120, the third row sits at y = -220.
                itemUIGobj.transform.localPosition = new Vector3(0, -newHeight, 0);
                BattlefieldChannelItemUI itemUI = itemUIGobj.GetComponent<BattlefieldChannelItemUI>();
                itemUI.SetDateAndTimeText(messageTimeList[curIndex].ClientForetime);
                itemUI.SetContentText(messageTimeList[curIndex].Id, messageTimeList[curIndex].DescriptionParameters);
                itemUIList.Add(itemUI);
                // The height is read only after this wait, once the frame's layout has sized the
                // content text.
                yield return new WaitForEndOfFrame();
                curIndex++;
                newHeight += itemUI.GetItemUIHeight();
            }
            // The content height becomes the sum of the row heights so that the scroll area fits
            // them; an empty list gives 0.
            BattlefieldChannelItemParent.sizeDelta = new Vector2(BattlefieldChannelItemParent.sizeDelta.x, newHeight);
            BattlefieldChannelItemScrollRect.verticalNormalizedPosition = 1;
        }

        public void OnCloseButton()
        {
            UIManager.HideUI(this);
        }

    }

}
