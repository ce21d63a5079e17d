/*
 * Drives the main-menu screens with clicks and checks what they pay: sign-in, the coin shop and
 * month card, the material shop, redeem codes, the newcomer and first-pack gifts, and the notice
 * and select dialogs. In these tests, TJIap purchases are counted but not paid unless testPaid is
 * set, and TJAds.noAd makes an ad fail. Saved edits the player's private record and restarts so
 * that the day-based rules see a later day. OpenMaterialShop walks to the first cloth's material
 * shop.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class ScreenTests : GameTest
{
    static readonly string[] Stuffs = { "101", "102", "103", "104", "105", "106" };

    static int Bag(string id)
    {
        int n;
        // TryGetValue leaves n at 0 when the id is missing, so a missing material counts as none.
        Player.instance.items.TryGetValue(id, out n);
        return n;
    }

    static bool Shown(string path)
    {
        // A path counts as shown unless Text's answer starts with "nothing".
        return !Text(path).StartsWith("nothing");
    }

    /// <summary>Changes the saved record as passing days would, then reopens the game.</summary>
    void Saved(Action<CSData> change)
    {
        // Player's data field is private, so it is read by reflection, and the change is made on
        // the live record.
        CSData data = (CSData)typeof(Player).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Player.instance);
        change(data);
        // The record is saved before Restart so that the reloaded game reads the edit.
        data.Save();
        Restart();
    }

    /// <summary>Workshop (open after a first round), first cloth 学院连衣裙 (102:3;104:4), "买材料".</summary>
    static void OpenMaterialShop()
    {
        PlayerPrefs.SetInt("SettlementPanel", 1);
        Do("click ShopBtn");
        // The wait lets the shop open before its buttons are clicked.
        Wait(2);
        Do("click ClothBtn#1");
        Do("click GotoShopBtn");
        Assert.Contains("学院连衣裙", Text("MaterialShopPanel/itemName"));
    }

    [Fact]
    public void SignInTwiceADayGivesNothingAndTheNextDayPaysTheNextSlot()
    {
        PastGuide();
        TJAds.noAd = true;
        // With the ad failing, the double claim pays nothing and the free button stays.
        Do("click GetDoubleSignRewardByADBtn");
        Assert.Equal(0, Coins);
        Assert.True(Shown("FreeGetSignRewardBtn"));
        TJAds.noAd = false;
        Do("click GetDoubleSignRewardByADBtn");
        // The ad claim pays 200 and uses up the day, so both buttons go.
        Assert.Equal(200, Coins);
        Assert.Contains("\"200\"", Text("AwardPanel/GiftRoot"));
        Assert.False(Shown("FreeGetSignRewardBtn") || Shown("GetDoubleSignRewardByADBtn"));
        Restart();
        Assert.False(UIManager.HasPanel<SignInPanel>());
        PastFirstStart();
        Do("click SignInBtn");
        Assert.True(Shown("SignInPanel/1/HasGet"));
        Assert.False(Shown("FreeGetSignRewardBtn"));
        // A second sign-in on the same day never reaches its callback.
        Player.instance.SignIn(days => Assert.Fail("signed twice on one day"));
        Assert.Equal(200, Coins);

        // Moving the last sign-in back one day reopens the panel by itself, and slot 2 pays 150
        // for free: 200 + 150 = 350.
        Saved(d => d.lastSignTime = DateTime.Now.AddDays(-1).Ticks);
        Assert.True(UIManager.HasPanel<SignInPanel>());
        PastGuide();
        Assert.True(Shown("SignInPanel/2/ShouldSignImage"));
        Do("click FreeGetSignRewardBtn");
        Assert.Equal(350, Coins);
        Assert.True(Shown("SignInPanel/2/HasGet"));

        // At sign day 7 a day later, the free claim pays 100 and moves the count on to 8.
        Saved(d => { d.signDay = 7; d.lastSignTime = DateTime.Now.AddDays(-1).Ticks; });
        Assert.False(Shown("SignInPanel/7/HasGet"));
        Do("click FreeGetSignRewardBtn");
        Assert.Equal(450, Coins);
        Assert.Equal(8, Player.instance.SignDay);
    }

    [Fact]
    public void CoinShopPacksAndMonthCardAnswerUnpaid()
    {
        PastFirstStart();
        Do("click CoinShopBtn");
        foreach (string b in new[] { "coin0", "coin1", "coin2", "coin3", "coin4", "coin5", "PurchaseBtn" })
        {
            Do("click UIRoot/ShopPanel/" + b);
        }
        // Seven purchases are made and none pays: no coins, no award, no purchase flag, ads kept
        // and the card still for sale.
        Assert.Equal(7, TJIap.purchaseCount);
        Assert.Equal(0, Coins);
        Assert.False(UIManager.HasPanel<AwardPanel>());
        Assert.Equal(0, Player.instance.GetHasPurchase());
        Assert.False(Player.instance.NoAD);
        Assert.True(Shown("MonthCard/PurchaseBtn"));
    }

    [Fact]
    public void MonthCardPays366OnceADayAndEndsAfter30Days()
    {
        PastFirstStart();
        TJIap.testPaid = true;
        Do("click CoinShopBtn");
        Do("click MonthCard/PurchaseBtn");
        Assert.Equal(1, Player.instance.GetHasPurchase());
        // The card pays 10000 coins at purchase, then 366 for each day's claim.
        Assert.Equal(10000, Coins);
        Do("click AwardPanel/CloseBtn");
        Do("click ReceiveBtn");
        Assert.Equal(10366, Coins);
        Assert.Contains("1 / 30", Text("receiveDays"));
        Do("click AwardPanel/CloseBtn");
        Assert.True(Shown("HasReceiveBtn"));
        Assert.False(Shown("ReceiveBtn"));
        // After a restart on the same day, the claim is not offered again.
        Restart();
        PastFirstStart();
        Do("click CoinShopBtn");
        Assert.False(Shown("ReceiveBtn"));

        // An old lastReceiveDay lets a new day's claim through: 10366 + 366 = 10732, on day 2.
        Saved(d => d.lastReceiveDay = "09/19/1999");
        PastFirstStart();
        Do("click CoinShopBtn");
        Do("click ReceiveBtn");
        Assert.Equal(10732, Coins);
        Assert.Equal(2, Player.instance.GetReceiveDays());

        // With 29 days already claimed, the 30th claim pays 366, making 11098, and ends the card,
        // so it goes on sale again.
        Saved(d => { d.lastReceiveDay = "09/19/1999"; d.receiveDays = 29; });
        PastFirstStart();
        Do("click CoinShopBtn");
        Do("click ReceiveBtn");
        Assert.Equal(11098, Coins);
        Assert.Equal(0, Player.instance.GetHasPurchase());
        Assert.Equal(0, Player.instance.GetReceiveDays());
        Do("click AwardPanel/CloseBtn");
        Assert.True(Shown("MonthCard/PurchaseBtn"));
        Assert.False(Shown("ReceiveBtn") || Shown("HasReceiveBtn"));
    }

    [Fact]
    public void MaterialBoughtForCoinsLandsInTheBagAndGiftPacksAnswerUnpaid()
    {
        PastFirstStart();
        Player.instance.AddCoin(1000);
        OpenMaterialShop();
        Do("click coin0/more");
        // One press of more, and the purchase brings 10 of 101 for 200 coins, 20 per unit.
        Do("click MaterialShopPanel/coin0");
        Assert.Equal(800, Coins);
        Assert.Equal(10, Bag("101"));
        Assert.Contains("image=101", Text("AwardPanel/GiftRoot"));
        Do("click AwardPanel/CloseBtn");
        foreach (string b in new[] { "Bcoin3", "Bcoin4", "Bcoin5" })
        {
            Do("click " + b);
        }
        // The three gift packs reach purchase but stay unpaid.
        Assert.Equal(3, TJIap.purchaseCount);
        Assert.Equal(800, Coins);
        Assert.False(UIManager.HasPanel<AwardPanel>());
    }

    [Fact]
    public void MaterialCountersStepByFiveBetweenFiveAndAThousand()
    {
        PastFirstStart();
        OpenMaterialShop();
        // Pressing less shows the floor of 5 at 150 coins, 30 per unit.
        Do("click coin2/less");
        Assert.Contains("\"5\" \"150\"", Text("coin2"));
        // Two hundred presses of five from 5 would reach 1005, so 1000 shows the cap; 995 then
        // costs 29850.
        for (int i = 0; i < 200; i++)
        {
            Assert.StartsWith("clicked", Host.Execute("click coin2/more"));
        }
        Assert.Contains("\"1000\" \"30000\"", Text("coin2"));
        Do("click coin2/less");
        Assert.Contains("\"995\" \"29850\"", Text("coin2"));
    }

    [Fact]
    public void BuyAllPaysExactlyWhatTheClothLacks()
    {
        PastFirstStart();
        Player.instance.AddItem("102", 1);
        OpenMaterialShop();
        // Holding one 102, the cloth still lacks two 102 and four 104, costing 160 together.
        Assert.Contains("160", Text("down/Text"));
        Do("click PurchaseBtn");
        // Without coins, buying all asks first, and No buys nothing.
        Assert.Contains("金币不够", Text("SelectDialog/info"));
        Do("click SelectDialog/NoBtn");
        Assert.Equal(1, Bag("102"));
        Player.instance.AddCoin(1000);
        Do("click PurchaseBtn");
        // Buying all spends exactly 160 and tops up only the needed materials.
        Assert.Equal(840, Coins);
        Assert.Equal(3, Bag("102"));
        Assert.Equal(4, Bag("104"));
        Assert.Equal(0, Bag("101") + Bag("103") + Bag("105") + Bag("106"));
        Do("click AwardPanel/CloseBtn");
        // Creating an AwardPanel with id:count entries credits them: five of 101 and 30 coins, so
        // 840 + 30 = 870.
        UIManager.CreatePanel<AwardPanel>(true, ":0", "101:5", "coin:30");
        Assert.Equal(5, Bag("101"));
        Assert.Equal(870, Coins);
    }

    [Fact]
    public void RedeemCodeAnswersEmptyWrongAndPaysAValidCodeOnce()
    {
        PastFirstStart();
        Do("click RedeemCodeBtn");
        Do("click YesBtn");
        Assert.Contains("请输入兑换码", Text("Log"));
        // None of these codes is accepted; each shows the error and pays nothing.
        foreach (string wrong in new[] { "NKDYX0000", "ANKDYX5001", "ButtonGA0", "BBCion5001", "NKDYX1", "XNKDYX0001" })
        {
            Do("type InputField " + wrong);
            Do("click YesBtn");
            Assert.Contains("兑换码错误", Text("Log"));
        }
        Do("type InputField BBCion0001");
        Do("click YesBtn");
        // A valid code pays 6666 and closes the panel; another code of the same kind is refused
        // afterwards.
        Assert.Equal(6666, Coins);
        Assert.False(UIManager.HasPanel<RedeemCodePanel>());
        Do("click AwardPanel/CloseBtn");
        Do("click RedeemCodeBtn");
        Do("type InputField BBCion0002");
        Do("click YesBtn");
        Assert.Contains("已经使用过该种类型的兑换码", Text("Log"));
        Assert.Equal(6666, Coins);
    }

    /// <summary>
    /// Each row gives a code, a code of the same kind that is refused after it, a code of another
    /// kind that still pays, and the first code's coins and material. NKDYX0001 and NKDYX5000 share
    /// a kind, and so do NKDYX5001 and NKDYX10000, but the two pairs differ.
    /// </summary>
    [Theory]
    [InlineData("NKDYX0001", "NKDYX5000", "NKDYX5001", 1000, "100", 10)]
    [InlineData("NKDYX10000", "NKDYX5001", "ANKDYX001", 1000, "106", 10)]
    [InlineData("ANKDYX5000", "ANKDYX001", "ButtonGA1", 5000, "101", 5)]
    [InlineData("ButtonGA99", "ButtonGA1", "BBCion001", 666, "103", 15)]
    public void EachRedeemKindPaysOnceAndLeavesTheOthers(string code, string sameKind, string otherKind, int coins, string stuff, int count)
    {
        PastFirstStart();
        Do("click RedeemCodeBtn");
        Do("type InputField " + code);
        Do("click YesBtn");
        Assert.Equal(coins, Coins);
        Assert.Equal(count, Bag(stuff));
        Do("click AwardPanel/CloseBtn");
        Do("click RedeemCodeBtn");
        Do("type InputField " + sameKind);
        Do("click YesBtn");
        Assert.Contains("已经使用过该种类型的兑换码", Text("Log"));
        Assert.Equal(coins, Coins);
        // The panel stays open after the refusal, so the other code is typed straight in.
        Do("type InputField " + otherKind);
        Do("click YesBtn");
        Assert.False(UIManager.HasPanel<RedeemCodePanel>());
        Assert.True(Coins > coins);
    }

    [Fact]
    public void NewcomerGiftAfterItsAdPaysAndStartsGuideFour()
    {
        PastFirstStart();
        Do("click NewCommerBtn");
        // A failed ad gives nothing. After the ad, the gift pays 1000 coins and five of each
        // material, hides its button across restarts and starts the guide.
        TJAds.noAd = true;
        Do("click GetBtn");
        Assert.Equal(0, Coins);
        TJAds.noAd = false;
        Do("click GetBtn");
        Assert.Equal(1000, Coins);
        Assert.All(Stuffs, id => Assert.Equal(5, Bag(id)));
        Assert.False(Shown("NewCommerBtn"));
        Assert.True(UIManager.HasPanel<GuidePanel>());
        Restart();
        Assert.False(Shown("NewCommerBtn"));
    }

    [Fact]
    public void FirstPackAnswersUnpaid()
    {
        PastFirstStart();
        Do("click FirstPack");
        Do("click Purchase");
        // The unpaid pack gives no coins and no cloth 13202, leaves the panel open and keeps the
        // offer shown.
        Assert.Equal(1, TJIap.purchaseCount);
        Assert.Equal(0, Coins);
        Assert.DoesNotContain(13202, Player.instance.allClothes);
        Assert.True(UIManager.HasPanel<FirstPackPanel>());
        Assert.False(UIManager.HasPanel<AwardPanel>());
        Assert.False(Player.instance.NoAD);
        Do("click FirstPackPanel/CloseBtn");
        Assert.True(Shown("FirstPack"));
    }

    [Fact]
    public void ClothAwardShowsTheClothAndTellsLevelUpOnClose()
    {
        PastFirstStart();
        // Enough exp to level up, so a level-up notice is waiting.
        Player.instance.Exp += 100;
        TJIap.testPaid = true;
        Do("click FirstPack");
        Do("click Purchase");
        // The paid pack gives 3000 coins and cloth 13202, shown in the cloth panel, and hides the
        // gift and the pack button.
        Assert.Equal(3000, Coins);
        Assert.Contains(13202, Player.instance.allClothes);
        Assert.Contains("image=13202", Text("ClothPanel/Cloth"));
        Assert.False(Shown("GiftPanel"));
        Assert.False(Shown("FirstPack"));
        // The level-up notice waits until the cloth panel closes, and showing it clears levelUp.
        Do("click ClothPanel/CloseBtn");
        Assert.False(UIManager.HasPanel<AwardPanel>());
        Assert.Contains("Level Up!", Text("NoticeDialog/info"));
        Assert.False(Player.instance.levelUp);
    }

    [Fact]
    public void NoticeAndSelectDialogs()
    {
        PastFirstStart();
        // The wardrobe is locked before a first round. OpenMaterialShop sets the first-round flag,
        // so this check must come before it.
        Do("click ChangeClothBtn");
        Assert.Contains("完成一局游戏后解锁", Text("NoticeDialog/info"));
        Do("click NoticeDialog/YesBtn");
        Assert.False(UIManager.HasPanel<DialogPanel>());
        OpenMaterialShop();
        foreach (string no in new[] { "NoBtn", "CloseBtn" })
        {
            // Buying without coins asks first; No and Close both keep the material shop open.
            Do("click MaterialShopPanel/coin0");
            Do("click SelectDialog/" + no);
            Assert.False(UIManager.HasPanel<DialogPanel>());
            Assert.True(UIManager.HasPanel<MaterialShopPanel>());
        }
        Do("click MaterialShopPanel/coin0");
        // Yes swaps the material shop for the coin shop.
        Do("click SelectDialog/YesBtn");
        Assert.False(UIManager.HasPanel<MaterialShopPanel>());
        Assert.True(UIManager.HasPanel<ShopPanel>());
    }

    [Fact]
    public void CoinShopAndShopDialogsLeadToTheShopsAndTheRound()
    {
        PastFirstStart();
        PlayerPrefs.SetInt("SettlementPanel", 1);
        Player.instance.AddItem("102", 3);
        Player.instance.AddItem("104", 4);
        Do("click ShopBtn");
        Wait(2);
        // The first cloth's materials are supplied, so CoinGotoBtn's dialog either opens the coin
        // shop or closes.
        Do("click ClothBtn#1");
        Do("click CoinGotoBtn");
        Do("click CoinShopDialog/CoinShopBtn");
        Assert.True(UIManager.HasPanel<ShopPanel>());
        Assert.False(UIManager.HasPanel<DialogPanel>());
        Do("click UIRoot/ShopPanel/CloseBtn");
        Do("click CloseADBtn");
        Do("click CoinGotoBtn");
        Do("click CloseCoinShopBtn");
        Assert.False(UIManager.HasPanel<DialogPanel>());

        ClothInfo info = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(10001);
        // A ShopDialog built for cloth 10001 sends ShopBtn to that cloth's material shop.
        UIManager.CreatePanel<DialogPanel>(true, "ShopDialog", info);
        Do("click ShopDialog/ShopBtn");
        Assert.Contains("学院连衣裙", Text("MaterialShopPanel/itemName"));
        Assert.False(UIManager.HasPanel<DialogPanel>());
        Do("click MaterialShopPanel/CloseBtn");
        UIManager.CreatePanel<DialogPanel>(true, "ShopDialog", info);
        // LevelBtn sets Launch.restart, and a second later a round is running.
        Do("click ShopDialog/LevelBtn");
        Assert.True(Launch.restart);
        Wait(1);
        Assert.True(UIManager.HasPanel<GamePanel>());
    }
}
