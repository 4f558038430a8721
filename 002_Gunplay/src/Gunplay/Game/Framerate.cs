/*
 * Measures the frame rate over each half second of real time.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class Framerate : MonoBehaviour
    {
        private const float UPDATE_INTERVAL = 0.5f;

        public float fps { get; private set; }

        private int Frames;
        private float ElapsedTime;

        private void Update()
        {
            Frames++;
            // Unscaled time keeps the rate true when the game's time scale is changed or paused.
            ElapsedTime += Time.unscaledDeltaTime;
            if (ElapsedTime >= UPDATE_INTERVAL)
            {
                // For example, 30 frames counted over 0.5 s give 60; until the first half second
                // has passed, fps stays 0.
                fps = Frames / ElapsedTime;
                Frames = 0;
                ElapsedTime = 0f;
            }
        }
    }
}
