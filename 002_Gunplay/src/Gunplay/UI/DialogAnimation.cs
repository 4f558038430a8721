/*
 * Plays one child line animation at a time; Show stops and hides every line before starting the
 * chosen one.
 */
using System;

using DG.Tweening;

using CynoFen;
using UnityEngine;

namespace Gunplay.UI
{
    public class DialogAnimation : MonoBehaviour
    {
        public enum Type { NoticeMe, Emergency } // line indices passed to Show
        /// <summary>
        /// Not serialized; filled on the first Stop call from the children, including inactive
        /// ones, which Show always makes before indexing.
        /// </summary>
        UIAnimation[] LinesAnimationArray;

        public Action playEndCallback;

        public void Show(int pIndex)
        {
            Stop();
            LinesAnimationArray[pIndex].gameObject.SetActive(true);
            // When playEndCallback is set it runs and the line stays visible; otherwise the
            // finished line hides itself.
            LinesAnimationArray[pIndex].BeginAnim(() => {
                if (playEndCallback != null)
                {
                    playEndCallback();
                }
                else
                {
                    LinesAnimationArray[pIndex].gameObject.SetActive(false);
                }
            });
        }

        public void Stop()
        {
            FindAnimationArrayIfNeeded();
            for (int i = 0; i < LinesAnimationArray.Length; i++)
            {
                LinesAnimationArray[i].EndAnim();
                LinesAnimationArray[i].gameObject.SetActive(false);
            }
        }

        void FindAnimationArrayIfNeeded()
        {
            if (LinesAnimationArray == null)
            {
                LinesAnimationArray = GetComponentsInChildren<UIAnimation>(true);
            }
        }
    }
}
