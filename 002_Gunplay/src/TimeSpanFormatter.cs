/*
 * Formats a TimeSpan as days, hours, minutes and seconds, dropping milliseconds.
 */
using UnityEngine;
using System;

public class TimeSpanFormatter
{
	public static string ToTimeLeftString(TimeSpan pTimeLeft)
	{
		return String.Format("{0} Days {1} Hours {2} Minutes {3} Seconds", pTimeLeft.Days, pTimeLeft.Hours, pTimeLeft.Minutes, pTimeLeft.Seconds);
	}
}
