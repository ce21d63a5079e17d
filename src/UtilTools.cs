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
        return (seconds / 60) + ":" + (seconds % 60).ToString("00");
    }

    /// <summary>
    /// "x,y,z"（也可用;或|分隔）转为Vector3，缺少的分量为0
    /// </summary>
    public static Vector3 ParseVector3(string str)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(str))
        {
            return v;
        }
        string[] parts = str.Trim('(', ')', ' ').Split(',', ';', '|');
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            float f;
            if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                v[i] = f;
            }
        }
        return v;
    }
}
