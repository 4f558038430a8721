/*
 * Shows the defeat screen with two buttons, play again and home, both built for player index 0.
 * SetCallbacks must run before the buttons do anything: it creates the controller on first use and
 * then assigns the triggers. OnDisable clears the triggers again, so after the view is re-enabled
 * the callbacks need to be set once more. Show stops the music and fills in the stage name before
 * the base animation plays.
 */
using UnityEngine;
using System;
using Gunplay.Game;
using Gunplay.Feature;
using EvtaRio.Library;
using UnityEngine.UI;
using DG.Tweening;

namespace Gunplay.UI
{
    public class LoseViewController
    {
        public EntityButton PlayAgainButton;
        public EntityButton HomeButton;
    }

	public class GameResultLoseView : AnimatedView
	{
		[SerializeField] private ClickListener HomeListener;
        [SerializeField] private ClickListener PlayAgainListener;

		[SerializeField] private Text StageName;

        private LoseViewController firstPlayerController;

        #region Event callback setting
		/// <summary>
		/// The early return keeps one set of EntityButton instances however often SetCallbacks
		/// runs. Play again gets JoystickButton0 with Space on its listener, and home gets
		/// JoystickButton1 with Escape.
		/// </summary>
		private void CreatePlayerControllerIfNeeded()
		{
			if (firstPlayerController != null) {
				return;
			}

			// Always use the first
			int firstIndex = 0;
			firstPlayerController = new LoseViewController();

			firstPlayerController.PlayAgainButton = BaseButton.CreateButton<EntityButton> (PlayAgainListener.gameObject, KeyCode.JoystickButton0, firstIndex);
			firstPlayerController.HomeButton = BaseButton.CreateButton<EntityButton>(HomeListener.gameObject, KeyCode.JoystickButton1, firstIndex);

			firstPlayerController.PlayAgainButton.SetClickListener(PlayAgainListener, KeyCode.Space );
			firstPlayerController.HomeButton.SetClickListener (HomeListener, KeyCode.Escape);
		}

		public void SetCallbacks (Action pPlayAgainCallback, Action pHomeCallback)
        {
        	CreatePlayerControllerIfNeeded();

            firstPlayerController.PlayAgainButton.OnTrigger = pPlayAgainCallback;
            firstPlayerController.HomeButton.OnTrigger = pHomeCallback;
        }
        #endregion

        void OnDisable()
        {
			// The null check covers a view disabled before SetCallbacks ever created the
			// controller.
			if (firstPlayerController != null) {
				firstPlayerController.PlayAgainButton.OnTrigger = null;
    			firstPlayerController.HomeButton.OnTrigger = null;
			}
        }
        public override void Show()
        {
            AudioController.Instance.StopMusic();
            StageName.text = MatchData.Instance.GetStageName();
			base.Show();
        }
	}
}
