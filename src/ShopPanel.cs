/*
 * Shop panel. It sells six coin or item packs and a 30-day card through PayCall, and PayCallBack
 * grants the rewards for whichever index PayCall stored in buyIndex. SetPurchaseState switches the
 * layout between buying the card and claiming its daily reward, which Receive grants and counts.
 * Any successful purchase also removes ads. Closing the panel without a completed payment opens
 * the watch-ad reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店
/// </summary>
public class ShopPanel : PanelLogic
{
    /// <summary>
    /// 领取礼包按钮物体
    /// </summary>
    GameObject ReceiveBtn;
    /// <summary>
    /// 今日已领按钮物体
    /// </summary>
    GameObject HasReceiveBtn;
    /// <summary>
    /// 购买按钮物体
    /// </summary>
    GameObject PurchaseBtn;
    /// <summary>
    /// 购买之前物体
    /// </summary>
    GameObject before;
    /// <summary>
    /// 购买之后物体
    /// </summary>
    GameObject after;
    /// <summary>
    /// 领取天数提示
    /// </summary>
    GameObject receiveDays;

    /// <summary>
    /// 六个光圈
    /// </summary>
    GameObject[] lights;

    /// <summary>
    /// Set by a successful payment and never cleared in this class, so one purchase suppresses the
    /// ad panel on every later close of this instance.
    /// </summary>
    bool IsPay = false;
    /// <summary>
    /// Written by PayCall and read by PayCallBack when the store answers, so it holds the most
    /// recently tapped item.
    /// </summary>
    int buyIndex;

    #region System

    /// <summary>
    /// 构造方法
    /// </summary>
    public ShopPanel() : base("ShopPanel") { }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
        lights = new GameObject[6];
        // Button index 0–5 reads price template ids 3–8, and the card (index 6) reads id 9. Values
        // are strings parsed in PayCall.
        ShopInfoData data = TemplateManager.GetTemplateData<ShopInfoData>();

        BindButton("coin0", () =>
        {
            PayCall(0, data.GetTemplate(3).Value, "5000金币");
        }, UIBase.ButtonAniType.shake);
        BindButton("coin1", () =>
        {
            PayCall(1, data.GetTemplate(4).Value, "12000金币");
        }, UIBase.ButtonAniType.shake);
        BindButton("coin2", () =>
        {
            PayCall(2, data.GetTemplate(5).Value, "20000金币");
        }, UIBase.ButtonAniType.shake);
        BindButton("coin3", () =>
        {
            PayCall(3, data.GetTemplate(6).Value, "超值礼包");
        }, UIBase.ButtonAniType.shake);
        BindButton("coin4", () =>
        {
            PayCall(4, data.GetTemplate(7).Value, "特惠礼包");
        }, UIBase.ButtonAniType.shake);
        BindButton("coin5", () =>
        {
            PayCall(5, data.GetTemplate(8).Value, "钻石礼包");
        }, UIBase.ButtonAniType.shake);


        BindButton("CloseBtn", HideSelf, UIBase.ButtonAniType.shake);
        BindButton("ReceiveBtn", Receive, UIBase.ButtonAniType.shake);
        BindButton("PurchaseBtn", () =>
        {
            PayCall(6,data.GetTemplate(9).Value,"月卡");
        }, UIBase.ButtonAniType.shake);

        ReceiveBtn = this.FindChild("ReceiveBtn");
        HasReceiveBtn = this.FindChild("HasReceiveBtn");
        PurchaseBtn = this.FindChild("PurchaseBtn");

        before = this.FindChild("before");
        after = this.FindChild("after");

        if (TJCfg.adOpen)
        {
            // The extra label shows only when ads are enabled.
            this.FindChild("Text111").SetActive(true);
        }
        else
        {
            this.FindChild("Text111").SetActive(false);
        }

        receiveDays = this.FindChild("receiveDays");
    }

    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);
        Ads.Event("entrance_shop2",string.Empty,string.Empty);
        SetPurchaseState();
        Player.instance.CheckReceiveEnable();

        // The first three lights sit under "coinN" and the last three under "coinNbg". Update
        // relies on this fill having run.
        for (int i = 0; i < 3; i++)
        {
            string name = "coin" + i.ToString();
            lights[i] = this.FindChild(name).FindChild("light");
        }
        for (int i = 3; i < 6; i++)
        {
            string name = "coin" + i.ToString() + "bg";
            lights[i] = this.FindChild(name).FindChild("light");
        }
    }

    private void Update()
    {
        for (int i = 0; i < 6; i++)
        {
            lights[i].transform.Rotate(new Vector3(0, 0, -10) * UnityEngine.Time.deltaTime);
        }
    }

    protected override void OnClose(bool pushSelf)
    {
        Debug.Log("----ShopPanel--------OnClose-------");
        if (!IsPay)
        {
            // No completed payment while this instance existed, so the watch-ad reward panel is
            // offered on close.
            WatchAdForRewardPanel.mInstance.OpenPanel();
        }
    }

    #endregion

    
    /// <summary>
    /// 设置购物状态
    /// </summary>
    private void SetPurchaseState()
    {
        if (Player.instance.GetHasPurchase() == 0)
        {
            ReceiveBtn.SetActive(false);
            HasReceiveBtn.SetActive(false);
            PurchaseBtn.SetActive(true);
            before.SetActive(true);
            after.SetActive(false);
            receiveDays.SetActive(false);
        }
        else
        {
            before.SetActive(false);
            after.SetActive(true);
            PurchaseBtn.SetActive(false);
            receiveDays.SetActive(true);
            receiveDays.GetComponent<Text>().text = Player.instance.GetReceiveDays() + " / 30";
            if (Player.instance.CheckTodayHasReceive())
            {
                ReceiveBtn.SetActive(false);
                HasReceiveBtn.SetActive(true);
            }
            else
            {
                ReceiveBtn.SetActive(true);
                HasReceiveBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="result"></param>
    private void PayCallBack(bool result)
    {
        // Every successful purchase, coin packs included, turns off ads. The grant then depends on
        // buyIndex. 0–2 give coins only, 3–5 give coins plus items 101–106 (5 also item 100), and
        // 6 activates the card and refreshes the layout.
        if (result)
        {
            Player.instance.NoAD = true;
            Global.HasRemoveAd = true;
            TJAds.freeAd = false;
            switch (buyIndex)
            {
                case 0:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:5000");
                    Debug.Log(0);
                    break;
                case 1:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:12000");
                    Debug.Log(1);
                    break;
                case 2:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:20000");
                    Debug.Log(2);
                    break;
                case 3:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:3000", "101:10", "102:10", "103:10", "104:10", "105:10", "106:10");
                    Debug.Log(3);
                    break;
                case 4:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:7000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20");
                    Debug.Log(4);
                    break;
                case 5:
                    UIManager.CreatePanel<AwardPanel>(true, "coin:12000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20", "100:20");
                    Debug.Log(5);
                    break;
                case 6:
                    Player.instance.SetHasPurchase(1);
                    UIManager.CreatePanel<AwardPanel>(true, "coin:10000");
                    Debug.Log(6);
                    SetPurchaseState();
                    break;
                default:
                    Debug.Log("default");
                    break;
            }
        }
        else
        {
            Debug.Log("pay failed");
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void Receive()
    {
        // Grants 366 coins once per day while the card is active. After the 30th claim the card
        // and day count are reset, so the panel returns to the purchase layout.
        if (Player.instance.CheckReceiveEnable())
        {
            Player.instance.AddReceiveDays();
            Player.instance.SaveLastReceiveDay();
            receiveDays.GetComponent<Text>().text = Player.instance.GetReceiveDays() + " / 30";
            UIManager.CreatePanel<AwardPanel>(true, "coin:366");
            if (Player.instance.GetReceiveDays() >= 30)
            {
                Player.instance.SetHasPurchase(0);
                Player.instance.ResetReceiveDays();
            }
            SetPurchaseState();
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    private void Purchase()
    {
        Player.instance.SetHasPurchase(1);
        SetPurchaseState();
    }

    /// <summary>
    /// Android goes through TJIap with the parsed price and callbacks; iPhone does nothing; any
    /// other platform grants at once as if paid. float.Parse throws FormatException on a
    /// non-numeric template value.
    /// </summary>
    private void PayCall(int index,string num,string info)
    {
        buyIndex = index;
        Debug.Log("iappay");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJIap.Param param = new TJIap.Param();
                param.product.price = float.Parse(num);
                param.product.name = info;
                param.product.description = "1";
                // IsPay is set after the rewards are granted, so OnClose sees it only once the
                // purchase succeeded.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
                    PayCallBack(true);
                    IsPay = true;
                });
                // A declined or failed payment only logs and leaves IsPay as is.
                param.cbi.Add(TJ.DevKit.EventType.不发奖励, () => {
                    PayCallBack(false);
                });
                TJIap.Purchase(param);
                break;
            default:
                PayCallBack(true);
                IsPay = true;
                break;
        }
        
    }
}
