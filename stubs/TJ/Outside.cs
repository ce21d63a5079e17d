// Stands in for services outside the game: the SDK's cross-promotion popup (TjminiCon) and the store's rating page (RateApp).
using UnityEngine;

public class TjminiCon
{
    public static readonly TjminiCon instance = new TjminiCon();

    public void StartShow()
    {
        Debug.Log("[TjminiCon] cross-promotion popup");
    }
}

public static class RateApp
{
    public static int rateCount;

    public static void RateGame()
    {
        rateCount++;
        Debug.Log("[RateApp] store rating page");
    }
}
