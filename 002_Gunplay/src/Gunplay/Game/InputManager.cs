/*
 * Binds on-screen listeners, keyboard keys and pad buttons to per-player button sets, then each
 * frame turns that input into movement, skill and member-switch requests on
 * CharacterInputController objects. Awake keeps the component disabled until InitializeUI has
 * built ControllerList, so Update cannot index an empty list. In multiplayer, each player's
 * buttons come from the MultiplayGame controller UI, with keys from the keyCode table and axes
 * from InputAdaptor by controller index. Otherwise, all buttons hang off the GameHUD with fixed
 * keys, and movement comes from a virtual joystick with an InputAdaptor fallback. ControllerList
 * is indexed by player group minus one, which links the update methods to the right buttons.
 */
using System;
using DG.Tweening;
using Gunplay.Feature;
using EvtaRio.Library;
using TrueSync;
using Gunplay.UI;
using System.Collections.Generic;

namespace Gunplay.Game
{
    using UnityEngine;

    /// <summary>
    /// One player's set of buttons. Only the first entry in ControllerList gets a SettingButton.
    /// </summary>
    public class GamePlayerController
    {
        public EntityCDButton FireCDButton;
        public EntityButton StakingButton;
        /// <summary>
        /// Three slots are allocated, but InitializeUI fills only slots 0 and 1; UpdateSkillInput
        /// skips the null slot.
        /// </summary>
        public EntityButton[] SkillButtons = new EntityButton[3];
        public EntityButton PreviousButton;
        public EntityButton NextButton;
        public EntityButton SettingButton;
    }

    public class InputManager : MonoBehaviour
    {
        public GameObject joystickUICanvas;

        private GameHUD gameHUD;
        private CharacterInputController _inputController;
        private int _controllerIndex;
        private FP _horizontal;
        private FP _vertical;

        private Vector2 _virtualJoystickMovement = Vector2.zero;
        private Vector3 tempVector = new Vector3();

        /// <summary>
        /// Row = player index (0 or 1), column = action index as used in InitializeUI: 0 fire, 1
        /// staking, 2 and 3 skills, 4 previous member, 5 next member. For example, player 1's
        /// second skill is Alpha8.
        /// </summary>
        private static KeyCode[,] keyCode 
            = { { KeyCode.Alpha1, KeyCode.Alpha5, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha6, KeyCode.Alpha9 },
                { KeyCode.Alpha2, KeyCode.Minus, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Equals, KeyCode.Alpha0 } };

        private List<GamePlayerController> ControllerList = new List<GamePlayerController>();

        private const float VIBRATE_TIME = 0.3f;
        #region MonoBehavior

        void Awake()
        {
            // Update stays off until InitializeUI finishes and sets enabled back to true.
            enabled = false;

            EventCenter.AddListener(GameEvent.GAME_PLAY_TIME_ALARM, OnTimeAlarm);
        }

        private void OnDestroy()
        {
            // Removes the same handler added in Awake, so the event center keeps no reference to a
            // destroyed component.
            EventCenter.RemoveListener(GameEvent.GAME_PLAY_TIME_ALARM, OnTimeAlarm);
        }

