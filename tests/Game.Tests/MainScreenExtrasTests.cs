/*
 * Tests that drive the started game with typed commands (Do, Host.Execute) and timed waits, then
 * read the result back from the scene, the panels, the coin count and the static flags and
 * counters of the ad, purchase and rating classes. The main-screen extras covered are the sound
 * switch, the countdown gift, the ad coin rewards, the review reward after a full board, the
 * marking panel and a start on the huawei channel. Tests switch ad, purchase and saved-setting
 * state directly (TJAds.noAd, TJIap.testPaid, PlayerPrefs) before the click that depends on it.
 * FillBoard and HuaweiRestart must come after the game has booted, since both act on the running
 * scene.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class MainScreenExtrasTests : GameTest
{
    /// <summary>
    /// False both when nothing of that name is found and when it is found but inactive somewhere up
    /// its hierarchy.
    /// </summary>
    static bool Active(string name)
    {
        GameObject g = GameObject.Find(name);
        return g != null && g.activeInHierarchy;
    }

    /// <summary>
    /// Only looping sources that are playing count as music, so a one-shot effect with loop off
    /// never makes this true.
    /// </summary>
    static bool MusicPlaying()
    {
        GameObject g = GameObject.Find("SoundManager");
        return g != null && g.GetComponents<AudioSource>().Any(s => s.loop && s.isPlaying);
    }

    static void CloseAward()
    {
        // Asserting the panel first makes a missing award fail here rather than as a failed click
        // on a button that isn't there.
        Assert.True(UIManager.HasPanel<AwardPanel>());
        Do("click AwardPanel/GiftPanel/CloseBtn");
    }

    /// <summary>The gift's deadline is a DateTime kept only in the component: moving it back stands for time passing.</summary>
    static void Elapse(CountDownGift gift, double seconds)
    {
        FieldInfo f = typeof(CountDownGift).GetField("CountDownTime", BindingFlags.NonPublic | BindingFlags.Instance);
        // The deadline moves earlier by the given seconds: a gift five minutes from ready becomes
        // ready now after Elapse(gift, 300), so its label reads 0:00. The short wait before
        // returning gives the game time to show the new label.
        f.SetValue(gift, ((DateTime)f.GetValue(gift)).AddSeconds(-seconds));
        Wait(0.1f);
    }

    /// <summary>Starts a round; unless it restores a saved full board, its first drop is the tutorial's lone tile
    /// on cell 3,6: fills every other cell through Grid with tiers by column (y mod 3: neighbours never match)
    /// and drops the tile. The board is full and the round over.</summary>
    static void FillBoard()
    {
        StartRound();
        // A restored full board leaves no empty cell, so the filling and the drop are skipped;
        // only a new player's board is still empty here.
        if (Grid.Empty.Count > 0)
        {
            Assert.True(NewPlayer.isNew);
            Grid last = Grid.Grids[3, 6];
            foreach (Grid g in Grid.Grids)
            {
                if (g != null && g != last)
                {
                    // Tier is Y mod 3 plus 1, so Y = 0, 1, 2, 3 give tiers 1, 2, 3, 1, and no two
                    // cells next to each other along Y share a tier.
                    g.SetSprite((Block.BlockType)(g.Y % 3 + 1));
                }
            }
            Vector3 p = last.transform.position;
            Do("drag Plan " + (int)p.x + " " + (int)(p.y - 150));
            Wait(2);
        }
        // The single drop must fill the last free cell and end the round with the settlement
        // panel.
        Assert.Empty(Grid.Empty);
        Assert.True(UIManager.HasPanel<SettlementPanel>());
    }

    [Fact]
    public void SoundSwitchesOffAndOnAndIsKeptAcrossRestartAndRounds()
    {
        PastFirstStart();
        Assert.True(MusicPlaying());
        Do("click SoundOn");
        Assert.True(Active("SoundOff"));
        Assert.False(Active("SoundOn"));
        Assert.False(MusicPlaying());
        Do("click SoundOff");
        Assert.True(Active("SoundOn"));
        Assert.True(MusicPlaying());
        // Sound is switched off again before the restart, so the off state has to come back from
        // saved data.
        Do("click SoundOn");
        Restart();
        Assert.True(Active("SoundOff"));
        Assert.False(MusicPlaying());
        PastFirstStart();
        StartRound();
        Assert.True(UIManager.HasPanel<GamePanel>());
        // Starting a round must not turn the music back on while sound is off.
        Assert.False(MusicPlaying());
    }

    [Fact]
    public void FreeCoinsFromGiftAdGiftAndLeavingCoinShop()
    {
        PastFirstStart();
        int coins = Coins;
        CountDownGift gift = GameObject.Find("CountDownGift").GetComponent<CountDownGift>();
        // Host.Execute returns the game's reply, so a refused click can be checked: the gift
        // cannot be claimed before its countdown ends.
        Assert.StartsWith("refused", Host.Execute("click CountDownGift"));
        Elapse(gift, 300);
        Assert.Contains("\"0:00\"", Text("CountDownGift"));
        Do("click CountDownGift");
        CloseAward();
        // The gift pays 30 coins.
        Assert.Equal(coins + 30, Coins);
        Assert.StartsWith("refused", Host.Execute("click CountDownGift"));
        // After a claim the countdown starts again from three minutes; 2:5x is also accepted
        // because some seconds may already have passed.
        Assert.Matches("\"(3:00|2:5\\d)\"", Text("CountDownGift"));

        Do("click CoinShopBtn");
        Do("click ShopPanel/CloseBtn");
        // Closing the coin shop offers the ad panel, and watching the ad pays 50 more (80 = 30 +
        // 50).
        Assert.True(Active("WatchAdPanel"));
        Do("click ADBtn");
        Assert.False(Active("WatchAdPanel"));
        CloseAward();
        Assert.Equal(coins + 80, Coins);

        PlayerPrefs.SetInt("SettlementPanel", 1);
        Do("click ShopBtn");
        Wait(2);
        Do("click WatchADForCoinBtn");
        CloseAward();
        // The shop's ad button pays another 50, for a total of 130.
        Assert.Equal(coins + 130, Coins);
    }

    [Fact]
    public void AdRewardsNeedTheAdAndPanelIsOfferedOnlyUnpaidWithAdTags()
    {
        PastFirstStart();
        int coins = Coins;
        // With noAd set the ad gives nothing, so the ad panel stays open, no award appears and the
        // coin count is unchanged.
        TJAds.noAd = true;
        Do("click CoinShopBtn");
        Do("click ShopPanel/CloseBtn");
        Do("click ADBtn");
        Assert.True(Active("WatchAdPanel"));
        Assert.False(UIManager.HasPanel<AwardPanel>());
        Do("click CloseADBtn");
        Assert.False(Active("WatchAdPanel"));
        PlayerPrefs.SetInt("SettlementPanel", 1);
        Do("click ShopBtn");
        Wait(2);
        Do("click WatchADForCoinBtn");
        Assert.False(UIManager.HasPanel<AwardPanel>());
        Assert.Equal(coins, Coins);

        // A paid purchase of the first coin pack adds 5000 coins, after which closing the shop no
        // longer offers the ad panel.
        TJIap.testPaid = true;
        Do("click CoinAddBtn2");
        Do("click coin0");
        CloseAward();
        Do("click ShopPanel/CloseBtn");
        Assert.False(Active("WatchAdPanel"));
        Assert.Equal(coins + 5000, Coins);

        // The tags are cleared while testPaid is still set, so the panel stays hidden with both
        // conditions unmet.
        TJAds.tags.Clear();
        Do("click CoinAddBtn2");
        Do("click ShopPanel/CloseBtn");
        Assert.False(Active("WatchAdPanel"));
    }

    [Fact]
    public void FullBoardReviewPaysTwoThousandAfterTenMinutes()
    {
        PastFirstStart();
        FillBoard();
        Assert.True(Active("CommitPanel"));
        Do("click CommitBtn");
        Assert.False(Active("CommitPanel"));
        // Confirming the review counts exactly one rating request.
        Assert.Equal(1, RateApp.rateCount);
        int coins = Coins;
        // The 2000-coin reward comes at ten minutes: nothing at 598 seconds, and paid by 600. The
        // restart shows it is saved and not paid a second time.
        Wait(598);
        Assert.Equal(coins, Coins);
        Wait(2);
        Assert.Equal(coins + 2000, Coins);
        Restart();
        Assert.Equal(coins + 2000, Coins);
    }

    [Fact]
    public void ReviewRewardLostToClosingIsPaidOnceAtNextStart()
    {
        PastFirstStart();
        FillBoard();
        Do("click CommitBtn");
        int coins = Coins;
        Wait(300);
        // Closing after 300 seconds pays the reward at the next start. A second restart after
        // another 600 seconds pays nothing more, and a later full board no longer asks for a
        // review.
        Restart();
        Assert.Equal(coins + 2000, Coins);
        Wait(600);
        Restart();
        Assert.Equal(coins + 2000, Coins);
        PastFirstStart();
        FillBoard();
        Assert.False(Active("CommitPanel"));
    }

    [Fact]
    public void ReviewCancelOnlyClosesAndAsksAgainNextFullBoard()
    {
        PastFirstStart();
        FillBoard();
        int coins = Coins;
        Do("click CancelCommitBtn");
        Assert.False(Active("CommitPanel"));
        // Cancelling requests no rating and earns no coins even after 601 seconds, and the next
        // full board asks again.
        Assert.Equal(0, RateApp.rateCount);
        Wait(601);
        Restart();
        Assert.Equal(coins, Coins);
        PastFirstStart();
        FillBoard();
        Assert.True(Active("CommitPanel"));
    }

    [Fact]
    public void MarkingPanelOpensAndClosesAndHuaweiStartRestoresNothing()
    {
        PastFirstStart();
        Do("click MarkingBtn1");
        Assert.True(UIManager.HasPanel<MarkingPanel>());
        Do("click MarkingPanel/CloseBtn");
        Assert.False(UIManager.HasPanel<MarkingPanel>());
        Do("click MarkingBtn1");
        Do("click MarkingPanel/CloseBtn");
        // Opening and closing the panel twice shows one normal ad.
        Assert.Equal(1, TJAds.normalCount);
        int coins = Coins;
        HuaweiRestart();
        Assert.Equal(coins, Coins);
        Assert.Empty(TJ.IAP.Api.consumed);
        PastFirstStart();
        Do("click MarkingBtn1");
        Do("click MarkingPanel/CloseBtn");
        Do("click MarkingBtn1");
        Do("click MarkingPanel/CloseBtn");
        // HuaweiRestart keeps the SDK state, so the count is still 1 after two more opens in the
        // new session.
        Assert.Equal(1, TJAds.normalCount);
    }

    [Fact]
    public void HuaweiStartRestoresAndConsumesAnUnconsumedPurchase()
    {
        int coins = Coins;
        TJ.IAP.Param bought = new TJ.IAP.Param();
        bought.product.name = "5000金币";
        TJ.IAP.Api.unconsumed.Add(bought);
        // The pending purchase is restored at boot: it pays 5000 coins, turns on ad removal and is
        // moved to the consumed list, compared element by element.
        HuaweiRestart();
        CloseAward();
        Assert.Equal(coins + 5000, Coins);
        Assert.True(Global.HasRemoveAd);
        Assert.Equal(new[] { bought }, TJ.IAP.Api.consumed);
    }

    /// <summary>Reopens the game on the same data with the store channel huawei (TJ_CHANNEL), keeping the SDK's state.</summary>
    void HuaweiRestart()
    {
        Engine.Reset();
        // The channel is set after the reset and before Boot, so the booting game sees huawei.
        TJApp.channel = "huawei";
        Host.Boot();
        Wait(5);
        // A main panel instance shows that boot reached the main screen within the five seconds
        // waited.
        Assert.NotNull(MainPanel.instance);
    }
}
