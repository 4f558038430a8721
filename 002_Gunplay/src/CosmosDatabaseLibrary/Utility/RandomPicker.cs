/*
 * Hands out random values from one shared Random instance, locking it around every call so
 * concurrent callers never use it at once. Callers get a random array element, an integer in a
 * half-open range, or a float in a range, optionally rounded.
 */
using System;

namespace CosmosDatabaseLibrary.Utility
{
    /// <summary>
    /// 隨機選擇 1 個項目
    /// </summary>
    public class RandomPicker
    {
        private static Random _random = new Random();

        public static T GetObject<T>(T[] pArguments)
        {
            int tSelectedIndex;
            lock (_random)
            {
                // Next(Length) gives 0 to Length-1; for an empty array Next(0) returns 0, and the
                // index read below then throws.
                tSelectedIndex = _random.Next(pArguments.Length);
            }
            return pArguments[tSelectedIndex];
        }

        /// <summary>
        /// Include pMin, does not include pMax
        /// </summary>
        public static Int32 GetRandomValue(int pMin, int pMax)
        {
            lock (_random)
            {
                return _random.Next(pMin, pMax);
            }
        }

        /// <summary>
        /// Include pMin, does not include pMax
        /// </summary>
        public static float GetRandomValue(float pMin, float pMax, int pDecimals= -1)
        {
            lock (_random)
            {
                double tResult = _random.NextDouble() * (pMax - pMin) + pMin;
                if(pDecimals >= 0)
                {
                    // Rounding runs after scaling, so the result can reach pMax: 4.996 drawn in
                    // [0,5) with 2 decimals becomes 5.0.
                    tResult = Math.Round(tResult, pDecimals);
                }
                return (float)tResult;
            }
        }
    }
}
