/*
 * Sells a one-time pack priced from shop template 2. Purchase starts a platform-specific payment
 * through PayCall, and PayCallBack grants the pack when told the payment succeeded. buyIndex
 * carries which pack was bought from PayCall to the callback, because on Android the answer
 * arrives later through registered actions. Closing the panel asks Ads for a normal ad.
 */
using UnityEngine;

public class FirstPackPanel : PanelLogic
{

    int buyIndex;
    

    public FirstPackPanel()
        : base("FirstPackPanel")
    {
        
    }

    protected override void OnInit()
    {
        buyIndex = 0;
       
    }

    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);
       
        ShopInfo info = TemplateManager.GetTemplateData<ShopInfoData>().GetTemplate(2);
        BindButton("Purchase", () =>
        {
            PayCall(1, info.Value, "首充礼包");
        }, UIBase.ButtonAniType.shake);

        BindButton("CloseBtn", HideSelf, UIBase.ButtonAniType.shake);
    }

    protected override void OnClose(bool pushSelf)
    {
        Ads.ins.ShowNormal();
    }

    void PayCall(int index, string num, string info)
    {
        buyIndex = index;
        Debug.Log("iappay");

        // iPhone does nothing, Android goes through TJIap with the template's price string parsed
        // as a float, and every other platform, the editor included, grants the pack at once.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJIap.Param param = new TJIap.Param();
                param.product.price = float.Parse(num);
                param.product.name = info;
                param.product.description = "1";
                // The two event keys route to PayCallBack(true) and PayCallBack(false)
                // respectively.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, new System.Action(() => PayCallBack(true)));
                param.cbi.Add(TJ.DevKit.EventType.不发奖励, new System.Action(() => PayCallBack(false)));
                TJIap.Purchase(param);
                break;
            default:
                PayCallBack(true);
                break;
        }

      
    }

    void PayCallBack(bool result)
    {
        if (result == true)
        {

            Debug.Log("首冲礼包购买成功" + buyIndex);
            // Any successful payment turns off ads, whatever buyIndex holds.
            Player.instance.NoAD = true;
            Global.HasRemoveAd = true;
            TJAds.freeAd = false;
            switch (buyIndex)
            {
                case 1:
                    Player.instance.AddCoin(3000);
                    Debug.Log("加过金币了");
                    // The FirstPack pref and the hidden FirstPack scene object mark the pack as
                    // taken.
                    PlayerPrefs.SetInt("FirstPack", 1);
                    GameObject.Find("FirstPack").SetActive(false);
                    HideSelf();
                    // If the player lacks garment 13202, it is granted and shown; otherwise
                    // AwardPanel opens with "coin:3000" and "100:40", and its OnOpen credits those
                    // as well.
                    if (!Player.instance.allClothes.Contains(13202))
                    {
                        Debug.Log("没有珍珠项链");
                        ClothInfo _cloth = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(13202);
                        UIManager.CreatePanel<AwardPanel>(true, _cloth);
                        Player.instance.GetCloth(_cloth);
                    }
                    else
                    {
                        Debug.Log("珍珠项链有了");
                        UIManager.CreatePanel<AwardPanel>(true, "coin:3000","100:40");
                    }
                   
                    Debug.Log(1);
                    Ads.Event("buy novice packs", string.Empty, string.Empty);
                    break;
                default:
                    Debug.Log("default");
                    break;

            }
           
        }
        else
            Debug.Log("pay failed");
    }

    /// <summary>
    /// Grants every garment in the cloth template table to the player, returning early if the
    /// player, the table or its data is missing.
    /// </summary>
    static void NewMenuOption()
    {
        if (Player.instance == null)
        {
            return;
        }
        if (TemplateManager.GetTemplateData<ClothInfoData>() == null)
        {
            return;
        }
        ClothInfo[] clothes = TemplateManager.GetTemplateData<ClothInfoData>().data;
        if (clothes == null)
        {
            return;
        }


        for (int i = 0; i < clothes.Length; i++)
        {
            Player.instance.GetCloth(clothes[i]);
        }
    }
}
