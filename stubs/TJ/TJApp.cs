// Stands in for the TJ SDK's app, config and analytics services (TJApp, TJCfg, TJGsa) with local data only.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TJApp
{
    // Store channel, from env TJ_CHANNEL ("huawei" is the one the game treats specially).
    public static string channel = Environment.GetEnvironmentVariable("TJ_CHANNEL") ?? "default";

    public static void ShowToast(string text)
    {
        TJ.DevKit.TJApp.ShowToast(text);
    }
}

public static class TJCfg
{
    // The remote ad switch, from env TJ_AD_OPEN ("0" turns ads off; on by default).
    public static bool adOpen = Environment.GetEnvironmentVariable("TJ_AD_OPEN") != "0";

    // The config is local, so it is there at once.
    public static void WaitForData(Action callback)
    {
        callback();
    }
}

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    public static void Event(Param param)
    {
        string extra = "";
        foreach (KeyValuePair<string, string> kv in param.dic) extra += " " + kv.Key + "=" + kv.Value;
        Debug.Log("[TJGsa] " + param.id + extra);
    }
}
