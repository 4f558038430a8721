/*
 * Converts between a remaining duration and an absolute expiry time on the local clock, and
 * formats a remaining duration for display. Results depend on DateTime.Now, so changing the device
 * clock shifts them.
 */
using System;
using UnityEngine;

namespace EvtaRio.Library
{
    public class TimeUtility
    {
        public static DateTime CalculateClientExpireTime(TimeSpan pTimeLeft)
        {
            // Expiry and time left are inverses: a 10-minute span turned into an expiry now reads
            // back later as 10 minutes minus the time elapsed, and turns negative once the expiry
            // has passed.
            return DateTime.Now + pTimeLeft;
        }
        //-----------------------------------------
        public static TimeSpan CalculateClientTimeLeft(DateTime pExpireTime)
        {
            return pExpireTime - DateTime.Now;
        }
        //-----------------------------------------
        public static DateTime CalculateClientForetime(TimeSpan pTimeLeft)
        {
            // Subtracts the span instead, giving the local moment that lies that far in the past.
            return DateTime.Now - pTimeLeft;
        }
        //-----------------------------------------
        /// <summary>
        /// Gets the time left text.
        /// 若剩餘天數小於等於0，格式為：○○:○○:○○（剩餘時數小於等於0時為：○○:○○）
        /// 若剩餘天數大於0，格式為：○○.○○:○○:○○
        /// </summary>
        /// <returns>The time left text.</returns>
        /// <param name="pTimeLeft">P time left.</param>
        public static string GetTimeLeftText(TimeSpan pTimeLeft)
        {
            // For remain day <= 0
            if (0 >= pTimeLeft.Days)
            {
                // For remain hour <= 0
                if (0 >= pTimeLeft.Hours)
                {
                    // Ex: 05:23
                    return string.Format("{0:00}:{1:00}", pTimeLeft.Minutes, pTimeLeft.Seconds);
                }
                // Ex: 10:05:23
                return string.Format("{0:00}:{1:00}:{2:00}", pTimeLeft.Hours, pTimeLeft.Minutes, pTimeLeft.Seconds);
            }
            // Ex: 2.10:05:23
            return string.Format("{0}.{1:00}:{2:00}:{3:00}", pTimeLeft.Days, pTimeLeft.Hours, pTimeLeft.Minutes, pTimeLeft.Seconds);
        }
    }
}