        /// <summary>
        /// Must run once before Update can work. Entries are appended in player-index order, so
        /// ControllerList[k] belongs to player index k, and at least one player is required for the
        /// ControllerList[0] access below.
        /// </summary>
        public void InitializeUI()
        {
            gameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;

            int pIndex = -1;
            if (MatchData.Instance.AreMultiPlayer)
            {
                // First multiplayer pass: creates each player's buttons on that player's own
                // controller UI, with pad buttons 0–5 and the player index. Listeners and keys are
                // attached in the second pass further down.
                for (int i = 1; i <= MatchData.Instance.PlayerCount; i++)
                {
                    pIndex = i - 1;
                    MultiplayGame.ControllerSetting l_playerControllerSetting; l_playerControllerSetting = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(pIndex);
                    GamePlayerController pGamePlayerController = new GamePlayerController();
                    pGamePlayerController.FireCDButton = BaseButton.CreateButton<EntityCDButton>(l_playerControllerSetting.ControllerUI.FireListener.gameObject, KeyCode.JoystickButton0, pIndex);
                    pGamePlayerController.StakingButton = BaseButton.CreateButton<EntityButton>(l_playerControllerSetting.ControllerUI.StakingListener.gameObject, KeyCode.JoystickButton1, pIndex);
                    pGamePlayerController.SkillButtons[0] = BaseButton.CreateButton<EntityButton>(l_playerControllerSetting.ControllerUI.UseSkillListenerArray[0].gameObject, KeyCode.JoystickButton2, pIndex);
                    pGamePlayerController.SkillButtons[1] = BaseButton.CreateButton<EntityButton>(l_playerControllerSetting.ControllerUI.UseSkillListenerArray[1].gameObject, KeyCode.JoystickButton3, pIndex);
                    pGamePlayerController.PreviousButton = BaseButton.CreateButton<EntityButton>(l_playerControllerSetting.ControllerUI.PlayerMessageGroup.gameObject, KeyCode.JoystickButton4, pIndex);
                    // Previous and Next share the PlayerMessageGroup object and differ only by pad
                    // button (4 vs 5).
                    pGamePlayerController.NextButton = BaseButton.CreateButton<EntityButton>(l_playerControllerSetting.ControllerUI.PlayerMessageGroup.gameObject, KeyCode.JoystickButton5, pIndex);
                    ControllerList.Add(pGamePlayerController);
                }
            }
            else
            {
                // Single mode still builds one button set per player, all on the shared HUD. Only
                // ControllerList[0] later gets keyboard keys and listeners.
                for (int i = 1; i <= MatchData.Instance.PlayerCount; i++)
                {
                    pIndex = i - 1;
                    GamePlayerController pGamePlayerController = new GamePlayerController();
                    pGamePlayerController.FireCDButton = BaseButton.CreateButton<EntityCDButton>(gameHUD.FireListener.gameObject, KeyCode.JoystickButton0, pIndex);
                    pGamePlayerController.StakingButton = BaseButton.CreateButton<EntityButton>(gameHUD.StakingListener.gameObject, KeyCode.JoystickButton1, pIndex);
                    pGamePlayerController.SkillButtons[0] = BaseButton.CreateButton<EntityButton>(gameHUD.UseSkillListenerArray[0].gameObject, KeyCode.JoystickButton2, pIndex);
                    pGamePlayerController.SkillButtons[1] = BaseButton.CreateButton<EntityButton>(gameHUD.UseSkillListenerArray[1].gameObject, KeyCode.JoystickButton3, pIndex);
                    pGamePlayerController.PreviousButton = BaseButton.CreateButton<EntityButton>(gameHUD.PlayerMessageGroup.gameObject, KeyCode.JoystickButton4, pIndex);
                    pGamePlayerController.NextButton = BaseButton.CreateButton<EntityButton>(gameHUD.PlayerMessageGroup.gameObject, KeyCode.JoystickButton5, pIndex);
                    ControllerList.Add(pGamePlayerController);
                }
                
                // Load Joystick
                UnityEngine.Object prefab = Resources.Load("Prefab/UI/JoystickUICanvas");
                // The joystick canvas exists only in single mode and starts hidden, so
                // SetJoystickUICanvasActiveState has no object to act on in multiplayer unless the
                // public field was set elsewhere.
                joystickUICanvas = Instantiate(prefab) as GameObject;
                SetJoystickUICanvasActiveState(false);
            }

            // The settings button is created once, on the first player's set, bound to Escape, and
            // routed to OnSettingButtonTriggered.
            GamePlayerController pController = ControllerList[0];
            pController.SettingButton = BaseButton.CreateButton<EntityButton>(gameHUD.SettingListener.gameObject, KeyCode.Escape, 0);
            pController.SettingButton.OnTrigger = OnSettingButtonTriggered;

            if (MatchData.Instance.AreMultiPlayer)
            {
                for (int i = 1; i <= MatchData.Instance.PlayerCount; i++)
                {
                    pIndex = i - 1;
                    MultiplayGame.ControllerSetting l_playerControllerSetting; l_playerControllerSetting = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(pIndex);
                    GamePlayerController pGamePlayerController = ControllerList[pIndex];
                    // Keys come from GetKeyCode, so player indices 2 and above get KeyCode.None
                    // and rely only on their pad buttons.
                    pGamePlayerController.FireCDButton.SetPressListener(l_playerControllerSetting.ControllerUI.FireListener, GetKeyCode(pIndex, 0));
                    pGamePlayerController.StakingButton.SetClickListener(l_playerControllerSetting.ControllerUI.StakingListener, GetKeyCode(pIndex, 1));
                    pGamePlayerController.SkillButtons[0].SetClickListener(l_playerControllerSetting.ControllerUI.UseSkillListenerArray[0], GetKeyCode(pIndex, 2));
                    pGamePlayerController.SkillButtons[1].SetClickListener(l_playerControllerSetting.ControllerUI.UseSkillListenerArray[1], GetKeyCode(pIndex, 3));
                    pGamePlayerController.PreviousButton.SetKeyboardCode(GetKeyCode(pIndex, 4));
                    pGamePlayerController.NextButton.SetKeyboardCode(GetKeyCode(pIndex, 5));
                }

                pController.SettingButton.SetClickListener(gameHUD.SettingListener, KeyCode.Escape);
            }
            else { 
                // Single-player keyboard layout: Space fires (press listener), P stakes, Y and U
                // use skills, and the square brackets switch member.
                pController.FireCDButton.SetPressListener(gameHUD.FireListener, KeyCode.Space);
                pController.StakingButton.SetClickListener(gameHUD.StakingListener, KeyCode.P);
                pController.SkillButtons[0].SetClickListener(gameHUD.UseSkillListenerArray[0], KeyCode.Y);
                pController.SkillButtons[1].SetClickListener(gameHUD.UseSkillListenerArray[1], KeyCode.U);
                pController.PreviousButton.SetKeyboardCode(KeyCode.LeftBracket);
                pController.NextButton.SetKeyboardCode(KeyCode.RightBracket);
                pController.SettingButton.SetClickListener(gameHUD.SettingListener, KeyCode.Escape);
            }

            enabled = true;
        }

