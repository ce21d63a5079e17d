// Stands in for the TJ SDK's purchase service: no store here, so a purchase is never paid unless a test says so.
using System.Collections.Generic;
using UnityEngine;

public static class TJIap
{
    public class Param : TJ.IAP.Param
    {
    }

    // Test switch (only tests set it): purchases are paid and answer 发放奖励.
    public static bool testPaid;

    public static int purchaseCount;

    public static void Purchase(TJ.IAP.Param param)
    {
        purchaseCount++;
        Debug.Log("[TJIap] purchase " + param.product.name + " " + param.product.price + (testPaid ? ": paid" : ": not paid"));
        param.cbi.Raise(testPaid ? TJ.DevKit.EventType.发放奖励 : TJ.DevKit.EventType.不发奖励);
    }

    public static void QueryAll(TJ.IAP.Param param)
    {
        Debug.Log("[TJIap] query: " + TJ.IAP.Api.unconsumed.Count + " unconsumed");
        param.cbi.Raise(TJ.DevKit.EventType.结束, new List<TJ.IAP.Param>(TJ.IAP.Api.unconsumed));
    }
}
