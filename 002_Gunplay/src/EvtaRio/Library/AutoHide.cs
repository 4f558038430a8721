/*
 * Hides a set of objects and renderers while this object's screen position lies outside the screen
 * widened by range pixels on every side, and shows them again when it comes back. The check runs
 * every frame through Camera.main, and the isHide flag makes Hide and Show act only on a change of
 * state.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class AutoHide : MonoBehaviour
    {

        public GameObject[] gameObjects;
        public Renderer[] renderers;

        /// <summary>
        /// Starts false, so the targets are taken as shown at start, and Show does nothing until
        /// Hide has run once.
        /// </summary>
        private bool isHide;
        public int range = 100;

        void Awake()
        {
            // Runs the check once before the first frame so the targets start in the right state.
            Update();
        }

        void Update()
        {
            bool isOutOfRange = true;
            Vector3 rectAnchor = Camera.main.WorldToScreenPoint(transform.position);

            // For example, with a 1920-pixel-wide screen and range 100, x from -100 to 2020 counts
            // as in range.
            if (rectAnchor.x <= Screen.width + range && rectAnchor.x >= -range
                && rectAnchor.y <= Screen.height + range && rectAnchor.y >= -range)
            {
                isOutOfRange = false;
            }

            if (isOutOfRange)
            {
                Hide();
            }
            else
            {
                Show();
            }

        }

        void Hide()
        {
            if (isHide)
            {
                return;
            }

            isHide = true;

            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }

            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = false;
            }

        }

        void Show()
        {
            if (!isHide)
            {
                return;
            }

            isHide = false;

            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(true);
            }

            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = true;
            }
        }
    }
}