        void Update()
        {
            // No input is read before the battle starts.
            if (IdleState.IsStartBattle == false)
                return;
            // In two-, three- and four-player matches, controller ids 1..count are visited and AI
            // controllers are skipped. Otherwise only the local player's controller is driven.
            if (MatchData.Instance.AreFourPlayers || MatchData.Instance.AreThreePlayers || MatchData.Instance.AreTwoPlayers)
            {
                // The loop starts at 1 because controllers are fetched by byte id, not by list
                // position.
                for (int i = 1; i <= TrueSyncHolder.Instance.GetControllerCount(); i++)
                {
                    _inputController = TrueSyncHolder.Instance.GetControler((byte)i);
                    if (_inputController.IsAIController)
                        continue;
                    UpdateMovementByInputAdaptor(_inputController);
                    UpdateSkillInput(_inputController);
                    UpdateSwitchingMemberInput(_inputController);
                }
            }
            else
            {
                CharacterInputController pLocalController = TrueSyncHolder.Instance.GetControlerByOwnrID(TrueSyncHolder.Instance.LocalPlayer.Id);
                // Only this branch uses the on-screen joystick; the loop above reads axes per
                // controller index.
                UpdateMovementByJoystick(pLocalController);
                UpdateSkillInput(pLocalController);
                UpdateSwitchingMemberInput(pLocalController);
            }
           
        }

        #endregion MonoBehavior

        #region Private Methods
        
        /// <summary>
        /// Returns KeyCode.None for player indices beyond the table's two rows. For example, (1, 2)
        /// gives Alpha7 and (2, 0) gives None. The action index is not range-checked, so it must
        /// stay within 0–5.
        /// </summary>
        private static KeyCode GetKeyCode(int pPlayerIndex, int pActionIndex)
        {
            return pPlayerIndex < keyCode.GetLength(0) ? keyCode[pPlayerIndex, pActionIndex] : KeyCode.None;
        }

        /// <summary>
        /// Maps a player id to a ControllerList index as its group value minus one; a group whose
        /// value is 1 gives index 0.
        /// </summary>
        private int GetControllerIndex(byte pPlayerId)
        {
            PlayerGroupType l_playerGroup = TrueSyncHolder.Instance.GetPlayerGroup(pPlayerId);
            if (l_playerGroup == PlayerGroupType.None)
            {
                // A None group is treated as a setup error and throws, with the id in the message.
                throw new System.Exception(string.Format("Id{0} player group is None!", pPlayerId));
            }
            return (int)l_playerGroup - 1;
        }

        public void SetJoystickUICanvasActiveState(bool pIsActive)
        {
            // Throws if joystickUICanvas was never assigned, as in multiplayer when the public
            // field is left empty.
            joystickUICanvas.SetActive(pIsActive);
        }

        private void UpdateMovementByInputAdaptor(CharacterInputController pInputController)
        {
            // The axis index comes from the player's group, not from the loop counter in Update.
            _controllerIndex = GetControllerIndex(pInputController.ID);
            _horizontal = (FP)MonoBehaviorSingleton<InputAdaptor>.Instance.GetAxis(AxisType.HORIZONTAL, _controllerIndex);
            _vertical = (FP)MonoBehaviorSingleton<InputAdaptor>.Instance.GetAxis(AxisType.VERTICAL, _controllerIndex);

            UpdateCharacterMovingDirection(pInputController, _horizontal, _vertical);
        }

