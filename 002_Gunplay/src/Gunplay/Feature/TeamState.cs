/*
 * Runs the team screen state. On entry it fetches TeamUI, hooks its back, armory and buy
 * callbacks, and shows either a preselected member or the first formation member; on exit it hides
 * the UI and unhooks them. Back returns to prevState, armory hands the chosen member to EquipState
 * before switching, and buy sends a character purchase request and reacts to the server's
 * FailReason.
 */
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using UnityEngine;
using Gunplay.UI;
using Gunplay.DataTransferObject;

namespace Gunplay.Feature
{
    public class TeamState : FeatureBaseState
    {
        private TeamUI teamUI;
        /// <summary>
        /// When non-null at OnEnter it selects the member shown; OnExit resets it to null, so a
        /// later entry falls back to Formation[0].
        /// </summary>
        public string tempTeamMemberDataID;
        /// <summary>
        /// The state the back button leads to; it is reset to MAIN after each use.
        /// </summary>
        public ProcessManager.State prevState = ProcessManager.State.MAIN;

        public TeamState( ProcessManager pProcessManager ) : base( pProcessManager )
        {
        }

        public override void OnEnter()
        {
            teamUI = UIManager.GetUI( "Main/TeamUI", UIManager.CanvasTarget.MAIN ) as TeamUI;
            teamUI.OnBackButtonCallback += OnBackButton;
            teamUI.OnArmoryButtonCallback += OnArmoryButton;
            teamUI.OnBuyButtonCallback += OnBuyButton;
            UIManager.ShowUI( "Main/TeamUI" );

            teamUI.FirstEnterSoundType = false;

            if( tempTeamMemberDataID == null )
            {
                teamUI.SetUI( MainData.Instance.Formation[ 0 ], true );
            }
            else
            {
                teamUI.SetUI( tempTeamMemberDataID, true );
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            if( teamUI != null )
            {
                UIManager.HideUI( "Main/TeamUI" );
                // Unhooking mirrors the subscriptions made in OnEnter, so no handlers stay
                // attached to the UI while the state is inactive.
                teamUI.OnBackButtonCallback -= OnBackButton;
                teamUI.OnArmoryButtonCallback -= OnArmoryButton;
                teamUI.OnBuyButtonCallback -= OnBuyButton;
            }

            tempTeamMemberDataID = null;
        }

        private void OnBackButton()
        {
            AudioController.Instance.PlayDefaultCancel();
            processManager.ChangeState( prevState );
            prevState = ProcessManager.State.MAIN;
        }

        private void OnArmoryButton( string pTeamMemberDataID )
        {
            // The member ID is stored on EquipState before ChangeState, so it is already set when
            // the state change runs.
            var equipState = processManager.GetState( ProcessManager.State.EQUIP ) as EquipState;
            equipState.tempTeamMemberDataID = pTeamMemberDataID;
            processManager.ChangeState( ProcessManager.State.EQUIP );
        }

        private void OnBuyButton( int pAllyID, System.Action pOnSuccessCallback)
        {
            UIService.ShowLoadingUI();
            BuyGoodsRequestDTO buyCharacterRequest = new BuyGoodsRequestDTO( MainData.Instance.UserData,
                                                                                GoodsType.CHARACTER,
                                                                                pAllyID.ToString(),
                                                                                string.Empty );
            // The loading UI stays up until the response arrives. Success plays the unlock sound,
            // updates player data and then runs the caller's callback if one was given; failure
            // shows the error for FailReason.
            HTTPHandler.Instance.SendThenReceive<BuyGoodsResponseDTO>( buyCharacterRequest, ( BuyGoodsResponseDTO pBuyGoodsResponse ) =>
            {
                UIService.HideLoadingUI();
                string returning = pBuyGoodsResponse.ToDebugMessage();
                if( pBuyGoodsResponse.FailReason == BuyFailReasonType.NONE )
                {
                    AudioController.Instance.PlaySound(SoundType.character_unlock_01.ToString());
                    Debug.Log( returning );
                    MainData.Instance.UpdatePlayerInformation( pBuyGoodsResponse.Information );

                    if (pOnSuccessCallback != null)
                        pOnSuccessCallback();
                }
                else
                {
                    Debug.LogError( returning );
                    AudioController.Instance.PlayDefaultCancel();
                    ErrorCodeService.ShowErrorMessage( pBuyGoodsResponse.FailReason );
                }
            } );
        }
    }
}
