/*
 * Single-choice selector: one shared marker object is reparented under the chosen item, centred on
 * it, and the chosen index is reported through onSelectedItem. DoInitialization only stores the
 * index, Start draws it, and SetState redraws only when the index changes.
 */
using UnityEngine;
using System;
using System.Timers;

namespace EvtaRio.Library
{
    public class CheckBoxUI : MonoBehaviour
    {
        public GameObject gobjSelected;
        public GameObject[] gobjItems;
        public Action<int> onSelectedItem;

        private int selectedID;

        public void DoInitialization(int pSelectedID)
        {
            selectedID = pSelectedID;
        }

        void Start()
        {
            ResetViewState();
        }

        public void SetState(int selectedID)
        {
            if ( this.selectedID == selectedID)
            {
                return;
            }
            this.selectedID = selectedID;
            ResetViewState();
        }

        private void ResetViewState()
        {
            // Passing false keeps the marker's local coordinates under the new parent; an index
            // outside gobjItems throws here.
            gobjSelected.transform.SetParent(gobjItems[selectedID].transform, false);
            gobjSelected.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            if (onSelectedItem != null)
            {
                onSelectedItem(selectedID);
            }
        }
    }
}
