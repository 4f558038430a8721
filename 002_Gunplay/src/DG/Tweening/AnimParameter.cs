/*
 * Serializable end values of a step; scale and alpha default to unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    [System.Serializable]
    public class AnimParameter {

        public Vector2 pos;
        public Vector3 eulerAngles;
        public Vector3 scale = Vector3.one;
        public float alpha = 1f;
    }
}
