/*
 * Plays whole rounds on a board of 37 cells and checks merging, scoring, saving and resuming,
 * settlement, revive, the rubbish bin and band rewards. Each test enters through Round, which can
 * load a GridSave record built by Save and Full before the round starts. Piece then sets the tier
 * of the next piece and DropAt drags it onto a cell. The test then reads At and the game's
 * globals. CloseEndPrompts clears what comes up when a round ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// These are the six neighbours of (3, 6): the same column two steps up or down, and each side
    /// column one step up or down.
    /// </summary>
    static readonly int[,] Around = { { 3, 4 }, { 3, 8 }, { 2, 5 }, { 2, 7 }, { 4, 5 }, { 4, 7 } };

    /// <summary>The "GridSave" record: score, then one tier a cell (by the board's order) from tier(x, y).</summary>
    static string Save(int score, Func<int, int, int> tier)
    {
        string cells = string.Empty;
        // Cells are walked column by column in record order; column x holds y from |x − 3| to 12 −
        // |x − 3| in steps of two, so the columns hold 4, 5, 6, 7, 6, 5 and 4 cells, 37 in all.
        for (int x = 0; x < 7; x++)
            for (int y = Math.Abs(x - 3); y <= 12 - Math.Abs(x - 3); y += 2)
                cells += tier(x, y);
        // Tiers are appended as bare digits, so tier must return 0..9 to keep one character per
        // cell; 0 leaves the cell empty.
        return score + ";3;0;" + cells;
    }

    /// <summary>Tiers 4..6 with no two neighbours alike, except the cells left empty.</summary>
    static int Full(int x, int y, params int[] empty)
    {
        for (int i = 0; i < empty.Length; i += 2)
            if (empty[i] == x && empty[i + 1] == y) return 0;
        // On board cells y + x − 1 is even, so the halving is exact. For (3, 6) this gives 4 + (3
        // + 4) % 3 = 5, while its neighbours (3, 4) and (2, 5) get 4 and 6.
        return 4 + (x + (y + x - 1) / 2) % 3;
    }

    /// <summary>Past the first start, into a round (tutorial done unless asked for), on the given save.</summary>
    static void Round(string save = null, bool tutorial = false)
    {
        PastFirstStart();
        // Both prefs are written before StartRound reads them; with a null save the stored
        // GridSave is kept, which is how Round() resumes a round after Restart.
        if (!tutorial) PlayerPrefs.SetInt("NewPlayer", 1);
        if (save != null) PlayerPrefs.SetString("GridSave", save);
        StartRound();
        Assert.NotNull(Panel<GamePanel>());
    }

    /// <summary>Drags the piece so that its first tile lands on cell (x, y); the piece rides 150 px above the finger.</summary>
    static void DropAt(int x, int y)
    {
        Plan p = Plan.Plans[0];
        // The first tile's offset is taken off the target, so the piece's origin is aimed where
        // that tile lands on the cell.
        Vector3 c = Grid.Grids[x, y].transform.position - (p.blocks[0].transform.position - p.transform.position);
        // Invariant formatting keeps '.' as the decimal point whatever the culture; y is lowered
        // by 150 to make up for the lift.
        Do(FormattableString.Invariant($"drag Plan {c.x} {c.y - 150}"));
        Wait(3);
    }

    /// <summary>Makes the piece one tile of the tier, the way the tutorial sets its pieces.</summary>
    static void Piece(Block.BlockType t)
    {
        Plan p = Plan.Plans[0];
        // Plan type 3 with both normal blocks set gives a one-tile piece: a drop fills a single
        // cell, taking the board from 37 empty cells to 36.
        p.node = Plan.GetPlanType(3);
        p.norblocks[0].SetType(t);
        p.norblocks[1].SetType(t);
        p.refresh();
    }

    static Block.BlockType At(int x, int y)
    {
        return Grid.Grids[x, y].blockType;
    }

    static void CloseEndPrompts()
    {
        // The commit prompt is cancelled only when it is open, then any guide is cleared.
        if (Commit.instance.CommitPanel.activeSelf) Do("click CancelCommitBtn");
        PastGuide();
    }

    [Fact]
    public void PlayTutorialDropRotateDropThenMergesChain()
    {
        Round(tutorial: true);
        Grid.Grids[4, 7].SetSprite(Block.BlockType.x2);
        Grid.Grids[5, 4].SetSprite(Block.BlockType.x2);
        Grid.Grids[4, 3].SetSprite(Block.BlockType.x3);
        Assert.False(RubbishBin.instance.gameObject.activeSelf);
        DropAt(3, 6);
        Assert.Equal(Block.BlockType.x1, At(3, 6));
        // Tapping turns the piece so that its x3 tile comes first, and DropAt then aims that tile
        // at (3, 4).
        Do("tap Plan");
        Wait(1);
        Assert.Equal(Block.BlockType.x3, Plan.Plans[0].blocks[0].blockType);
        DropAt(3, 4);
        // x2 ×3 at (4,5) scores 6 and becomes x3, which joins (3,4) and (4,3): 9 more, x4
        Assert.Equal(15, Global.Score);
        Assert.Equal(Block.BlockType.x4, At(4, 5));
        Assert.True(new[] { At(3, 4), At(4, 3), At(4, 7), At(5, 4) }.All(t => t == Block.BlockType.none));
        Assert.Contains("\"15\"", Text("ScoreText"));
        // Ending the tutorial writes the same NewPlayer value that Round writes to skip it.
        Assert.Equal(1, PlayerPrefs.GetInt("NewPlayer"));
        Assert.True(RubbishBin.instance.gameObject.activeSelf);
    }

    [Fact]
    public void BackSavesAndResumesOrGivesUpIntoSettlementAndMainMenu()
    {
        Round(Save(20, (x, y) => x == 3 && y == 6 ? 4 : 0));
        Do("click back");
        // Yes leaves for the main menu but keeps the round; after Restart, the plain Round() gets
        // back score 20 and the x4 tile.
        Do("click Dialog/YesBtn");
        Wait(1.5f);
        Assert.True(UIManager.HasPanel<MainPanel>());
        Restart();
        Round();
        Assert.Equal(20, Global.Score);
        Assert.Equal(Block.BlockType.x4, At(3, 6));
        Do("click back");
        Do("click Dialog/NoBtn");
        CloseEndPrompts();
        Assert.True(UIManager.HasPanel<SettlementPanel>());
        Do("click MainBtn");
        Wait(1.5f);
        Assert.True(UIManager.HasPanel<MainPanel>());
        // Giving up at 20 points pays 4 coins, a fifth of the score, as 1000 pays 200 in the
        // settlement test.
        Assert.Equal(4, Coins);
        PastFirstStart();
        StartRound();
        Assert.Equal(37, Grid.Empty.Count);
        Do("click back");
        Do("click Dialog/NoBtn");
        CloseEndPrompts();
        Do("click RestartBtn");
        Piece(Block.BlockType.x2);
        DropAt(2, 5);
        // After the settlement's restart, back skips the dialog, and the placed tile is still
        // resumed below.
        Do("click back");
        Assert.True(UIManager.HasPanel<MainPanel>());
        Restart();
        Round();
        Assert.Equal(Block.BlockType.x2, At(2, 5));
        Assert.Equal(36, Grid.Empty.Count);
    }

    [Fact]
    public void RubbishBinSpendsChargesThenAdRefillsThenUnpaidPurchaseGivesNothing()
    {
        Round();
        for (int i = 3; i > 0; i--)
        {
            Do("click RubbishBin/Get");
            Assert.Equal(i - 1, RubbishBin.BinCount);
        }
        Assert.Contains("看广告恢复1个", Text("RubbishBin/Number"));
        // Six times over, the empty bin is refilled to one charge by an ad and then spent again.
        for (int i = 1; i <= 6; i++)
        {
            Do("click RubbishBin/Get");
            Assert.Equal(1, RubbishBin.BinCount);
            Do("click RubbishBin/Get");
        }
        // After the sixth ad refill the offer becomes the paid one; an unpaid purchase leaves the
        // bin empty and ads on.
        Assert.Contains("1元恢复10个", Text("RubbishBin/Number"));
        Do("click RubbishBin/Get");
        Assert.Equal(0, RubbishBin.BinCount);
        Assert.False(Player.instance.NoAD);
    }

    [Fact]
    public void FullBoardSettlementPaysScoreCoinsExpMaterialsThenPlaysAgain()
    {
        PlayerPrefs.SetString("ownedMaterial", "{\"keys\":[106],\"values\":[2]}");
        PlayerPrefs.SetInt("SettlementPanel", 1);
        // The board is full at 995 points except (6, 5), with no two neighbours alike; the 5 added
        // next makes 1000, and the drop onto the last cell ends the round.
        Round(Save(995, (x, y) => Full(x, y, 6, 5)));
        Global.AddScore(5);
        DropAt(6, 5);
        Assert.True(Commit.instance.CommitPanel.activeSelf);
        CloseEndPrompts();
        GameObject panel = Panel<SettlementPanel>().gameObject;
        // Each digit is its own Text, so they are sorted by x to read the number left to right.
        var digits = panel.FindChild("Score").GetComponentsInChildren<Text>().OrderBy(t => t.transform.position.x);
        Assert.Equal("1000", string.Concat(digits.Select(t => t.text)));
        Assert.Contains("+200", Text("CoinAddText"));
        Assert.Contains("\"2\"", Text("Text6"));
        // A new best score shows the record; going on brings up its share button.
        Do("click GoOn");
        Wait(1);
        Assert.NotNull(GameObject.Find("ShareHighScore"));
        Do("click RestartBtn");
        Assert.False(UIManager.HasPanel<SettlementPanel>());
        Assert.Equal(200, Coins);
        Assert.Equal(2, Player.instance.MaxLevel);
        Assert.Equal(2, Player.instance.items["106"]);
        Assert.Equal(0, Global.Score);
        Assert.Equal(37, Grid.Empty.Count);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReviveByCoinsRefusedBelow50OrByAdFreesCells(bool coins)
    {
        // Ads are off for the coin case and on for the ad case. In the coin case, 0 coins is
        // refused first and the revive goes through once 50 are added.
        TJCfg.adOpen = !coins;
        PlayerPrefs.SetInt("revievcount", 1);
        Round(Save(100, (x, y) => Full(x, y, 6, 5)));
        DropAt(6, 5);
        CloseEndPrompts();
        if (coins)
        {
            Do("click CoinReviveBtn");
            Assert.True(UIManager.HasPanel<SettlementPanel>());
            Assert.Contains("金币不足", Text("promptText"));
            Player.instance.AddCoin(50);
            Wait(2);
        }
        Do(coins ? "click CoinReviveBtn" : "click VideoReviveBtn");
        // Either revive closes the settlement, and the coin revive spends all 50 coins. The board
        // comes back with 12 empty cells and the score kept.
        Assert.False(UIManager.HasPanel<SettlementPanel>());
        Assert.Equal(0, Coins);
        Assert.Equal(12, Grid.Empty.Count);
        Assert.Equal(100, Global.Score);
        Assert.Equal(Vector3.one, Plan.Plans[0].transform.localScale);
    }

    [Fact]
    public void BandRewardOffersDoubleByAdAndRemoveAdsAnswersUnpaid()
    {
        // Tier 1 sits at (2, 5) and (2, 7) and tier 2 at (3, 4) and (3, 8), all of them neighbours
        // of (3, 6).
        Round(Save(49, (x, y) => x == 2 && (y == 5 || y == 7) ? 1 : x == 3 && (y == 4 || y == 8) ? 2 : 0));
        Piece(Block.BlockType.x1);
        DropAt(3, 6);
        // 49 + 3 passes the 50 target; the x2 that follows scores 6 more before the double is taken
        Assert.Equal(58, Global.Score);
        Assert.Contains("已获得", Text("Slot1"));
        GamePanel game = Panel<GamePanel>();
        int got = Assert.Single(game.ownedMaterial).Value;
        Assert.True(GameObject.Find("DoubleReward") != null);
        Do("click DoubleBtn");
        // Taking the double doubles the one material's count and removes the offer.
        Assert.Equal(2 * got, game.ownedMaterial.Values.Single());
        Assert.Null(GameObject.Find("DoubleReward"));
        Do("click RomoteAdButton");
        Do("click RemoveAdYesBtn");
        Assert.Null(GameObject.Find("RemoteAdDialog"));
        Assert.False(Player.instance.NoAD || Global.HasRemoveAd);
        Assert.NotNull(GameObject.Find("RomoteAdButton"));
    }

    [Fact]
    public void AResumedBandWhoseFirstPointIsGotRewardsTheSecondInItsSlot()
    {
        // A GridSave record written out by hand in Save's layout, resumed at 145 points; the two
        // drops raise the score to 154.
        Round("145;2;0;5555555225551055550555555555555555555");
        Piece(Block.BlockType.x1);
        DropAt(3, 6);
        Piece(Block.BlockType.x1);
        DropAt(2, 9);
        Assert.Equal(154, Global.Score);
        Assert.Contains("已获得", Text("Slot2"));
        Assert.True(GameObject.Find("DoubleReward") != null);
        Sprite slot2 = GameObject.Find("Slot2").FindChild<Image>("stuff2").sprite;
        Assert.Same(slot2, StuffTip.instance.Stuff2.GetComponent<Image>().sprite);
    }

    [Theory]
    [InlineData(5000, false)]
    [InlineData(5001, true)]
    public void QueenSetOnlyAboveTheScoreItNames(int best, bool given)
    {
        Round(Save(145, (x, y) => 0));
        Global.MaxScore = best;
        Do("click GetCloth");
        Assert.Contains(given ? "恭喜获得了女皇套装" : "最高分达到5000分可以领取", Text("GetClothInfo"));
        // Cloth 10301 is refused at 5000 and given at 5001, so the best score must be above the
        // named one.
        Assert.Equal(given, Player.instance.allClothes.Contains(10301));
    }

    [Fact]
    public void MergeTakesSameTierThroughSixNeighboursScoringTilesTimesTier()
    {
        Round();
        for (int i = 0; i < 6; i++) Grid.Grids[Around[i, 0], Around[i, 1]].SetSprite(Block.BlockType.x2);
        Grid.Grids[3, 2].SetSprite(Block.BlockType.x2);
        Grid.Grids[5, 2].SetSprite(Block.BlockType.x2);
        Piece(Block.BlockType.x2);
        DropAt(3, 6);
        // Eight connected x2 tiles count: the six neighbours, the dropped tile and (3, 2), which
        // is reached through (3, 4). That makes 8 × 2 = 16. (5, 2) touches none of them.
        Assert.Equal(16, Global.Score);
        Assert.Equal(Block.BlockType.x3, At(3, 6));
        Assert.Equal(Block.BlockType.none, At(3, 2));
        Assert.Equal(Block.BlockType.x2, At(5, 2));
    }

    [Fact]
    public void MergePastX7BlastsTheSixNeighbours()
    {
        Round();
        int[] tiers = { 3, 5, 7, 7, 1, 2 };
        // In Around's order, x7 falls at (2, 5) and (2, 7). (1, 6) touches both of them but is not
        // a neighbour of (3, 6).
        for (int i = 0; i < 6; i++) Grid.Grids[Around[i, 0], Around[i, 1]].SetSprite((Block.BlockType)tiers[i]);
        Grid.Grids[1, 6].SetSprite(Block.BlockType.x4);
        Piece(Block.BlockType.x7);
        DropAt(3, 6);
        // 3 × 7 for the merge, then each blasted tile twice its tier: 2 × (3 + 5 + 1 + 2)
        Assert.Equal(43, Global.Score);
        Assert.Equal(Block.BlockType.none, At(3, 6));
        for (int i = 0; i < 6; i++) Assert.Equal(Block.BlockType.none, At(Around[i, 0], Around[i, 1]));
        // The blast clears only the ring around the dropped cell, so (1, 6) keeps its x4.
        Assert.Equal(Block.BlockType.x4, At(1, 6));
        Assert.Equal(1, Global.Star);
        Assert.Equal(1, Panel<GamePanel>().superStuffCount);
    }

    [Theory]
    [InlineData(3100, "2650", "3100")]
    [InlineData(4900, "4300", "4900")]
    public void BandsPast3100AreMadeIn900PointSteps(int score, string first, string last)
    {
        Round(Save(score, (x, y) => 0));
        Assert.Contains("\"" + first + "\"", Text("stuff1"));
        Assert.Contains("\"" + last + "\"", Text("stuff3"));
    }

    [Fact]
    public void FullBoardEndsTheFirstRoundWithItsRevive()
    {
        Round();
        // Grid.Grids holds null where no cell lies. Every other cell except (3, 6) and (0, 3) gets
        // a tier from Full.
        foreach (Grid g in Grid.Grids)
        {
            if (g != null && !(g.X == 3 && g.Y == 6) && !(g.X == 0 && g.Y == 3))
                g.SetSprite((Block.BlockType)Full(g.X, g.Y));
        }
        Piece(Block.BlockType.x1);
        DropAt(3, 6);
        Assert.False(UIManager.HasPanel<SettlementPanel>());
        Assert.Equal(Vector3.one, Plan.Plans[0].transform.localScale);
        Piece(Block.BlockType.x1);
        // The neighbours of (0, 3) hold 6, 6 and 4, so the x1 fills the board and the round ends.
        DropAt(0, 3);
        Assert.True(UIManager.HasPanel<SettlementPanel>());
        Assert.True(Commit.instance.CommitPanel.activeSelf);
        Assert.NotNull(GameObject.Find("VideoReviveBtn"));
        Assert.Equal(Vector3.zero, Plan.Plans[0].transform.localScale);
    }
}
