/*
 * Runs the game flow as a state machine over five states, registered in Awake with a reference
 * back to this manager. OnGUI adds keyboard shortcuts that work only in debug builds: forcing a
 * win in the idle state, playing a fly-to-target effect, and switching the language with the
 * keypad digits.
 */
using UnityEngine;
using EvtaRio.Library;
using Gunplay.UI;

namespace Gunplay.Game
{
	public class ProcessManager : ProcessBaseManager<ProcessManager.State>{
        #region enum
        public enum State {
            INITIAL,
            IDLE,  // trueSync正常更新
            GAME_RESULT,
            PRE_BATTLE_DIALOG,
            POST_BATTLE_DIALOG,
        };
        #endregion


        #region Main Methods
        protected void Awake()
		{
            base.Awake();

            // The casts in OnGUI rely on IDLE and GAME_RESULT being registered with exactly these
            // classes.
            stateMachine.AddState(State.INITIAL, new InitialState(this));
            stateMachine.AddState(State.IDLE, new IdleState(this));
            stateMachine.AddState(State.GAME_RESULT, new GameResultState(this));
            stateMachine.AddState(State.PRE_BATTLE_DIALOG, new PreBattleDialogState(this));
            stateMachine.AddState(State.POST_BATTLE_DIALOG, new PostBattleDialogState(this));
		}

        private void OnGUI()
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                if (stateMachine.CurrentState is IdleState)
                {
                    // The forced win needs the battle to have started. It freezes the game by
                    // setting timeScale to 0 and stores WIN on the GAME_RESULT state first,
                    // because the switch goes to POST_BATTLE_DIALOG rather than to the result
                    // state itself.
                    if (Input.GetKeyDown(KeyCode.BackQuote) && IdleState.IsStartBattle)
                    {
                        IdleState idleState = (IdleState)GetState(State.IDLE);
                        idleState.DialogType = true;
                        idleState.DebugSetBombHostage();
                        GameResult result = GameResult.WIN;
                        Time.timeScale = 0f;

                        GameResultState resultState = GetState(State.GAME_RESULT) as GameResultState;
                        resultState.SetResult(result);
                        ChangeState(State.POST_BATTLE_DIALOG);
                    }
                    else if (Input.GetKeyDown(KeyCode.Alpha0))
                    {
                        // Flies an effect from player 1's position to the HUD's mission target
                        // anchor; both the open GameHUD and player 1 are dereferenced without
                        // checks.
                        GameHUD gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                        CharacterInputController cic = Gunplay.Game.TrueSyncHolder.Instance.GetPlayer((byte)1);
                        UIService.PlayFlyEffect(cic.transform.position, gameHUD.MissionTargetAnchor, 1.5f);
                    }
                }

                // Language
                for (int i = (int)KeyCode.Keypad0; i <= (int)KeyCode.Keypad9; i++)
                {
                    if (Input.GetKeyDown((KeyCode)i))
                    {
                        // Keypad digits map to language indices by their offset from Keypad0, so
                        // Keypad3 gives 3; break stops after the first pressed key.
                        int value = i - (int)KeyCode.Keypad0;
                        DebugService.ChangeLanguage(value);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