        private void UpdateMovementByJoystick(CharacterInputController pInputController)
        {
            // The virtual stick is read only while its canvas exists and is active in the
            // hierarchy.
            if (joystickUICanvas != null && joystickUICanvas.activeInHierarchy)
            {
                _virtualJoystickMovement = UltimateJoystick.GetPosition("Movement");
                _horizontal = (FP)_virtualJoystickMovement.x;
                _vertical = (FP)_virtualJoystickMovement.y;
            }
            // When the stored stick vector is zero (stick centered or never read), the first
            // device's axes from InputAdaptor are used instead.
            if (_virtualJoystickMovement == Vector2.zero)
            {
                _horizontal = (FP)MonoBehaviorSingleton<InputAdaptor>.Instance.GetAxis(AxisType.HORIZONTAL, 0);
                _vertical = (FP)MonoBehaviorSingleton<InputAdaptor>.Instance.GetAxis(AxisType.VERTICAL, 0);
            }
            UpdateCharacterMovingDirection(pInputController, _horizontal, _vertical);
        }

        /// <summary>
        /// Turns stick input into a camera-relative ground direction: (h, 0, v) is rotated by the
        /// main camera, then x and z are kept. With the camera yawed 90° about Y, forward (0, 0, 1)
        /// becomes horizontal 1, vertical 0. With the camera pitched 45° down, forward becomes (0,
        /// −0.707, 0.707), so vertical is 0.707 because the dropped y part shortens the vector.
        /// </summary>
        private void UpdateCharacterMovingDirection(CharacterInputController pInputController, FP pHorizontal, FP pVertical)
        {
            tempVector.x = pHorizontal.AsFloat();
            tempVector.y = 0.0f;
            tempVector.z = pVertical.AsFloat();
            // Needs a camera tagged MainCamera; Camera.main returns null otherwise.
            tempVector = Camera.main.transform.TransformDirection(tempVector);
            pHorizontal = tempVector.x;
            pVertical = tempVector.z;

            // The floats are converted back to FP implicitly before the controller receives them.
            pInputController.UpdateMovingDirection(pHorizontal, pVertical);
        }

