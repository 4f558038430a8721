/*
 * Lenient parsing helpers for strings. The numeric conversions ignore TryParse's result and return
 * 0 for null or bad text, and the array helpers split a string and then parse each piece.
 */
using System;

public static class StringExtensions
{
    private static readonly char[] comma = { ',' };

    public static int ToInt(this string value)
    {
        int.TryParse(value, out int result);
        return result;
    }

    public static long ToLong(this string value)
    {
        long.TryParse(value, out long result);
        return result;
    }

    public static float ToFloat(this string value)
    {
        // Parsing follows the current culture's number format.
        float.TryParse(value, out float result);
        return result;
    }

    public static double ToDouble(this string value)
    {
        double.TryParse(value, out double result);
        return result;
    }

    public static bool ToBoolean(this string value)
    {
        // Strict: Convert throws on any text other than true or false, in any case, and null gives
        // false.
        return Convert.ToBoolean(value);
    }

    /// <summary>
    /// Chosen over the params overload when no separators are passed, so a bare call splits on
    /// commas.
    /// </summary>
    public static string[] ToArrayString(this string value)
    {
        return value.ToArrayString(comma);
    }

    public static string[] ToArrayString(this string value, params char[] separator)
    {
        // Empty pieces are kept, so "1,,2" gives three entries, and ToArrayInt turns it into [1,
        // 0, 2].
        return value.Split(separator);
    }

    public static int[] ToArrayInt(this string value, params char[] separator)
    {
        string[] values = value.ToArrayString(separator);
        int[] ints = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            ints[i] = values[i].ToInt();
        }
        return ints;
    }

    public static int[] ToArrayInt(this string[] values)
    {
        int[] ints = new int[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // Strict, unlike ToInt: Convert.ToInt32 throws on non-numeric text, and a null entry
            // gives 0.
            ints[i] = Convert.ToInt32(values[i]);
        }
        return ints;
    }
}
