/*
 * Plays the entries of animDataArray one after another. BeginAnim resets the targets and plays the
 * first entry, and each entry's completion calls PlayNextAnim until the last one raises the
 * caller's callback. curIndex and animEndCallback are shared by this chain, so calling BeginAnim
 * again restarts it and replaces the callback. In the editor outside play mode, Update refreshes
 * the entry names shown in the Inspector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    [ExecuteInEditMode]
    public class UIAnimation : MonoBehaviour {

        [SerializeField]
        private AnimData[] animDataArray;
        private int curIndex;
        private AnimData curAnimData;
        private List<RectTransform> resetRectTransArray = new List<RectTransform>();
        private Action animEndCallback;

        public void BeginAnim(Action pAnimEndCallback) {

            animEndCallback = pAnimEndCallback;

            // With no entries the callback fires at once and nothing is reset.
            if (animDataArray.Length == 0) {

                if (animEndCallback != null) {
                    animEndCallback();
                }

                return;
            }

            ResetAll(); // 重置所有資料

            curIndex = 0;
            curAnimData = animDataArray[curIndex];
            curAnimData.Play(PlayNextAnim);
        }

        public void EndAnim() {

            for (int i = 0; i < animDataArray.Length; i++) {
                animDataArray[i].Stop();
            }
        }

        // 重置所有資料
        private void ResetAll() {

            resetRectTransArray.Clear();

            // Only the first entry for each target is reset, so a target shared by several steps
            // starts from the begin values of its earliest step.
            for (int i = 0; i < animDataArray.Length; i++) {

                if (resetRectTransArray.Contains(animDataArray[i].targetTrans))
                    continue;

                animDataArray[i].Reset();
                resetRectTransArray.Add(animDataArray[i].targetTrans);
            }
        }

        private void PlayNextAnim() {

            curIndex++;

            // For three entries the chain ends when the index reaches 3.
            if (curIndex == animDataArray.Length) {

                if (animEndCallback != null) {
                    animEndCallback();
                }

                return;
            }

            curAnimData = animDataArray[curIndex];
            curAnimData.Play(PlayNextAnim);
        }

        private void Update() {

            if (!Application.isEditor)
                return;

            if (Application.isPlaying)
                return;

            for (int i = 0; i < animDataArray.Length; i++) {
                animDataArray[i].UpdateName();
            }
        }
    }
}
