/*
 * Small helpers for parsing numbers and vectors, joining values into text and formatting seconds.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 通用小工具
/// </summary>
public static class UtilTools
{
    public static int IntParse(string str, int defaultValue = 0)
    {
        int value;
        // Null or unparsable text gives defaultValue.
        return int.TryParse(str, out value) ? value : defaultValue;
    }

    /// <summary>
    /// 把各参数拼成一个字符串
    /// </summary>
    public static string StringBuilder(params object[] args)
    {
        return string.Concat(args);
    }

    /// <summary>
    /// 秒数格式化为 分:秒，例如 125 → "2:05"
    /// </summary>
    public static string TimeFormatWithoutHour(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Minutes are not capped, so 3725 gives "62:05".
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// "x,y,z"转为Vector3
    /// </summary>
    public static Vector3 ParseVector3(string str)
    {
        string[] parts = str.Split(',');
        // The invariant culture makes "1.5" parse the same under comma-decimal locales; the text
        // needs at least three comma-separated parts.
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }
}
