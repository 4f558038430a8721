/*
 * Base class for per-screen input managers. It stays disabled, so no Update runs, until
 * InitializeUI stores the UI. The subclass then casts the UI in DoInitialization, buttons are
 * bound for keyboard or joystick by platform, and the component is enabled. DoFinalization
 * disables it again.
 */
using Gunplay.Data;
using Gunplay.UI;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;

namespace Gunplay.Feature {

    public abstract class BaseInputManager : MonoBehaviour {

        protected BaseUI UIReference;

        private void Awake() {
            enabled = false;
        }

        public void InitializeUI(BaseUI pUIReference) {

            UIReference = pUIReference;

            DoInitialization();

            if (PlatformUtility.IsStandalone()) {
                SetupKeyboardButton();
            }
            else {
                SetupJoystickButton();
            }

            enabled = true;
        }

        protected abstract void DoInitialization();

        protected abstract void SetupKeyboardButton();

        protected abstract void SetupJoystickButton();

        public virtual void DoFinalization() {
            enabled = false;
        }
    }
}
