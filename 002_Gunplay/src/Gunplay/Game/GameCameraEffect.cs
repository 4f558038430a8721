/*
 * Toggles the Grayscale effect on the camera that follows a given player, and restarts the effect
 * each time.
 */
using UnityEngine;
using Gunplay.DataTransferObject;
using Gunplay.Feature;

namespace Gunplay.Game
{
    public class GameCameraEffect
    {
        public static void SetGrayscale(int pIndex, bool isActive)
        {
            Camera mFollowedCamera = GetFollowedCamera(pIndex);
            if (null != mFollowedCamera)
            {
                Grayscale mGrayscale = mFollowedCamera.GetComponent<Grayscale>();
                mGrayscale.enabled = isActive;
                mGrayscale.StartEffect();
            }
        }

        /// <summary>
        /// With more than one player, the camera comes from the multiplayer controller at pIndex;
        /// otherwise pIndex is ignored and Camera.main is used.
        /// </summary>
        private static Camera GetFollowedCamera(int pIndex)
        {
            if (MatchData.Instance.PlayerCount > 1)
            {
                MultiplayGame.ControllerSetting mControllerSetting = EvtaRio.Library.MonoBehaviorSingleton<MultiplayGame>.Instance.GetControllers(pIndex);
                return mControllerSetting.Camera;
            }
            
            return Camera.main;
        }
    }
}
