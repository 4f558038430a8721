/*
 * On enable, scales the object from ScaleFrom to ScaleTo over ScaleDuartion and only then turns on
 * the linked rotation animation; disabling kills the tween and stops the rotation.
 */
using DG.Tweening;
using UnityEngine;

namespace Gunplay.Game
{
    public class LockAnimation : MonoBehaviour
    {
        [SerializeField]
        private Vector3 ScaleFrom;

        [SerializeField]
        private Vector3 ScaleTo;

        [SerializeField]
        private float ScaleDuartion;

        [SerializeField]
        private PlaneRotateAnimation RotationAnimation;

        private Tweener ScaleTweener;

        private void OnEnable()
        {
            RotationAnimation.enabled = false;
            transform.localScale = ScaleFrom;
            this.ScaleTweener = transform.DOScale(ScaleTo, ScaleDuartion);
            this.ScaleTweener.OnComplete(OnScaleComplete);
        }

        private void OnScaleComplete()
        {
            RotationAnimation.enabled = true;
        }

        private void OnDisable()
        {
            if (this.ScaleTweener != null)
                DOTween.Kill(this.ScaleTweener, false);

            RotationAnimation.enabled = false;
        }
    }
}
