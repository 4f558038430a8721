/*
 * Turns its object by the configured per-axis angles in degrees every frame; Time.deltaTime is not
 * applied, so turn speed follows frame rate.
 */
using UnityEngine;

namespace Gunplay.UI
{
    public class AutoRotation : MonoBehaviour
    {
        [SerializeField] public float rotationSpeedX;
        [SerializeField] public float rotationSpeedY;
        [SerializeField] public float rotationSpeedZ;

        void Update()
        {
            transform.Rotate(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
        }
    }
}
