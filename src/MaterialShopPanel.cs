/*
 * Runs a material shop for one cloth item. On open it reads the item's needed materials, works out
 * how many of each the player lacks and what that costs, and lets the player buy the whole
 * shortfall at once. Six counters buy single materials in steps of five, and three gift packs go
 * through an in-app payment call. Counter amounts and prices are set once in OnInit and kept
 * across opens, while the shortfall lists are rebuilt on every OnOpen. Update spins the six light
 * objects only after OnOpen has found them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MaterialShopPanel : PanelLogic
{
    GameObject PurchaseBtn;
    GameObject Prompt;
    /// <summary>
    /// Icon images for up to six shortfall slots; each slot's parent holds its count Text and is
    /// hidden when the slot is unused.
    /// </summary>
    GameObject[] stuff = new GameObject[6];
    Text downText;
    GameObject[] lights = new GameObject[6];

    /// <summary>
    /// Per-counter state, indexed 0..5 to match the coin0..coin5 objects: num is the quantity (5 to
    /// 1000 in steps of 5), price is the unit price and coin is always num × price.
    /// </summary>
    int[] coin = new int[6];
    int[] num = new int[6];
    int[] price = new int[6];

    Transform content;
    /// <summary>
    /// Set by PayCall and read later by PayCallBack to pick the reward, since the payment callbacks
    /// only report success or failure.
    /// </summary>
    int buyIndex;
    /// <summary>
    /// Total coin cost of the current shortfall, computed by InitStuff and charged by Purchase.
    /// </summary>
    int needCoinNum;
    /// <summary>
    /// Gates Update, because lights is only filled in OnOpen.
    /// </summary>
    bool lightInitFinished = false;
    /// <summary>
    /// Shortfall item ids and counts, padded by InitStuff to exactly six entries so Purchase can
    /// index 0..5.
    /// </summary>
    List<string> ID;
    List<int> StuffNum;
    public MaterialShopPanel() :
        base("MaterialShopPanel")
    {}
    protected override void OnInit()
    {
        content = gameObject.FindChild<Transform>("Content");
        InitCountButton();

        //物品数量默认5
        for (int i = 0; i < 6; i++)
        {
            // Counter i sells material template "10"+(i+1), so counter 0 is "101" and counter 5 is
            // "106"; a unit price of 20 gives a starting cost of 5 × 20 = 100.
            price[i] = int.Parse(TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate("10" + (i + 1).ToString()).Price);
            num[i] = 5;
            coin[i] = num[i] * price[i];
        }
        ShopInfoData shopData = TemplateManager.GetTemplateData<ShopInfoData>();
        //通用初始化
        BindButton("coin0", () => { ChooseMaterials(0); });
        BindButton("coin1", () => { ChooseMaterials(1); });
        BindButton("coin2", () => { ChooseMaterials(2); });
        BindButton("coin3", () => { ChooseMaterials(3); });
        BindButton("coin4", () => { ChooseMaterials(4); });
        BindButton("coin5", () => { ChooseMaterials(5); });
        // The gift packs take their price string from shop templates 6, 7 and 8 and pass buyIndex
        // 3, 4 and 5, which select the pack rewards in PayCallBack.
        BindButton("Bcoin3", () => { PayCall(3, shopData.GetTemplate(6).Value, "超值礼包"); });
        BindButton("Bcoin4", () => { PayCall(4, shopData.GetTemplate(7).Value, "特惠礼包"); });
        BindButton("Bcoin5", () => { PayCall(5, shopData.GetTemplate(8).Value, "钻石礼包"); });
        BindButton("CloseBtn", HideSelf);
        BindButton("PurchaseBtn", Purchase);
        PurchaseBtn = gameObject.FindChild("PurchaseBtn");
    }
    /// <summary>
    /// Starts payment for a gift pack. On Android the price is parsed from num and the reward runs
    /// only when the payment SDK calls back. On iPhone nothing happens. On any other platform the
    /// reward is granted at once with no payment.
    /// </summary>
    void PayCall(int index, string num, string info)
    {
        buyIndex = index;
        Debug.Log("iappay");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJIap.Param p = new TJIap.Param();
                p.product.price = float.Parse(num);
                p.product.name = info;
                p.product.description = "1";
                p.cbi.Add(TJ.DevKit.EventType.发放奖励, () => { PayCallBack(true); });
                p.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { PayCallBack(false); });
                TJIap.Purchase(p);
                break;
            default:
                PayCallBack(true);
                break;
        }
    }
    /// <summary>
    /// On success this also sets the player's NoAD flag and the global ad-removal flag and turns
    /// freeAd off, whatever the index, and then shows that index's reward. A failure only logs.
    /// </summary>
    void PayCallBack(bool result)
    {
        if (result == true)
        {
            Player.instance.NoAD = true;
            Global.HasRemoveAd = true;
            TJAds.freeAd = false;
            switch (buyIndex)
            {
                case 0:
                    UIManager.CreatePanel<AwardPanel>(showParams: "coin:5000");
                    Debug.Log(0);
                    break;
                case 1:
                    UIManager.CreatePanel<AwardPanel>(showParams: "coin:12000");
                    Debug.Log(1);
                    break;
                case 2:
                    UIManager.CreatePanel<AwardPanel>( showParams: "coin:20000");
                    Debug.Log(2);
                    break;
                case 3:
                    UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:3000", "101:10", "102:10", "103:10", "104:10", "105:10", "106:10" });
                    Debug.Log(3);
                    break;
                case 4:
                    UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:7000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20" });
                    Debug.Log(4);
                    break;
                case 5:
                    UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:12000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20", "100:20" });
                    Debug.Log(5);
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
    //初始化需求物品
    void InitStuff(ClothInfo data)
    {
        // Rebuilt on each open so the previous item's shortfall does not carry over.
        ID = new List<string>();
        StuffNum = new List<int>();
        needCoinNum = 0;
        for (int i = 0; i < 6; i++)
        {
            string name = "stuff" + (i + 1).ToString();
            stuff[i] = gameObject.FindChild(name);
        }
        string needItems = data.NeedItems;
        // NeedItems is a ';'-separated list of id:count pairs, for example "101:8;102:3".
        string[] s = needItems.Split(';');
        for (int i = 0; i < s.Length; i++)
        {
            int count = int.Parse(s[i].Split(':')[1]);
            int NumOfPlayer =0;
            string id=s[i].Split(':')[0];
            Player.instance.items.TryGetValue( id, out NumOfPlayer);
            // Only materials the player is short of get a slot. Needing 8 of "101" with 5 owned
            // shows 3 and adds 3 × its price to needCoinNum, while needing 3 of "102" with 4 owned
            // adds nothing.
            if ((count - NumOfPlayer) > 0)
            {
                // ID.Count is the next free slot, so shortfalls fill slots from the first one, and
                // at most six materials can be short.
                stuff[ID.Count].transform.parent.gameObject.SetActive(true);
                stuff[ID.Count].GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Stuff/" + s[i].Split(':')[0]);
                stuff[ID.Count].transform.parent.FindChild<Text>("Text").text = (count - NumOfPlayer).ToString();
                needCoinNum += (int.Parse(TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(id).Price)) * (count - NumOfPlayer);
                ID.Add(s[i].Split(':')[0]);
                StuffNum.Add(count - NumOfPlayer);
            }
        }
        // Hides the remaining slots and pads ID and StuffNum with empty ids and zero counts up to
        // six entries.
        for (int i = ID.Count; i < 6; i++)
        {
            stuff[i].transform.parent.gameObject.SetActive(false);
            ID.Add(string.Empty);
            StuffNum.Add(0);
        }
        // downText must already be found; OnOpen does that before calling this.
        downText.text = "合计价格: " + needCoinNum;
    }
    //计数器初始化
    void InitCountButton()
    {
        for (int i = 0; i < 6; i++)
        {
            // Copied so each lambda captures its own index instead of the shared loop variable.
            int n = i;
            string name = "coin" + i.ToString();
            GameObject parent = gameObject.FindChild(name);
            
            BindButton(parent.FindChild<Button>("less"), () => { ChangeCount(n, "less"); },shortcutTime:0);
            BindButton(parent.FindChild<Button>("more"), () => { ChangeCount(n, "more"); },shortcutTime:0);
        }
    }

    /// <summary>
    /// Forwards a counter's less/more press; any index outside 0..5 is ignored.
    /// </summary>
    void ChangeCount(int index, string btnName)
    {
        switch (index)
        {
            case 0:
                ChangeCountCheck(0, btnName);
                break;
            case 1:
                ChangeCountCheck(1, btnName);
                break;
            case 2:
                ChangeCountCheck(2, btnName);
                break;
            case 3:
                ChangeCountCheck(3, btnName);
                break;
            case 4:
                ChangeCountCheck(4, btnName);
                break;
            case 5:
                ChangeCountCheck(5, btnName);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Moves the quantity by 5 within 5..1000 and refreshes the counter's money and count texts. At
    /// num 10 with price 20, "more" gives 15 and 300, while "less" at 5 leaves the values
    /// unchanged.
    /// </summary>
    void ChangeCountCheck(int index, string btnName)
    {
        Text partCoin = gameObject.FindChild("coin" + index.ToString()).FindChild<Text>("money");
        Text partNum = gameObject.FindChild("coin" + index.ToString()).FindChild<Text>("Text");

        if (btnName == "less")
        {
            if (num[index] > 5)
            {
                num[index] -= 5;
                coin[index] = num[index] * price[index];
            }
        }
        else if (btnName == "more")
        {
            // Checked before adding, so 995 becomes 1000 and 1000 stays where it is.
            if (num[index] < 1000)
            {
                num[index] += 5;
                coin[index] = num[index] * price[index];
            }
        }
        partCoin.text = coin[index].ToString();
        partNum.text = num[index].ToString();
    }

    protected override void OnOpen(object[] showParams)
    {
        base.OnOpen(showParams);
        Ads.Event("entrance_shop3", string.Empty, string.Empty);
        // Found before InitStuff, which writes the total into it.
        downText = gameObject.FindChild("down").FindChild<Text>("Text");
        // The first show parameter must be the ClothInfo whose materials are needed.
        ClothInfo data = (ClothInfo)showParams[0];
        InitStuff(data);
        gameObject.FindChild<Text>("itemName").text = data.Name;
        //初始化计数器内容
        for (int i = 0; i < 6; i++)
        {
            // Shows the stored counter values, which keep whatever the player set on earlier
            // opens.
            string name = "coin" + i.ToString();
            lights[i]=gameObject.FindChild(name).FindChild("light");
            gameObject.FindChild("coin" + i.ToString()).FindChild<Text>("money").text = coin[i].ToString();
            gameObject.FindChild("coin" + i.ToString()).FindChild<Text>("Text").text = num[i].ToString();
        }
        lightInitFinished = true;
    }
    private void Update()
    {
        if (lightInitFinished)
            for (int i = 0; i < 6; i++)
            {
                // Turns each light 10 degrees per second about its z axis; scaling by deltaTime
                // keeps the speed independent of frame rate.
                lights[i].transform.Rotate(new Vector3(0, 0, -10) * Time.deltaTime);
            }
    }
    protected override void OnClose(bool pushSelf)
    {
    }
    /// <summary>
    /// Buys one counter's material. If the player has fewer coins than coin[index], a dialog offers
    /// to close this panel and open ShopPanel. Otherwise the cost is deducted and num[index] of
    /// material "10"+(index+1) is awarded.
    /// </summary>
    void ChooseMaterials(int index)
    {
        if (Player.instance.GetCoinInt() < coin[index])
        {
            DialogPanel.ShowDialog("SelectDialog", "提示", "金币不够是否前往商店获取金币？", () => {
                HideSelf();
                UIManager.CreatePanel<ShopPanel>();
            }, true);
        }
        else
        {
            switch (index)
            {
                case 0:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "101:" + num[index].ToString());
                    break;
                case 1:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "102:" + num[index].ToString());
                    break;
                case 2:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "103:" + num[index].ToString());
                    break;
                case 3:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "104:" + num[index].ToString());
                    break;
                case 4:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "105:" + num[index].ToString());
                    break;
                case 5:
                    Player.instance.CostCoin(coin[index]);
                    UIManager.CreatePanel<AwardPanel>(showParams: "106:" + num[index].ToString());
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Buys the whole shortfall built by InitStuff for needCoinNum coins. Padded slots reach
    /// AwardPanel as ":0" entries, and when nothing is short the cost is zero.
    /// </summary>
    void Purchase()
    {
        if (Player.instance.GetCoinInt() >= needCoinNum)
        {
            Ads.Event("buy_all", string.Empty, string.Empty);
            Player.instance.CostCoin(needCoinNum);
            UIManager.CreatePanel<AwardPanel>(showParams: new object[] {
                ID[0] + ":" + StuffNum[0],
                ID[1] + ":" + StuffNum[1],
                ID[2] + ":" + StuffNum[2],
                ID[3] + ":" + StuffNum[3],
                ID[4] + ":" + StuffNum[4],
                ID[5] + ":" + StuffNum[5] });
        }
        else
        {
            DialogPanel.ShowDialog("SelectDialog", "提示", "金币不够是否前往商店获取金币？", () => {
                HideSelf();
                UIManager.CreatePanel<ShopPanel>();
            },true);
        }
    }
}
