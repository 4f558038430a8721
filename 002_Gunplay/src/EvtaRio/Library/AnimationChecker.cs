/*
 * Fires a callback once an Animator's base layer has finished a named state. StartChecking enables
 * the component and stores the state name and callback. Update then polls each frame and, outside
 * transitions, disables itself and invokes the callback once.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    [RequireComponent(typeof(Animator))]
    public class AnimationChecker : MonoBehaviour
    {
        private string AnimationName;

        private System.Action AnimationEndCallback;

        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Call to start checking
        /// </summary>
        public void StartChecking(string pAnimationName, System.Action pAnimationEndCallback)
        {
            // Re-enabling restarts Update polling, so one component can be reused for successive
            // checks; a later call replaces the earlier name and callback.
            enabled = true;
            AnimationName = pAnimationName;
            AnimationEndCallback = pAnimationEndCallback;
        }

        private void Update()
        {
            if (!animator.IsInTransition(0))
            {
                // Ends when the named state has run once through (normalizedTime 1.0 or more) or
                // is no longer current. So the state must already be current, or be transitioned
                // into, when checking starts, or the callback fires on the next non-transition
                // frame.
                if (IsAnimationRunning() == false || IsAnimationEndFrame())
                {
                    enabled = false;
                    if (AnimationEndCallback != null)
                    {
                        AnimationEndCallback();
                    }
                }
            }
        }

        private bool IsAnimationRunning()
        {
            return animator.GetCurrentAnimatorStateInfo(0).IsName(AnimationName);
        }

        private bool IsAnimationEndFrame()
        {
            return animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f;
        }
    }
}
