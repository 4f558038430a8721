/*
 * Float comparisons with a small tolerance, for values built up by repeated addition.
 */
using System;

namespace EvtaRio.Library
{
    public static class MathUtil
    {
        private const float TOLERANCE = 0.0001f;

        public static bool FloatEqual(float pA, float pB)
        {
            return Math.Abs(pA - pB) < TOLERANCE;
        }

        public static bool FloatEqualZero(float pValue)
        {
            return FloatEqual(pValue, 0f);
        }
    }
}
