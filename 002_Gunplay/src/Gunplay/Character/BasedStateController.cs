/*
 * Holds a character's head anchor and the first Animator found beneath it, and shows or hides the
 * model by toggling that Animator's GameObject.
 */
using UnityEngine;

namespace Gunplay.Character
{
    public class BasedStateController : MonoBehaviour
    {
        [SerializeField]
        private Transform HeadAnchor;

        public Animator BasedAnimator;

        public Transform GetHeadAnchor()
        {
            return HeadAnchor;
        }

        public void SetHeadAnchor(Transform t) {
            HeadAnchor = t;
        }

        void Awake()
        {
            // GetComponentInChildren searches this object and its active children; if none has an
            // Animator, BasedAnimator stays null and SetModelActive does nothing.
            BasedAnimator = GetComponentInChildren<Animator>();
        }

        public void SetModelActive(bool pValue)
        {
            if (null == BasedAnimator)
            {
                return;
            }

            // Deactivating the Animator's GameObject hides everything beneath it, not just the
            // animation.
            BasedAnimator.gameObject.SetActive(pValue);
        }
    }
}
