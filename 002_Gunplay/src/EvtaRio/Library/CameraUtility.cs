/*
 * Camera placement helpers.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public static class CameraUtility
    {
        /// <summary>
        /// The position, at pDistance from the target along the camera's current view direction,
        /// from which the camera sees the target in the middle of the screen.
        /// </summary>
        public static Vector3 GetCameraPositionWillLookTargetAtCenter(Camera pCamera, Transform pTarget, float pDistance)
        {
            return pTarget.position - pCamera.transform.forward * pDistance;
        }
    }
}
