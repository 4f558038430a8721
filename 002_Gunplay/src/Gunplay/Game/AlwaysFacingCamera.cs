/*
 * Keeps a flat projectile effect turned to the main camera while it points along its flight: the
 * forward follows the owner's forward (SetOwner) or a fixed direction (SetForward), and the effect
 * rolls about it so its face looks at the camera.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class AlwaysFacingCamera : MonoBehaviour
    {
        private Transform Owner;
        private Vector3 Forward = Vector3.forward;

        public void SetOwner(Transform pOwner)
        {
            Owner = pOwner;
        }

        public void SetForward(Vector3 pForward)
        {
            Owner = null;
            Forward = pForward;
        }

        private void LateUpdate()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            Vector3 forward = Owner != null ? Owner.forward : Forward;
            Vector3 toCamera = camera.transform.position - transform.position;
            Vector3 up = Vector3.Cross(forward, Vector3.Cross(toCamera, forward));
            if (up != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(forward, up);
            }
        }
    }
}
