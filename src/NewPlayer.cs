using UnityEngine;

/// <summary>
/// The first round's tutorial: drop a tile on the cell the hand shows, rotate the next piece, drop it
/// where the hand shows. Done for good afterwards (PlayerPrefs "NewPlayer"). The bin, which would
/// re-roll the shown pieces, is hidden meanwhile.
/// </summary>
public static class NewPlayer
{
    public static bool isNew;
    public static bool canDrag = true;
    public static bool canRotate = true;
    public static bool isJiaoChengRotate;
    private static int step;

    /// <summary>
    /// Called once the round's pieces are rolled; the tutorial runs only in a new round.
    /// </summary>
    public static void Init(bool newRound)
    {
        isNew = newRound && PlayerPrefs.GetInt("NewPlayer", 0) == 0;
        step = 0;
        canDrag = true;
        canRotate = !isNew;
        isJiaoChengRotate = false;
        if (!isNew) return;
        RubbishBin.instance.gameObject.SetActive(false);
        SetPiece(3, Block.BlockType.x1, Block.BlockType.x1);
        EnableOnly(Grid.Grids[3, 6]);
        ShowHand();
    }

    public static void Next()
    {
        if (!isNew) return;
        step++;
        if (step == 1)
        {
            canDrag = false;
            canRotate = true;
            isJiaoChengRotate = true;
            SetPiece(2, Block.BlockType.x2, Block.BlockType.x3);
            EnableOnly(Grid.Grids[3, 4], Grid.Grids[4, 5]);
        }
        else if (step == 2)
        {
            canDrag = true;
            canRotate = false;
        }
        else
        {
            isNew = false;
            canRotate = true;
            EnableOnly();
            RubbishBin.instance.gameObject.SetActive(true);
            TipHand.instance.Hide();
            PlayerPrefs.SetInt("NewPlayer", 1);
        }
    }

    public static void OnDragStart()
    {
        if (isNew) TipHand.instance.Hide();
    }

    public static void OnDragEnd()
    {
        if (isNew) ShowHand();
    }

    static void ShowHand()
    {
        Vector3 plan = Plan.Plans[0].transform.position;
        if (step == 0)
            TipHand.instance.DoMove(plan, Grid.Grids[3, 6].transform.position, 2, true);
        else if (step == 1)
            TipHand.instance.DoMove(plan + new Vector3(60, -60, 0), plan, 1, true);
        else
            TipHand.instance.DoMove(plan, (Grid.Grids[3, 4].transform.position + Grid.Grids[4, 5].transform.position) / 2, 2, true);
    }

    static void SetPiece(int shape, Block.BlockType a, Block.BlockType b)
    {
        Plan plan = Plan.Plans[0];
        plan.node = Plan.GetPlanType(shape);
        plan.norblocks[0].SetType(a);
        plan.norblocks[1].SetType(b);
        plan.refresh();
    }

    /// <summary>
    /// Only the given cells take a drop; with none given every cell does.
    /// </summary>
    static void EnableOnly(params Grid[] cells)
    {
        foreach (Grid grid in Grid.Grids)
        {
            if (grid != null) grid.Enable = cells.Length == 0 || System.Array.IndexOf(cells, grid) >= 0;
        }
    }
}
