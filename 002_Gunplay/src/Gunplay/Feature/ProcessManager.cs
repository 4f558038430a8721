/*
 * Top-level flow controller. Awake registers one state object for each of the ten State values
 * with the base class's state machine. Each state is built with this manager, so the states can
 * look each other up with GetState and switch with ChangeState. In debug builds, OnGUI adds
 * keyboard shortcuts that unlock stages or change the language, depending on the current state.
 */
using Gunplay.Data;
using Gunplay.DataTransferObject;
using Gunplay.Game;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using UnityEngine;
using CynoFen;

namespace Gunplay.Feature
{
    /// <summary>
    /// 遊戲流程管理器
    /// </summary>
    public class ProcessManager : ProcessBaseManager<ProcessManager.State>
    {
        /// <summary>
        /// 流程狀態
        /// </summary>
        public enum State
        {
            /// <summary>
            /// 啟動
            /// </summary>
            STARTUP = 0,
            /// <summary>
            /// 登入
            /// </summary>
            LOGIN = 1,
            /// <summary>
            /// 世界戰
            /// </summary>
            WORLD_WAR = 2,
            /// <summary>
            /// 活動
            /// </summary>
            ACTIVITY = 3,
            /// <summary>
            /// 戰場
            /// </summary>
            BATTLEFIELD = 4,
            /// <summary>
            /// 主頁
            /// </summary>
            MAIN = 5,
            /// <summary>
            /// 戰隊
            /// </summary>
            TEAM = 6,
            /// <summary>
            /// 裝備
            /// </summary>
            EQUIP = 7,
            /// <summary>
            /// 郵件
            /// </summary>
            MAIL = 8,
            /// <summary>
            /// 系統
            /// </summary>
            SETTING = 9,
        }

        /// <summary>
        /// new hides the base Awake instead of overriding it, so base.Awake is called explicitly;
        /// stateMachine is used only after that call.
        /// </summary>
        protected new void Awake()
        {
            base.Awake();
            stateMachine.AddState(State.STARTUP, new StartupState(this));
            stateMachine.AddState(State.LOGIN, new LoginState(this));
            stateMachine.AddState(State.WORLD_WAR, new WorldWarState(this));
            stateMachine.AddState(State.ACTIVITY, new ActivityState(this));
            stateMachine.AddState(State.BATTLEFIELD, new BattlefieldState(this));
            stateMachine.AddState(State.MAIN, new MainState(this));
            stateMachine.AddState(State.TEAM, new TeamState(this));
            stateMachine.AddState(State.EQUIP, new EquipState(this));
            stateMachine.AddState(State.MAIL, new MailState(this));
            stateMachine.AddState(State.SETTING, new SettingState(this));
        }

        // 開發模式
        void OnGUI()
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                // Back quote in the battlefield state unlocks every stage on the battlefield UI.
                if (stateMachine.CurrentState is BattlefieldState && Input.GetKeyDown(KeyCode.BackQuote))
                {
                    var battlefieldUI = UIManager.GetUI("WorldWar/BattlefieldUI", UIManager.CanvasTarget.MAIN) as global::Gunplay.UI.BattlefieldUI;
                    battlefieldUI.DebugUnlockAllStage();
                }

                // Key 1 in the world war state unlocks progress up to the last stage.
                if ((stateMachine.CurrentState is WorldWarState) && Input.GetKeyDown(KeyCode.Alpha1))
                {
                    DebugService.UnlockToLastStage();
                }

                // Keypad keys 0 to 9 are checked in order, and only the first one pressed is used;
                // the language index is its offset from Keypad0, so Keypad3 gives 3.
                for (KeyCode kc = KeyCode.Keypad0; kc <= KeyCode.Keypad9; kc++)
                {
                    if (Input.GetKeyDown(kc))
                    {
                        int number = (int)kc - (int)KeyCode.Keypad0;
                        DebugService.ChangeLanguage(number);
                        break;
                    }
                }
            }
        }
    }
}
