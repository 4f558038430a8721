/*
 * A fire button that counts as pressed for as long as its long-press listener is held (by
 * pointer, or by the key SetPressListener gives the listener) or its joystick button is held on
 * its controller. BaseCDButton samples it every frame into IsFired.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.UI
{
    public class EntityCDButton : BaseCDButton
    {
        private LongPressListener pressListener;

        public void SetPressListener(LongPressListener pPressListener, KeyCode pKeyboardCode)
        {
            pressListener = pPressListener;
            pressListener.SetButtonCode(pKeyboardCode);
        }

        public override bool IsTriggered()
        {
            return (pressListener != null && pressListener.IsPressed)
                || InputAdaptor.Instance.GetKey(buttonCode, controllerIndex);
        }
    }
}
