/*
 * Keeps this object registered with RenderManager while Unity reports the renderer on the same
 * object as visible to some camera, and removes it when it becomes hidden. Owner lets other code
 * record which behaviour the detector stands for.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class RenderDetector : MonoBehaviour, IRenderObject
    {
        #region Public Properties
        public bool IsVisible
        {
            get { return isVisible; }
            // Registers or unregisters on every assignment without comparing to the old value, so
            // setting it directly acts like a visibility change.
            set 
            {
                isVisible = value;
                if (isVisible)
                {
                    RenderManager.Instance.AddRenderObject(this);
                }
                else
                {
                    RenderManager.Instance.RemoveRenderObject(this);
                }
            }
        }

        public MonoBehaviour Owner { get; private set; }
        #endregion

        #region Public Methods
        public void SetOwner(MonoBehaviour pOwner)
        {
            Owner = pOwner;
        }
        #endregion

        #region MonoBehaviour Event Methods

        private void OnBecameVisible()
        {
            IsVisible = true;
        }

        private void OnBecameInvisible()
        {
            IsVisible = false;
        }
        #endregion

        #region Private Fields
        private bool isVisible;
        #endregion
    }
}
