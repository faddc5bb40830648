/*
 * Formats seconds as hours:minutes:seconds. For example, 3725 gives 01:02:05. Whole days are
 * dropped.
 */
using System;
using UnityEngine;

public static class TimeToString
{
    public static string FromSeconds(float sec)
    {
        TimeSpan span = TimeSpan.FromSeconds(sec);
        return string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
    }
}
