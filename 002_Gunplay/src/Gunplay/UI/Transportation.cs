/*
 * Abstract component that caches its own RectTransform at Awake and leaves each move's animation
 * and completion callback to subclasses.
 */
using System;
using UnityEngine;

namespace Gunplay.UI
{
    public abstract class Transportation : MonoBehaviour
    {
        [SerializeField]
        protected float duration;

        protected RectTransform rectTransform;

        public abstract void Move(RectTransform pFrom, RectTransform pTo, Action pDoneCallback);

        void Awake()
        {
            // Cached once; it stays null until Awake runs, and Awake does not run while the
            // GameObject is inactive.
            rectTransform = GetComponent<RectTransform>();
        }
    }
}
