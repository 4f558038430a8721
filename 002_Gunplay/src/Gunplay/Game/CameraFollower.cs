/*
 * Keeps a camera at a fixed offset from a target every frame, and can glide the camera to a new
 * target with a DOTween move before following it. StartFollow places the camera with CameraUtility
 * at DistanceWithTarget and records its offset from the target, and LateUpdate reapplies that
 * offset. MoveTo stops following, tweens the camera, then calls StartFollow when the tween ends.
 */
using UnityEngine;
using DG.Tweening;

namespace Gunplay.Game
{
    public class CameraFollower : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.Camera MainCamera;
        [SerializeField]
        private float DistanceWithTarget;

        public Transform followTarget;

        private Vector3 currentOffset;

        public Tweener moveTween;

        public void SetCamera(UnityEngine.Camera camera)
        {
            MainCamera = camera;
        }

        public void StartFollow(GameObject pTarget, UnityEngine.Camera camera=null)
        {
            StartFollow(pTarget.transform, camera);
        }

        public void StartFollow(Transform pTarget, UnityEngine.Camera camera = null)
        {
            if (null != camera)
            {
                MainCamera = camera;
            }
            followTarget = pTarget;
            Vector3 tPosition = EvtaRio.Library.CameraUtility.GetCameraPositionWillLookTargetAtCenter(MainCamera,
                    pTarget, DistanceWithTarget);
            MainCamera.transform.position = tPosition;
            currentOffset = MainCamera.transform.position - pTarget.position;
        }

        public void StopFollow()
        {
            followTarget = null;
            currentOffset = Vector3.zero;
        }

        void LateUpdate()
        {
            if (null == MainCamera)
            {
                return;
            }

            if (followTarget != null)
            {
                // Running in LateUpdate uses the target's position after this frame's Update calls
                // have moved it. Moves under 0.1 units are skipped, so the camera jumps only once
                // the gap reaches 0.1.
                Vector3 tNewPosition = followTarget.position + currentOffset;

                if (Vector3.Distance(MainCamera.transform.position, tNewPosition) < 0.1f)
                {
                    return;
                }
                MainCamera.transform.position = tNewPosition;
            }
        }

        public void MoveTo(Transform pTarget, float Seconds)
        {
            if (null == MainCamera)
            {
                return;
            }

            StopFollow();
            if (null != moveTween)
            {
                moveTween.Kill();
            }
            
            Vector3 tPosition = EvtaRio.Library.CameraUtility.GetCameraPositionWillLookTargetAtCenter(MainCamera,
                    pTarget, DistanceWithTarget);
            Vector3 charOriginalPos = pTarget.position;
            moveTween = MainCamera.transform.DOMove(tPosition, Seconds).OnUpdate(delegate
            {
                // Each update shifts the camera by how far the target has moved since the tween
                // began, so the move ends near a target that kept moving.
                MainCamera.transform.position += pTarget.transform.position - charOriginalPos;
            }).OnComplete(delegate
            {
                StartFollow(pTarget);
                moveTween = null;
            });
        }
    }
}
