/*
 * Binds the login button of LoginUI to Space on standalone platforms and to joystick button 0
 * elsewhere. There is no per-frame input.
 */
using Gunplay.Data;
using Gunplay.UI;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;

namespace Gunplay.Feature {

    public class LoginInputManager : BaseInputManager {

        private LoginUI LoginUI;

        protected override void DoInitialization() {

            LoginUI = UIReference as LoginUI;
        }

        protected override void SetupKeyboardButton() {
            LoginUI.LoginListener.SetButtonCode(KeyCode.Space);
        }

        protected override void SetupJoystickButton() {
            LoginUI.LoginListener.SetButtonCode(KeyCode.Joystick1Button0);
        }
    }
}