        /// <summary>
        /// For each skill slot, writes whether that skill is requested this frame into
        /// IsUsingSkillList. Multiplayer reads the player's own controller UI by ControllerIndex;
        /// single mode reads the HUD.
        /// </summary>
        private void UpdateSkillInput(CharacterInputController pInputController)
        {
            if (MatchData.Instance.AreMultiPlayer)
            {
                if (null != pInputController)
                {
                    MultiplayGame.ControllerSetting l_playerControllerSetting = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(pInputController.ControllerIndex);
                    GamePlayerController pGamePlayerController = GetPlayerController(pInputController.owner.Id);
                    // The loop runs over IsUsingSkillList, so its count must not exceed
                    // SkillButtons' length of three.
                    for (int i = 0; i < pInputController.IsUsingSkillList.Count; ++i)
                    {
                        if (null == pGamePlayerController.SkillButtons[i]) continue;
                        // On foot, a skill that is not ready has its UI listener flags reset, and
                        // its IsUsingSkillList entry is left as it was. In a vehicle, readiness is
                        // not checked and the button state is written directly.
                        if (null == pInputController.CurVehicle)
                        {
                            if (!pInputController.CharSimulator.SkillIsReady(i))
                            {
                                l_playerControllerSetting.ControllerUI.UseSkillListenerArray[i].ResetFlags();
                            }
                            else
                            {
                                pInputController.IsUsingSkillList[i] = pGamePlayerController.SkillButtons[i].IsTriggered();
                            }
                        }
                        else
                        {
                            pInputController.IsUsingSkillList[i] = pGamePlayerController.SkillButtons[i].IsTriggered();
                        }
                    }
                }
            }
            else
            {
                GamePlayerController pGamePlayerController = GetPlayerController(pInputController.owner.Id);
                if (null != pInputController)
                {
                    for (int i = 0; i < pInputController.IsUsingSkillList.Count; ++i)
                    {
                        if (null == pGamePlayerController.SkillButtons[i]) continue;
                        if (null == pInputController.CurVehicle)
                        {
                            if (!pInputController.CharSimulator.SkillIsReady(i))
                            {
                                // Same rule as the multiplayer branch, but the flags being reset
                                // belong to the shared HUD listener.
                                gameHUD.UseSkillListenerArray[i].ResetFlags();
                            }
                            else
                            {
                                pInputController.IsUsingSkillList[i] = pGamePlayerController.SkillButtons[i].IsTriggered();
                            }
                        }
                        else
                        {
                            pInputController.IsUsingSkillList[i] = pGamePlayerController.SkillButtons[i].IsTriggered();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Previous is checked first, so if both buttons trigger in the same frame, only Previous
        /// takes effect. A player with no button set is ignored.
        /// </summary>
        private void UpdateSwitchingMemberInput(CharacterInputController pInputController)
        {
            GamePlayerController pGamePlayerController = GetPlayerController(pInputController.owner.Id);
            if (pGamePlayerController != null)
            {
                if (pGamePlayerController.PreviousButton.IsTriggered())
                {
                    OnPreviousTriggered(pInputController);
                }
                else if (pGamePlayerController.NextButton.IsTriggered())
                {
                    OnNextTriggered(pInputController);
                }
            }
        }

        private void OnPreviousTriggered(CharacterInputController pCurrentController)
        {
            // If the group returns the current id (for example, a group of one), nothing is
            // selected.
            byte pPreviousCharacterId = TrueSyncHolder.Instance.GetPreviousIdInGroup(pCurrentController);
            if (pPreviousCharacterId != pCurrentController.ID)
            {
                if (MatchData.Instance.AreMultiPlayer)
                {
                    // The switch goes through the UI group's SelectCharacter: the player's own
                    // group in multiplayer, or the HUD's message group otherwise.
                    CharacterInformationGroup l_playerInformation; l_playerInformation = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllerGroup(pCurrentController.ControllerIndex);
                    l_playerInformation.SelectCharacter(pPreviousCharacterId);
                }
                else
                {
                    gameHUD.PlayerMessageGroup.SelectCharacter(pPreviousCharacterId);
                }
            }
        }

        private void OnNextTriggered(CharacterInputController pCurrentController)
        {
            // Mirrors OnPreviousTriggered, with the next id in the group.
            byte pNextCharacterId = TrueSyncHolder.Instance.GetNextIdInGroup(pCurrentController);
            if (pNextCharacterId != pCurrentController.ID)
            {
                if (MatchData.Instance.AreMultiPlayer)
                {
                    CharacterInformationGroup l_playerInformation; l_playerInformation = MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllerGroup(pCurrentController.ControllerIndex);
                    l_playerInformation.SelectCharacter(pNextCharacterId);
                }
                else
                {
                    gameHUD.PlayerMessageGroup.SelectCharacter(pNextCharacterId);
                }
            }

        }

        void OnSettingButtonTriggered()
        {
            // The settings menu cannot open before the battle starts.
            if (IdleState.IsStartBattle == false)
                return;
            gameHUD.OnSettingClicked();
        }

        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// In two- to four-player matches, returns the button set for the player's group, or null
        /// if the group index falls outside ControllerList. Otherwise it always returns the first
        /// set. The id is cast to byte, so 257 is looked up as 1, and a player with group None
        /// makes GetControllerIndex throw.
        /// </summary>
        public GamePlayerController GetPlayerController(int pPlayerId)
        {
            if (MatchData.Instance.AreFourPlayers || MatchData.Instance.AreThreePlayers || MatchData.Instance.AreTwoPlayers)
            {
                int index = GetControllerIndex((byte)pPlayerId);
                if (index < 0 || index >= ControllerList.Count)
                {
                    return null;
                }
                else
                {
                    return ControllerList[index];
                }
            }
            else
            {
                return ControllerList[0];
            }
        }

        private void OnTimeAlarm(EventData pData)
        {
            // Runs on GAME_PLAY_TIME_ALARM, registered in Awake.
            Debug.Log("On Time Alarm");
            VibrateAll();
        }

        private void VibrateAll()
        {
            // Multiplayer vibrates pad indices 0..PlayerCount−1; single mode vibrates only index
            // 0. Both pass VIBRATE_TIME (0.3).
            if (MatchData.Instance.AreMultiPlayer)
            {
                for (int i = 1; i <= MatchData.Instance.PlayerCount; i++)
                {
                    int pIndex = i - 1;
                    MonoBehaviorSingleton<InputAdaptor>.Instance.Vibrate(VIBRATE_TIME, pIndex);
                }
            }
            else
            {
                MonoBehaviorSingleton<InputAdaptor>.Instance.Vibrate(VIBRATE_TIME, 0);
            }
        }
        #endregion Public Methods
    }
}
