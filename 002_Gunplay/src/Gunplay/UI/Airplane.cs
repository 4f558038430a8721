/*
 * Animates an airplane and its shadow from one map point to another. Each one grows from zero,
 * flies with an ease-in-out, then shrinks, turned to face the target throughout. The shadow runs
 * the same sequence 0.04 s later, and only the airplane's sequence reports completion.
 */
using DG.Tweening;
using UnityEngine;

namespace Gunplay.UI
{
    public class Airplane : Transportation
    {
        [SerializeField]
        private RectTransform shadow;

        public override void Move(RectTransform pFrom, RectTransform pTo, System.Action pDoneCallback)
        {
            DoMoveAnimation(0, rectTransform, pFrom, pTo, pDoneCallback);

            shadow.gameObject.SetActive(true);
            DoMoveAnimation(0.04f, shadow, pFrom, pTo, null);
        }

        private void DoMoveAnimation(float pDelayStart, RectTransform pAnimator, RectTransform pFrom, RectTransform pTo, System.Action pDoneCallback)
        {
            pAnimator.anchoredPosition = pFrom.anchoredPosition;
            LookAt(pAnimator, pTo);
            pAnimator.localScale = new Vector3(0, 0, pAnimator.localScale.z);

            // With a duration of 1, the sequence is 0.2 s growing, 0.6 s moving and 0.2 s
            // shrinking, after the start delay.
            float scaleDelay = duration * 0.2f;
            Sequence s = DOTween.Sequence();
            s.AppendInterval(pDelayStart);
            s.Append(pAnimator.DOScale(
                new Vector3(1, 1, pAnimator.localScale.z),
                scaleDelay));
            s.Append(pAnimator.DOAnchorPos(
                pTo.anchoredPosition,
                duration - 2 * scaleDelay).SetEase(Ease.InOutQuad));
            s.Append(pAnimator.DOScale(
                new Vector3(0, 0, pAnimator.localScale.z),
                scaleDelay));
            s.AppendCallback(() =>
            {
                if (pDoneCallback != null)
                {
                    pDoneCallback();
                }
            });
            s.SetAutoKill();
        }

        private void LookAt(Transform pAnimator, RectTransform pTarget)
        {
            // Rotation and scale are reset first so InverseTransformPoint gives the target
            // direction in unrotated, unit-scale space; a zero scale left by a previous flight
            // would make the inverse degenerate.
            pAnimator.rotation = Quaternion.identity;
            pAnimator.localScale = Vector3.one;

            var dir = pAnimator.InverseTransformPoint(pTarget.position);
            // Atan2(x, y) measures the angle from the up axis; a target straight to the right
            // gives 90 degrees and a z rotation of -90, which turns the local up axis toward it.
            float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
            pAnimator.rotation = Quaternion.Euler(0, 0, -angle);
        }
    }
}
