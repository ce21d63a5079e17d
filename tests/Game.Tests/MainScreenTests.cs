/*
 * Tests of the main screen that drive the game with clicks and waits, then check panels, scene
 * text dumps and the Player's saved fields. The scenarios cover a first start and a restart,
 * dressing up and suits, crafting clothes in the cloth shop, the level panel, the photo, the table
 * loader and guide groups. Most tests begin with PastFirstStart and put the player in a state
 * directly (owned clothes, items, coins, Exp or a crafting deadline) before the clicks that depend
 * on it. The static helper CardsApart reads positions out of a list's text dump.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MiteTo.Dralatra.Templates;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainScreenTests : GameTest
{
    /// <summary>The cards of a cloth list stand apart, each at its own point, so each can be tapped.</summary>
    static void CardsApart(string list, int count)
    {
        // Each dump line naming a ClothPrefab clone or a ClothBtn marked as a button yields the
        // point after "@(". For example, "ClothBtn [button] ... @(120,340)" gives "120,340".
        // Because .* is greedy, the last such point on a line is the one taken.
        var points = Regex.Matches(Text(list), @"(ClothPrefab\(Clone\)|ClothBtn) \[button\].*@\((\d+,\d+)\)").Select(m => m.Groups[2].Value);
        // Cards sharing a point count once, so any overlap makes the distinct count fall short of
        // count.
        Assert.Equal(count, points.Distinct().Count());
    }

    [Fact]
    public void StartFillsLoadingAndShowsMainScreenFirstRunPanelsAndSignIn()
    {
        // A first start opens the guide and sign-in, with the first level name, 0/100 experience
        // and 0 coins shown.
        Assert.True(UIManager.HasPanel<GuidePanel>());
        Assert.True(UIManager.HasPanel<SignInPanel>());
        Assert.Contains("欢迎", Text("WelComePanel"));
        Assert.Contains("\"学徒\"", Text("MidPanel/LevelName"));
        Assert.Contains("\"0/100\"", Text("MidPanel/ExpText"));
        Assert.Contains("\"0\"", Text("CoinAddBtn1"));
        PastGuide();
        Do("click FreeGetSignRewardBtn");

        string percent = null;
        // Runs after each engine update and keeps the loading panel's percent text while that
        // panel exists, so the last value seen before it closes is what gets checked.
        Action watch = () =>
        {
            GameObject lp = GameObject.Find("LoadingPanel");
            if (lp != null)
            {
                percent = lp.FindChild<Text>("Percent").text;
            }
        };
        Engine.afterUpdate += watch;
        try
        {
            Restart();
        }
        finally
        {
            // Removed in finally so a failing restart does not leave the hook running after this
            // test.
            Engine.afterUpdate -= watch;
        }
        Assert.Equal("100%", percent);
        Assert.False(UIManager.HasPanel<LoadingPanel>());
        Assert.False(UIManager.HasPanel<SignInPanel>());
        Assert.False(UIManager.HasPanel<GuidePanel>());
        Assert.Null(GameObject.Find("WelComePanel"));
        Assert.Contains("\"" + Coins + "\"", Text("CoinAddBtn1"));
        // Coins greater than zero after the restart show that signing in paid.
        Assert.True(Coins > 0);
    }

    [Fact]
    public void DressUpListsOwnedClothesPutsOnSuitsAndResets()
    {
        PastFirstStart();
        Player.instance.GetCloth(10001);
        Player.instance.GetCloth(10003);
        Do("click PreArrow");
        // The male root gives a "no " reply, so it is not clickable in this view.
        Assert.StartsWith("no ", UnityPlayer.Host.Execute("click ClothPanel/MaleRoot"));
        Do("click FemaleBtns/Dress");
        Assert.Contains("学院连衣裙", Text("ClothPanel/SelectedCloth"));
        // The dress tab lists owned cloth 10001 but not 10003, which goes in the coat slot.
        Assert.DoesNotContain("针织开衫", Text("ClothPanel/SelectedCloth"));
        Do("click ClothPanel/SelectedCloth/ClothPrefab");
        Assert.Equal(10001, Player.instance.female.wearing[(int)ClothType.Dress]);
        Assert.Contains("image=F_10001", Text("ClothPanel/FemaleRoot/Dress"));

        Do("click ResetFeamleBtn");
        Assert.Equal(0, Player.instance.female.wearing[(int)ClothType.Dress]);
        Assert.DoesNotContain("F_10001", Text("ClothPanel/FemaleRoot"));

        Do("click FemaleBtns/Suit");
        Assert.Contains("清新学院(2/8)", Text("ClothPanel/SelectedCloth"));
        // The suit has 2 of its 8 pieces owned, and its six cards must each sit at their own
        // point.
        CardsApart("ClothPanel/SelectedCloth", 6);
        Do("click ClothPanel/SelectedCloth/ClothPrefab#1");
        // Clicking the suit puts on both owned pieces at once.
        Assert.Equal(10001, Player.instance.female.wearing[(int)ClothType.Dress]);
        Assert.Equal(10003, Player.instance.female.wearing[(int)ClothType.Coat]);
        // The male's hair tab is open from the start; his suit dresses him and leaves her as she is.
        Assert.Contains("[button off]", Text("ClothPanel/MaleBtns/Hair"));
        Player.instance.SelectActivePet(Gender.MALE);
        Wait(1);
        Do("click MaleBtns/Suit");
        Do("click ClothPanel/SelectedCloth/ClothPrefab#1");
        Assert.Equal(10003, Player.instance.female.wearing[(int)ClothType.Coat]);
        Assert.Equal(10001, Player.instance.male.wearing[(int)ClothType.Dress]);
        Do("click ClothPanel/SelectedCloth/ClothPrefab#2");
        // A suit with no owned piece opens a dialog, and Yes leads into a round.
        Assert.Contains("一件还没有", Text("DialogPanel"));
        Do("click DialogPanel/YesBtn");
        Wait(2);
        Assert.True(UIManager.HasPanel<GamePanel>());
    }

    [Fact]
    public void ClothShopCraftsWithMaterialsCountsDownAndAwardsTheCloth()
    {
        PastFirstStart();
        Player.instance.AddItem("102", 4);
        Player.instance.AddItem("104", 4);
        Do("click NextArrow");
        Assert.StartsWith("no ", UnityPlayer.Host.Execute("click Femalebtn"));
        Do("click LevelBtns/Level2");
        Assert.Contains("助理收集度", Text("_LevelText"));
        Assert.Contains("粉色蓬蓬裙", Text("ShopPanel/ClothList"));
        Do("click LBtn");
        Assert.Contains("学徒收集度", Text("_LevelText"));
        Assert.Contains("蝴蝶结发卡", Text("ShopPanel/ClothList"));
        CardsApart("ShopPanel/ClothList", 8);

        Do("click ClothBtn#1");
        Assert.Contains("学院连衣裙", Text("ClothName2"));
        // Reads as owned/needed: 4 of the 3 required.
        Assert.Contains("4/3", Text("CostItems"));
        Do("click CoinGotoBtn");
        Assert.Contains("金币不够", Text("DialogPanel/CoinShopDialog"));
        Do("click CloseCoinShopBtn");

        Player.instance.AddCoin(200);
        Do("click CreatBtn");
        Assert.Equal(50, Coins);
        // Crafting took 3 of item 102 (4 to 1) and all 4 of item 104.
        Assert.Equal(1, Player.instance.items["102"]);
        Assert.Equal(0, Player.instance.items["104"]);
        Assert.Contains("制作中", Text("DoingTime"));
        // The cloth is not owned while it is being made.
        Assert.DoesNotContain(10001, Player.instance.allClothes);

        // Moving the finish time to one second ago lets the next 1.5 seconds complete the craft
        // and show its award.
        Player.instance.doingClothes[10001] = DateTime.Now.AddSeconds(-1);
        Wait(1.5f);
        Assert.Contains(10001, Player.instance.allClothes);
        Assert.True(UIManager.HasPanel<AwardPanel>());
        Assert.Contains("已拥有", Text("ShopPanel/ClothList"));
    }

    [Fact]
    public void ClothShopWithoutEnoughOffersTheRoundTheMaterialShopOrAnAd()
    {
        PastFirstStart();
        Do("click NextArrow");
        Do("click ClothBtn#2");
        Do("click GotoShopBtn");
        Assert.Contains("自然短发", Text("MaterialShopPanel/itemName"));
        Do("click MaterialShopPanel/CloseBtn");

        Do("click WatchAdColletBtn");
        // Watching the ad starts crafting 10002 without materials.
        Assert.True(Player.instance.doingClothes.ContainsKey(10002));
        Assert.Contains("制作中", Text("DoingTime"));

        Do("click ClothBtn#3");
        Do("click GotoLevelBtn");
        Wait(2);
        Assert.True(UIManager.HasPanel<GamePanel>());
    }

    [Fact]
    public void LevelPanelListsReachedLevelsAndTheChoiceIsTheNextRounds()
    {
        PastFirstStart();
        // 400 experience reaches level 3 but not level 4, whose button gives a "no " reply.
        Player.instance.Exp = 400;
        Do("click MidPanel/LevelBtn");
        Assert.Contains("初级设计师", Text("LevelPanel/Level3"));
        Assert.StartsWith("no ", UnityPlayer.Host.Execute("click LevelPanel/Level4"));
        Do("click LevelPanel/Level3");
        Assert.False(UIManager.HasPanel<LevelPanel>());
        Assert.Contains("\"初级设计师\"", Text("MidPanel/LevelBtn"));
        // The chosen level is saved under the "level" key.
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Do("click HeadIcon");
        Assert.Contains("下一等级：中级设计师", Text("DialogPanel"));
        Do("click DialogPanel/YesBtn");

        Do("click StartBtn");
        Assert.Contains("切换等级", Text("DialogPanel"));
        Do("click DialogPanel/YesBtn");
        Wait(2);
        // The next round uses the chosen level after the switch dialog is confirmed.
        Assert.Equal(3, LevelPanel.level);
        string[] points = { "50", "150", "300" };
        for (int i = 0; i < 3; i++)
            Assert.Matches("image=30\\d \"[^\"]+\" \"" + points[i] + "\"", Text("stuff" + (i + 1)));
    }

    [Fact]
    public void PhotoSavesAPngAndBackReturnsToTheMainScreen()
    {
        PastFirstStart();
        Do("click PreArrow");
        Do("click PhotoBtn1");
        Wait(3);
        Assert.True(UIManager.HasPanel<PhotographPanel>());
        Assert.False(UIManager.HasPanel<MainPanel>());
        // The share image is written under the test's data folder.
        Assert.StartsWith(dataDir, Path.GetFullPath(Global.ShareImageName));
        byte[] png = File.ReadAllBytes(Global.ShareImageName);
        // The first two bytes are 0x89 and 'P', the start of the PNG signature.
        Assert.Equal(0x89, png[0]);
        Assert.Equal((byte)'P', png[1]);
        Do("click PhotographPanel/BackBtn");
        Assert.False(UIManager.HasPanel<PhotographPanel>());
        Assert.True(UIManager.HasPanel<MainPanel>());
        Assert.Contains("开始游戏", Text("StartBtn"));
    }

    [Fact]
    public void LoaderWaitsForEveryTable()
    {
        string[] tables = { "StuffInfo", "ClothInfo", "LevelInfo", "GiftInfo", "SignInfo", "Guide",
            "GameScoreInfo", "ClothDeleteInfo1", "SuitInfo", "ShopInfo", "Guide" };
        Assert.Equal(1, Load(tables));
        // Replacing the repeated Guide with a table that doesn't exist means the callback never
        // runs.
        tables[10] = "NoSuchTable";
        Assert.Equal(0, Load(tables));
    }

    static int Load(string[] tables)
    {
        int done = 0;
        TemplateLoader loader = new GameObject("Loader").AddComponent<TemplateLoader>();
        foreach (string t in tables)
        {
            loader.AddData(t);
        }
        loader.StartLoadResourceScriptObjects(() => done++);
        // The callback does not run during the start call itself; it runs only during the
        // half-second wait.
        Assert.Equal(0, done);
        Wait(0.5f);
        return done;
    }

    [Fact]
    public void GuideGroupStepsThroughItsRowsAndEndsGuiding()
    {
        PastFirstStart();
        Assert.False(Player.instance.guiding);
        // Group 3 shows two rows, and pressing Next on the last one closes the panel and ends
        // guiding.
        Player.instance.StartGuide(3);
        Wait(0.4f);
        Assert.True(Player.instance.guiding);
        Assert.Contains("本局结束啦", Text("GuidePanel/Content"));
        Do("click GuidePanel/NextBtn");
        Assert.Contains("背包", Text("GuidePanel/Content"));
        Assert.True(Player.instance.guiding);
        Do("click GuidePanel/NextBtn");
        Assert.False(UIManager.HasPanel<GuidePanel>());
        Assert.False(Player.instance.guiding);

        // Group 2 opens no panel and leaves guiding off.
        Player.instance.StartGuide(2);
        Wait(0.4f);
        Assert.False(UIManager.HasPanel<GuidePanel>());
        Assert.False(Player.instance.guiding);
    }
}
