/*
 * Describes one step of a UI tween on a RectTransform and runs it with DOTween. Reset snaps the
 * target to the begin values and Play tweens toward the end values. Each of them touches only the
 * position, rotation, scale or alpha whose begin and end values differ. Play also starts a dummy
 * float tween of the same length whose completion signals the end of the step, and Stop kills that
 * tween by its id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    [System.Serializable]
    public class AnimData {

        [HideInInspector]
        public string name;
        /// <summary>
        /// May be null, in which case nothing moves, but Play still waits duration seconds before
        /// calling back.
        /// </summary>
        public RectTransform targetTrans;
        public float duration;
        public AnimParameter beginParameter;
        public AnimParameter endParameter;
        private Core.TweenerCore<float, float, Plugins.Options.FloatOptions> timerObject;

        public void UpdateName() {

            if (targetTrans != null) {
                // For example, a duration of 1.5 on a target named Panel gives "1.5", a tab, then
                // "Panel".
                name = duration + "\t" + targetTrans.name;
            }
            else {
                name = duration.ToString();
            }
        }

        public void Reset() {

            if (targetTrans != null) {

                if (beginParameter.pos != endParameter.pos) {
                    targetTrans.anchoredPosition = beginParameter.pos;
                }

                if (beginParameter.eulerAngles != endParameter.eulerAngles) {
                    targetTrans.localEulerAngles = beginParameter.eulerAngles;
                }

                if (beginParameter.scale != endParameter.scale) {
                    targetTrans.localScale = beginParameter.scale;
                }

                if (beginParameter.alpha != endParameter.alpha) {

                    // The alpha is set on every MaskableGraphic on the target and its children,
                    // and each one keeps its RGB.
                    MaskableGraphic[] list = targetTrans.GetComponentsInChildren<MaskableGraphic>();

                    for (int i = 0; i < list.Length; i++) {

                        Color color = list[i].color;
                        color.a = beginParameter.alpha;
                        list[i].color = color;
                    }
                }
            }
        }

        public void Play(System.Action playEndCallback) {

            if (targetTrans != null) {

                if (beginParameter.pos != endParameter.pos) {
                    targetTrans.DOAnchorPos(endParameter.pos, duration);
                }

                if (beginParameter.eulerAngles != endParameter.eulerAngles) {
                    targetTrans.DOLocalRotate(endParameter.eulerAngles, duration);
                }

                if (beginParameter.scale != endParameter.scale) {
                    targetTrans.DOScale(endParameter.scale, duration);
                }

                if (beginParameter.alpha != endParameter.alpha) {

                    MaskableGraphic[] list = targetTrans.GetComponentsInChildren<MaskableGraphic>();

                    for (int i = 0; i < list.Length; i++) {
                        list[i].DOFade(endParameter.alpha, duration);
                    }
                }
            }

            // The dummy tween counts temp from 0 to duration over duration seconds. Only its
            // OnComplete matters, so the callback fires after the step's time even if no property
            // was tweened.
            float temp = 0;
            timerObject = DOTween.To(() => temp, x => temp = x, duration, duration)
                .SetId(GetHashCode())
                .OnComplete(() => {
                    if (playEndCallback != null) {
                        playEndCallback();
                    }
                });
        }

        public void Stop() {

            // Killing by id prevents the end callback, so a running sequence stops advancing.
            if (timerObject != null) {
                DOTween.Kill(timerObject.id);
            }
        }
    }
}
