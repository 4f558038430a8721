/*
 * Shows one of two objects depending on a boolean state and reports each change; either object may
 * be left empty.
 */
using System;
using UnityEngine;

namespace CynoFen
{
    public class ToggleUI : MonoBehaviour
    {
        public bool state = true;
        public GameObject gobjOn;
        public GameObject gobjOff;

        public Action<bool> onChangedState;

        private void Start()
        {
            // Syncs the visuals with the inspector value without notifying.
            ResetViewState(false);
        }

        public void SetState(bool state, bool notifyCallback = true)
        {
            // There is no early return, so setting the same value again still refreshes the
            // objects and notifies.
            this.state = state;
            ResetViewState(notifyCallback);
        }

        public void ChangeState(bool notifyCallback = true)
        {
            state = !state;
            ResetViewState(notifyCallback);
        }

        private void ResetViewState(bool notifyCallback = true)
        {
            if (gobjOn != null)
                gobjOn.SetActive(state);
            if (gobjOff != null)
                gobjOff.SetActive(!state);

            if (onChangedState != null && notifyCallback)
                onChangedState(state);
        }

    }
}
