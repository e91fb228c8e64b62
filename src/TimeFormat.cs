/*
 * Formats a number of seconds as hour, minute and second parts using TimeSpan. Days are dropped,
 * because only the Hours, Minutes and Seconds components are read.
 */
using System;
using UnityEngine;

public static class TimeFormat
{
    public enum Type
    {
        None,
        Hours,
        Minutes,
        Seconds
    }

    public static string GetTimeAsString(float seconds, Type type)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        if (type == Type.Hours)
        {
            return t.Hours.ToString("D1");
        }
        else if (type == Type.Minutes)
        {
            return t.Minutes.ToString("D1");
        }
        else if (type == Type.Seconds)
        {
            return t.Seconds.ToString("D1");
        }

        // None, or any other value, falls back to the full string.
        return GetTimeAsString(seconds);
    }

    public static string GetTimeAsString(float seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);

        string str = string.Empty;

        str += t.Hours.ToString("D1");
        str += "h ";
        str += t.Minutes.ToString("D1");
        str += "m ";
        // Only seconds are padded, so 3725 seconds gives "1h 2m 05s".
        str += t.Seconds.ToString("D2");
        str += "s";

        return str;
    }
}
