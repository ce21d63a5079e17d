// Stands in for the TJ SDK's TJ.IAP namespace: a purchase request and the store's consume call.
using System.Collections.Generic;
using TJ.DevKit;
using UnityEngine;

namespace TJ.IAP
{
    public class Product
    {
        public float price;
        public string name;
        public string description;
    }

    public class Param
    {
        public Product product = new Product();
        public readonly Callbacks cbi = new Callbacks();
    }

    public static class Api
    {
        // Paid but not yet consumed purchases, answered by TJIap.QueryAll (none unless a test adds some).
        public static readonly List<Param> unconsumed = new List<Param>();
        public static readonly List<Param> consumed = new List<Param>();

        public static void Consume(Param param)
        {
            unconsumed.Remove(param);
            consumed.Add(param);
            Debug.Log("[TJ.IAP] consume " + param.product.name);
        }
    }
}
