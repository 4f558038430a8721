/*
 * A button that counts as pressed for one frame when its click listener is clicked (by pointer,
 * or by the key SetClickListener gives the listener), or when its joystick button or its keyboard
 * key goes down on its controller. With OnTrigger set, it calls OnTrigger on each such press;
 * without it, the owner polls IsTriggered.
 */
using EvtaRio.Library;
using System;
using UnityEngine;

namespace Gunplay.UI
{
    public class EntityButton : BaseButton
    {
        public Action OnTrigger;

        private ClickListener clickListener;
        private KeyCode keyboardCode = KeyCode.None;

        public void SetClickListener(ClickListener pClickListener, KeyCode pKeyboardCode)
        {
            clickListener = pClickListener;
            clickListener.SetButtonCode(pKeyboardCode);
        }

        public void SetKeyboardCode(KeyCode pKeyboardCode)
        {
            keyboardCode = pKeyboardCode;
        }

        public override bool IsTriggered()
        {
            bool isClicked = clickListener != null && clickListener.IsClicked;
            return isClicked
                || InputAdaptor.Instance.GetKeyDown(buttonCode, controllerIndex)
                || (keyboardCode != KeyCode.None && InputAdaptor.Instance.GetKeyDown(keyboardCode, controllerIndex));
        }

        private void Update()
        {
            if (OnTrigger != null && IsTriggered())
            {
                OnTrigger();
            }
        }
    }
}
