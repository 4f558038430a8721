/*
 * Chooses and starts the end-of-match view, win or lose, and routes its button presses to the
 * public actions the caller assigns. DoInitialization removes the joystick canvas, hides every
 * result view, initialises and wires the chosen one, and then activates and shows it. Each handler
 * plays the default click sound only when its action is assigned, so an unassigned action makes no
 * sound and does nothing. SetWinningRewards forwards score and rewards to the win view and must
 * come before DoInitialization(WIN), which builds the reward slots from them.
 */
using UnityEngine;
using EvtaRio.Library;
using UnityEngine.UI;
using Gunplay.Feature;
using Gunplay.Game;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace Gunplay.UI
{
	public class GameResultUI : BaseUI
	{
	    public const string PREFAB_NAME = "GameResultUI";

		/// <summary>
		/// Indexed by the integer value of GameResult, so the array order must match the enum.
		/// </summary>
		[SerializeField] private AnimatedView[] GameResultViews;

		public Action TouchScreenCallback;
        public Action OnPlayAgainButtonCallback;
        public Action OnContinueButtonCallback;
        public Action OnWorldMapButtonCallback;

		public void SetWinningRewards (int pGainScore, Dictionary<string, int> pRewards)
		{
			// The as cast yields null if the element at WIN's index is not a GameResultWinView,
			// and the next call then throws.
			GameResultWinView gameResultView = GetGameResultView (GameResult.WIN) as GameResultWinView;
			gameResultView.SetWinningRewards (pGainScore, pRewards);
		}

        public void DoInitialization (GameResult pResult)
        {
        	// Looks up the joystick canvas by its instance name and destroys it before the result
        	// screen appears.
        	GameObject joystickUICanvas = GameObject.Find ("JoystickUICanvas(Clone)");
        	Destroy (joystickUICanvas);

        	// Hiding every view first leaves only the selected one active.
        	for (int i = 0; i < GameResultViews.Length; i++)
        	{
        		GameResultViews [i].gameObject.SetActive (false);
        	}

            AnimatedView gameResultView = GetGameResultView (pResult);
            DoInitialization (gameResultView, pResult);

            gameResultView.gameObject.SetActive (true);
            gameResultView.Show ();
        }

        private AnimatedView GetGameResultView (GameResult pResult)
        {
        	return GameResultViews [(int)pResult];
        }

        private void DoInitialization (AnimatedView pGameResultView, GameResult pResult)
        {
        	if (pResult == GameResult.WIN) {

				GameResultWinView gameResultWinView = pGameResultView as GameResultWinView;
            	
				AudioController.Instance.PlaySound(SoundType.mission_result_01.ToString());
				
				CharacterInputController controller = CharacterInputController.GetLocalController();

				{	// Set and perform content
                    int leaderAllyId = MainData.Instance.GetLeaderAllyID();
                    // The leader ally id is passed as the win view's character index for its icon.
                    gameResultWinView.DoInitialization(leaderAllyId);
				}

				// TouchScreen fills the home slot, so the home button raises TouchScreenCallback.
				gameResultWinView.SetCallbacks (OnPlayAgainButton, TouchScreen, OnContinueButton, OnWorldMapButton);
        	}

        	if (pResult == GameResult.LOSE) {
            
        		AudioController.Instance.PlaySound(SoundType.mission_fail_01.ToString());

				GameResultLoseView gameResultLoseView = pGameResultView as GameResultLoseView;
        		// As on the win view, TouchScreen serves as the home action.
        		gameResultLoseView.SetCallbacks (OnPlayAgainButton, TouchScreen);
        	}
        }

		public void TouchScreen ()
		{
			if(TouchScreenCallback != null)
		    {
		        AudioController.Instance.PlayDefaultClick ();
		        TouchScreenCallback();
            }
		}

		public void OnPlayAgainButton ()
        {
            if(OnPlayAgainButtonCallback != null)
            {
                AudioController.Instance.PlayDefaultClick ();
                OnPlayAgainButtonCallback();
            }
        }

		public void OnContinueButton ()
        {
            if(OnContinueButtonCallback != null)
            {
                AudioController.Instance.PlayDefaultClick ();
                OnContinueButtonCallback();
            }
        }

		public void OnWorldMapButton () 
		{
			if(OnWorldMapButtonCallback != null)
			{
				AudioController.Instance.PlayDefaultClick ();
				OnWorldMapButtonCallback();
			}
		}
	}
}
