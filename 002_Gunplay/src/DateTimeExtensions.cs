/*
 * Converts a DateTime to whole seconds from its zero tick, dropping any fraction.
 */
using System;

public static class DateTimeExtensions
{
    public static long TotalSeconds(this DateTime date)
    {
        return date.Ticks / TimeSpan.TicksPerSecond;
    }
}
