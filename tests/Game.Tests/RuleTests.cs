/*
 * Checks rules that several screens rely on: the click shortcut guard, one live instance per
 * panel, won materials kept across a restart, time text, loading of the ten tables, the player's
 * save, crafting costs, forced material picks and experience levels. GameTest cases reach the main
 * menu through PastFirstStart and reload saved state with Restart. TableRuleTests builds a cloth
 * table from XML text with no running game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityPlayer;
using UnityEngine;
using Xunit;

/// <summary>The rules the screens rest on: buttons, panels, the round's material save, tables, the player's save.</summary>
public class RuleTests : GameTest
{
    static SliderControl Scroll()
    {
        return MainPanel.instance.gameObject.FindChild<SliderControl>("Scroll View");
    }

    [Fact]
    public void ASecondClickWithinShortcutTimeIsIgnoredAndOneAfterItRuns()
    {
        PastFirstStart();
        Do("click NextArrow");
        Assert.Equal(1f, Scroll().mTargetValue);
        // Both taps answer "clicked", so only the scroll target shows that the second one, inside
        // the shortcut time, was dropped: it moves by 0.5 once, not twice.
        Assert.StartsWith("clicked", Host.Execute("click PreArrow"));
        Assert.StartsWith("clicked", Host.Execute("click PreArrow"));
        Assert.Equal(0.5f, Scroll().mTargetValue);
        // After 0.4 s a click runs again.
        Wait(0.4f);
        Do("click PreArrow");
        Assert.Equal(0f, Scroll().mTargetValue);
    }

    [Fact]
    public void CreatePanelReusesALivePanelAndHidePanelDestroysIt()
    {
        PastFirstStart();
        Do("click SignInBtn");
        SignInPanel first = Panel<SignInPanel>();
        // Asking for an open panel returns the same instance, and the canvas holds only one child
        // with its name.
        Assert.Same(first, UIManager.CreatePanel<SignInPanel>());
        Assert.Single(UICanvas.instance.transform.Cast<Transform>(), t => t.name == "SignInPanel");
        UIManager.HidePanel(first);
        // Unity destroys objects at the end of the frame, so the wait comes first; first == null
        // uses Unity's equality, which is true once an object is destroyed.
        Wait(0.1f);
        Assert.True(first == null);
        Assert.False(UIManager.HasPanel<SignInPanel>());
        Assert.DoesNotContain(first, UIManager.topPanels);
        Do("click SignInBtn");
        Assert.NotSame(first, Panel<SignInPanel>());
    }

    [Fact]
    public void TheRoundsMaterialsSurviveASaveAndReload()
    {
        PastFirstStart();
        StartRound();
        Global.AddScore(50);
        Global.AddScore(100);
        // This snapshot is taken before Restart and compared with the reloaded round's materials,
        // sorted by key because dictionary order is not fixed.
        var won = new Dictionary<int, int>(GamePanel.instance.ownedMaterial);
        Assert.NotEmpty(won);
        Restart();
        PastFirstStart();
        StartRound();
        Assert.Equal(won.OrderBy(p => p.Key), GamePanel.instance.ownedMaterial.OrderBy(p => p.Key));
    }

    [Theory]
    [InlineData(125, "2:05")]
    [InlineData(-3, "0:00")]
    public void TimeFormatWithoutHourIsMinutesAndTwoDigitSeconds(int seconds, string text)
    {
        // 125 s gives 2:05, and a negative count shows as 0:00.
        Assert.Equal(text, UtilTools.TimeFormatWithoutHour(seconds));
    }

    [Fact]
    public void AllTenTablesLoadAndTheByLevelMapsHoldWhatTheShopPagesRead()
    {
        // Clearing the cache makes Init load every table again; its callback sets done, which is
        // checked after half a second.
        TemplateManager.TemplateDataDic.Clear();
        bool done = false;
        TemplateManager.Init(() => done = true);
        Wait(0.5f);
        Assert.True(done);
        Assert.Equal(10, TemplateManager.TemplateDataDic.Count);
        Assert.All(TemplateManager.TemplateDataDic.Values, t => Assert.False(((TemplateData)t).isEmpty()));
        ClothInfoData clothes = TemplateManager.GetTemplateData<ClothInfoData>();
        SuitInfoData suits = TemplateManager.GetTemplateData<SuitInfoData>();
        for (int level = 1; level <= 5; level++)
        {
            List<ClothInfo> page = clothes.femaleCloth[level];
            // Each level's page holds exactly the female clothes of that level and covers the
            // types 0 to 7. Every cloth of that level's female suits is on it.
            Assert.Equal(clothes.data.Count(c => c.Gender == (int)Gender.FEMALE && c.Level == level), page.Count);
            Assert.All(page, c => Assert.Equal(level, c.Level));
            Assert.Equal(Enumerable.Range(0, 8), page.Select(c => c.Type).Distinct().OrderBy(t => t));
            Assert.NotEmpty(suits.femaleSuit[level]);
            Assert.All(suits.femaleSuit[level].SelectMany(s => s.clothes), id => Assert.Contains(clothes.GetTemplate(id), page));
        }
    }

    [Fact]
    public void ARestartKeepsCoinsBagClothesWearingAndCrafting()
    {
        PastFirstStart();
        Player p = Player.instance;
        p.AddCoin(500);
        p.AddItem("101", 5);
        p.AddItem("103", 4);
        p.GetCloth(10001);
        p.female.ChangeCloth(ClothType.Dress, 10001);
        ClothInfo shoes = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(10007);
        p.CostItem(shoes, null);
        System.DateTime done = p.doingClothes[10007];
        Assert.InRange(p.GetTime(10007), 1, shoes.MakeTime);
        Assert.True(File.Exists(Path.Combine(dataDir, "CSData.dat")));
        // A save that can't be serialized leaves the last one in place.
        SaveLoad.SaveData(p, typeof(CSData));
        Restart();
        p = Player.instance;
        // The shoes cost 100 of the 500 coins, 3 of the five 101 and all four 103, and the restart
        // keeps what is left along with the crafting finish time.
        Assert.Equal(400, p.GetCoinInt());
        Assert.Contains("400", Text("CoinAddBtn1"));
        Assert.Equal(2, p.items["101"]);
        Assert.Equal(0, p.items["103"]);
        Assert.Contains(10001, p.allClothes);
        Assert.Equal(10001, p.female.wearing[(int)ClothType.Dress]);
        Assert.Equal(10002, p.female.wearing[(int)ClothType.Hair]);
        Assert.Equal(done, p.doingClothes[10007]);
    }

    [Fact]
    public void CraftingNeedsTheMaterialsAndCoinsAndSpendsExactlyThem()
    {
        PastFirstStart();
        Player p = Player.instance;
        ClothInfo bow = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(10008);
        int started = 0;
        p.AddItem("102", 4);
        p.AddItem("104", 4);
        p.AddCoin(80);
        StuffHelper.clothID = 10008;
        Assert.Equal(new Dictionary<int, int> { { 100, 2 } }, p.GetNecessaryMa());
        p.CostItem(bow, () => started++);
        p.AddItem("100", 2);
        // 79 coins is one short of the bow's 80, so this try is refused and starts nothing.
        p.CostCoin(1);
        p.CostItem(bow, () => started++);
        Assert.Equal(0, started);
        Assert.Empty(p.doingClothes);
        Assert.Equal(79, p.GetCoinInt());
        p.AddCoin(6);
        // With 85 coins the first try spends 80 and the materials, leaving 5; the second try is
        // refused because the materials are gone.
        p.CostItem(bow, () => started++);
        p.CostItem(bow, () => started++);
        Assert.Equal(1, started);
        Assert.Equal(5, p.GetCoinInt());
        Assert.Equal(new[] { 1, 0, 0 }, new[] { "102", "104", "100" }.Select(id => p.items[id]));
        Assert.InRange(p.GetTime(10008), 1, bow.MakeTime);
        // The ad route starts crafting 10006 without spending coins.
        p.WatchAdGetItem(TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(10006), () => started++);
        Assert.Equal(2, started);
        Assert.Equal(new[] { 10006, 10008 }, p.doingClothes.Keys.OrderBy(id => id));
        Assert.Equal(5, p.GetCoinInt());
    }

    [Fact]
    public void ANeedMetExactlyLeavesTheMaterialOutOfTheForcedPicks()
    {
        PastFirstStart();
        Player.instance.AddItem("102", 3);
        StuffHelper.clothID = 10008;
        StuffHelper.SetNecessary();
        StuffHelper.RemoveNecessaryMa(100, 2);
        for (int i = 0; i < 20; i++)
        {
            int[] picks = StuffHelper.RandomThreeMaterials();
            // The picks are random, so twenty draws are taken; slots 0 and 2 must be 4 each time.
            Assert.Equal(new[] { 4, 4 }, new[] { picks[0], picks[2] });
        }
    }

    [Fact]
    public void ExpPastTheMaximumRaisesTheLevelAndStopsAtFive()
    {
        PastFirstStart();
        Player p = Player.instance;
        // 150 exp at level 1 gives level 2 with 50 left, so level 1 needs 100.
        p.Exp += 150;
        Assert.Equal(new[] { 2, 50 }, new[] { p.MaxLevel, p.Exp });
        Assert.True(p.levelUp);
        // Any surplus stops the level at 5, which the save keeps and ExpText shows as MAX.
        p.Exp += 100000;
        Assert.Equal(5, p.MaxLevel);
        Restart();
        Assert.Equal(5, Player.instance.MaxLevel);
        Assert.Contains("MAX", Text("ExpText"));
    }
}

/// <summary>Table rules that need no game: a new table built from text.</summary>
public class TableRuleTests
{
    [Fact]
    public void ADuplicatedKeyKeepsTheFirstRow()
    {
        ClothInfoData table = ScriptableObject.CreateInstance<ClothInfoData>();
        table.BuildString("<ArrayOfClothInfo>"
            + "<ClothInfo><ID>1</ID><Name>A</Name><Level>1</Level></ClothInfo>"
            + "<ClothInfo><ID>1</ID><Name>B</Name><Level>2</Level></ClothInfo>"
            + "<ClothInfo><ID>2</ID><Name>C</Name><Level>1</Level></ClothInfo></ArrayOfClothInfo>");
        // The duplicate ID 1 keeps row A; B was the only level-2 row, so level 2 maps to an empty
        // list.
        table.Init();
        Assert.Equal("A", table.GetTemplate(1).Name);
        Assert.Equal(new[] { "A", "C" }, table.femaleCloth[1].Select(c => c.Name).OrderBy(n => n));
        Assert.Empty(table.femaleCloth[2]);
        // Unity keeps objects made with CreateInstance until they are destroyed.
        Object.DestroyImmediate(table);
    }
}
