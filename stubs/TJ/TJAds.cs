// Stands in for the TJ SDK's ad service: reward videos play to their end at once; banners and interstitials are only recorded.
using System.Collections.Generic;
using TJ.DevKit;
using UnityEngine;

public static class TJAds
{
    public enum Tag { channel, gdt, ttad }

    public enum Place { 全部界面, congratulation }

    public class Param
    {
        public readonly Callbacks cbi = new Callbacks();
        public Place place;
        public bool extraAd;
    }

    public static List<Tag> tags = new List<Tag> { Tag.channel };
    public static bool freeAd;

    // Test switch: no ad to show, ShowReward answers 没有广告.
    public static bool noAd;

    public static int normalCount;

    public static void ShowNormal(Param param)
    {
        normalCount++;
        Debug.Log("[TJAds] interstitial");
    }

    public static void ShowReward(Param param)
    {
        if (noAd)
        {
            Debug.Log("[TJAds] reward video: no ad");
            param.cbi.Raise(TJ.DevKit.EventType.没有广告);
            return;
        }
        Debug.Log("[TJAds] reward video played to its end");
        param.cbi.Raise(TJ.DevKit.EventType.发放奖励);
        param.cbi.Raise(TJ.DevKit.EventType.关闭);
    }

    public static void ShowBanner(Param param)
    {
        Debug.Log("[TJAds] banner " + param.place);
    }

    public static void RemoveBanner(Param param)
    {
        Debug.Log("[TJAds] banner removed");
    }
}
