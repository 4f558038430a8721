/*
 * Moves its object in a straight line at a constant rate per second that DoInitialization sets,
 * and waits one Update before the first move.
 */
using UnityEngine;

namespace Gunplay.Test
{
    public class MockMovement : MonoBehaviour
    {
        int Speed;
        Vector3 MovementDirection;
        bool IsSkippedFirstFrame;

        public void DoInitialization(int pSpeed, Vector3 pMovementDirection)
        {
            Speed = pSpeed;
            MovementDirection = pMovementDirection;
            IsSkippedFirstFrame = false;
        }

        private void Update()
        {
            if(!IsSkippedFirstFrame)
            {
                IsSkippedFirstFrame = true;
                return;
            }
            // The direction is not normalized, so distance per second is Speed times its length.
            // For example, 50 with a unit vector gives 50 units.
            transform.position += Speed * Time.deltaTime * MovementDirection;
        }
    }
}
