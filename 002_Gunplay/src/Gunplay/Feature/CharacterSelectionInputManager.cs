/*
 * Binds the fight button on the character selection screen. It also turns vertical axis input into
 * list moves, one move each time the axis leaves zero.
 */
using Gunplay.Data;
using Gunplay.UI;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;

namespace Gunplay.Feature {

    public class CharacterSelectionInputManager : BaseInputManager {

        private CharacterSelectionUI CharacterSelectionUI;
        private float previousVerticalValue;

        protected override void DoInitialization() {

            CharacterSelectionUI = UIReference as CharacterSelectionUI;
        }

        protected override void SetupKeyboardButton() {
            CharacterSelectionUI.FightListener.SetButtonCode(KeyCode.Space);
        }

        protected override void SetupJoystickButton() {
            CharacterSelectionUI.FightListener.SetButtonCode(KeyCode.Joystick1Button0);
        }

        private void Update() {
            UpdateDirectionInput();
        }

        private void UpdateDirectionInput() {

            float verticalValue = MonoBehaviorSingleton<InputAdaptor>.Instance.GetAxis(AxisType.VERTICAL);

            // Only a change from exactly zero counts, so holding the stick gives a single move,
            // and the axis must return to zero before the next one.
            if ( previousVerticalValue == 0 && verticalValue != 0 ) {
                OnVerticalValueBeganChange( verticalValue );
            }

            previousVerticalValue = verticalValue;
        }

        private void OnVerticalValueBeganChange( float pVerticalValue )
        {
            // A negative value moves to the next entry and a positive value moves to the previous
            // one; zero does nothing.
            if ( pVerticalValue < 0 )
            {
                CharacterSelectionUI.MoveToNext();
            }
            else if ( pVerticalValue > 0 )
            {
                CharacterSelectionUI.MoveToPrevious();
            }
        }
    }
}
