/*
 * Show starts the UIAnimation on the same object with an empty completion callback if that
 * component exists; otherwise it does nothing.
 */
using UnityEngine;
using DG.Tweening;

namespace Gunplay.UI
{
    public class AnimatedView : MonoBehaviour
    {
        public virtual void Show()
        {
            BeginUIAnimation();
        }

        private void BeginUIAnimation()
        {
            UIAnimation uiAnimation = GetComponent<UIAnimation>();
            if (uiAnimation != null)
            {
                uiAnimation.BeginAnim(delegate ()
                {
                    
                });
            }
        }
    }
}
