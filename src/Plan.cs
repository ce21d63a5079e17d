/*
 * Drives the player's one- or two-cell piece: it rolls block types and a shape, lays the blocks
 * out under its own transform, follows the pointer while dragged, and on drop checks whether every
 * block lands on a free, enabled cell. A successful drop paints the cells, moves any carried
 * material onto the board, and runs merge chains through checkMerge, whose group size and upgrade
 * decide the score and, past the top type, a clear of six nearby cells. The node offsets are
 * shared by layout, fitting checks and placement, and reverse plus the blocks/norblocks swap keep
 * blocks[0] on the anchor offset after each rotation. CheckOver then either rolls a new piece
 * through Reflash or, with no empty cell left, saves and starts settlement.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Plan : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {

    public GameObject bgCircle;
    /// <summary>
    /// Row 0 sets where blocks[0] is centred in the layout; each later row i is the (X, Y) grid
    /// offset of blocks[i] from the cell under blocks[0]. A single row means a single block.
    /// </summary>
    public int[,] node;
    /// <summary>
    /// Order used for placement: blocks[i] pairs with node row i, and the two entries are swapped
    /// on rotation.
    /// </summary>
    public Block[] blocks;
    /// <summary>
    /// Fixed creation order of the two block objects; blocks is rebuilt from it, so a swap can be
    /// undone.
    /// </summary>
    public Block[] norblocks;
    /// <summary>
    /// True after an odd number of rotations; while it is set, layout mirrors the offsets and swaps
    /// the blocks.
    /// </summary>
    private bool reverse;
    /// <summary>
    /// Set when node has a single row; EnableCount and Rotate then treat the piece as one block.
    /// </summary>
    private bool only;
    private bool full;
    private bool drag;
    /// <summary>
    /// Accumulated target rotation, turned by a further -180 degrees about Z on each tap, so
    /// successive taps tween to -180, -360 and so on.
    /// </summary>
    private Quaternion endRotation = Quaternion.identity;
    /// <summary>
    /// Awake clears this list before adding, so it holds only the most recently awakened piece,
    /// which RubbishBin reads as Plans[0].
    /// </summary>
    public static List<Plan> Plans = new List<Plan>();
    public static bool hasMaterial = false;
    public static bool blockHasMaterial = false;
    /// <summary>
    /// Index into blocks of the block carrying the material; it must be 0 or 1 whenever hasMaterial
    /// is true, and Rotate flips it so it stays on the same block object.
    /// </summary>
    public static int materialBlock = -1;
    private bool isTwoSame;
    public static int materialIndex;
    /// <summary>
    /// Counts material rolls; EmergeStuff2 acts when it reaches a multiple of 12, and CheckMerge
    /// resets it to 1 once a material is placed.
    /// </summary>
    private int count = 1;

    /// <summary>
    /// Block lit when both types match; CheckMerge starts the single merge chain from its cell.
    /// </summary>
    private Block lightonBlock;

    /// <summary>
    /// Each flag keeps one merge chain running in CheckMerge; checkMerge clears it when no group
    /// forms or when the upgrade passes x7.
    /// </summary>
    private bool mergeA = false;
    private bool mergeB = false;

    /// <summary>
    /// Set by CheckMerge before its first yield, so OnEndDrag can read the drop result right after
    /// starting it.
    /// </summary>
    private bool isCollide = false;

    private void Awake() {
        // Because the list is cleared first, a second Plan awakening replaces the first in Plans
        // rather than joining it.
        if (Plans.Count > 0) {
            Plans.Clear();
        }

        Plans.Add(this);
        blocks = new Block[2];
        norblocks = new Block[2];
        // Both block objects are created once here and are only reordered, hidden or shown later;
        // norblocks keeps their original order.
        for (int i = 0; i < 2; i++) {
            blocks[i] = Instantiate(Block.PREFAB).GetComponent<Block>();
            blocks[i].transform.SetParent(transform, false);
            blocks[i].plan = this;
            norblocks[i] = blocks[i];
        }
    }

    void Start() {
    }

    public void EmergeStuff(object[] args) {
        // Each call advances count; once count passes 30, outside the new-player flow and while no
        // material is pending, a material index is picked. Only materialIndex is written here;
        // hasMaterial is left as it is.
        count++;
        if (count > 30 && !NewPlayer.isNew && !Plan.hasMaterial) {
            RandomSetStuff(LevelPanel.level, out materialIndex);
        }
    }

    public void EmergeStuff2(object[] args) {
        count++;
        // Picks a material index on every twelfth value of count; for example, the 11th call after
        // a reset to 1 brings count to 12.
        if (count % 12 == 0 && !NewPlayer.isNew && !Plan.hasMaterial) {
            RandomSetStuff(LevelPanel.level, out materialIndex);
        }
    }

    public void NewPlayerSetStuff() {
        RandomSetStuff(LevelPanel.level, out materialIndex);
    }


    // Update is called once per frame 
    void Update() {
        // The pointer target is raised by 150 units times the canvas scale, so the piece sits the
        // same canvas distance above the pointer at any screen size. Lerping by 0.3 closes 30% of
        // the remaining gap each frame.
        if (drag) {
            //Lerp, cube 飞到鼠标处
            transform.position = Vector3.Lerp(transform.position, Input.mousePosition + Vector3.up * 150 * UICanvas.instance.transform.localScale.y, 0.3f);
        }
    }

    /// <summary>
    /// Shapes as node tables. Case 0 puts the partner at Y+2, which the layout places one block
    /// width to the side. Cases 1 and 2 put it one row down and half a width left or right. Any
    /// other n gives a single zero row, which is a lone block.
    /// </summary>
    public static int[,] GetPlanType(int n) {
        switch (n) {
            default:
                return new int[1, 2];
            case 0:
                return new int[,] { { 0, -2 }, { 0, 2 } };
            case 1:
                return new int[,] { { -1, 1 }, { 1, -1 } };
            case 2:
                return new int[,] { { -1, -1 }, { 1, 1 } };
        }
    }

    private int RandomBlockType() {
        // Returns a type from 1 to maxLen, with lower types more likely, or returns 7 on a 3% roll
        // once Global.MaxType is above 7. Otherwise maxLen is capped at 6, so 7 never comes from
        // the weighted draw.
        int maxLen = Global.MaxType - 1;
        if (maxLen > 6) {
            if (Random.value <= 0.03f) {
                return 7;
            } else {
                maxLen = 6;
            }
        }

        // The weights start equal; ranges[i] stands for type maxLen - i, so index 0 is the highest
        // type.
        float[] ranges = new float[maxLen];
        for (int i = 0; i < maxLen; i++) {
            ranges[i] = 100f / maxLen;
        }

        //调整概率
        for (int i = 0; i < maxLen / 2; i++) {//int类型运算得出0，记得转换成float类型
            // Moves weight from the high types to the low ones, more at the ends. With maxLen 6
            // each weight starts at 16.67; steps of 7.5, 5 and 2.5 give types 6 down to 1 the
            // weights 9.17, 11.67, 14.17, 19.17, 21.67 and 24.17, which still sum to 100. With an
            // odd maxLen the middle weight is left unchanged.
            float t = (ranges[i] * (maxLen / 2 - i) * 0.15f);
            ranges[i] -= t;
            ranges[maxLen - 1 - i] += t;
        }

        // Walks the running sum of the weights and returns the type whose band holds the roll.
        float roll = Random.value * 100;
        for (int i = 0; i < maxLen; i++) {
            float r = 0;
            for (int j = 0; j <= i; j++) {
                r += ranges[j];
            }
            if (roll < r) {
                return maxLen - i;
            }
        }
        // Reached when no band holds the roll, for example a roll of exactly 100, or a maxLen of
        // 0.
        return 1;
    }

    /// <summary>
    /// Re-lays out the current node and block types without rolling new ones, popping the piece in
    /// over 0.5 s; Reflash does the same work after rolling types, shape and material.
    /// </summary>
    public void refresh() {
        transform.DOScale(Vector3.one, 0.5f).ChangeStartValue(Vector3.zero);
        only = false;
        for (int idx = 0; idx < 2; idx++) {
            blocks[idx].gameObject.SetActive(true);
            blocks[idx].gameObject.GetComponent<Canvas>().overrideSorting = true;
            blocks[idx].gameObject.GetComponent<Canvas>().sortingOrder = 4;
            blocks[idx].LightOff();
        }

        // With reverse set, the offsets are mirrored (up/left instead of down/right) and the
        // blocks swapped, so the parent's 180-degree turn brings blocks[0] back onto the anchor
        // spot on screen. Row 0 is scaled by a half vertically and a quarter horizontally, which
        // centres the pair on the origin: case 0 puts the blocks at -0.5 and +0.5 widths.
        if (reverse) {
            blocks[0] = norblocks[1];
            blocks[1] = norblocks[0];
            var localPosition = Vector3.up * node[0, 0] * 0.5f * Block.H + Vector3.left * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = localPosition;
            for (int i = 1; i < node.GetLength(0); i++) {
                blocks[i].transform.localPosition = localPosition + Vector3.up * node[i, 0] * Block.H + Vector3.left * 0.5f * node[i, 1] * Block.W;
            }
        } else {
            blocks[0] = norblocks[0];
            blocks[1] = norblocks[1];
            var localPosition = Vector3.down * node[0, 0] * 0.5f * Block.H + Vector3.right * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = localPosition;
            for (int i = 1; i < node.GetLength(0); i++) {
                blocks[i].transform.localPosition = localPosition + Vector3.down * node[i, 0] * Block.H + Vector3.right * 0.5f * node[i, 1] * Block.W;
            }
        }

        // A single-row node hides the second block and marks the piece as one block.
        if (node.GetLength(0) == 1) {
            only = true;
            for (int i = 1; i < 2; i++) {
                blocks[i].gameObject.SetActive(false);
            }
        }

        // Equal types light blocks[0] and record it, so CheckMerge knows which cell to merge from;
        // isTwoSame is cleared only after a drop.
        if (node.GetLength(0) > 1 && blocks[0].blockType == blocks[1].blockType) {
            isTwoSame = true;
            blocks[0].LightOn();
            lightonBlock = blocks[0];
        }

        // Shows the material on blocks[materialBlock], forcing its image upright first; when
        // reverse is set, ShowRotateImg is used to match the turned parent.
        if (hasMaterial) {
            blocks[materialBlock].ChangeImg(GamePanel.instance.stuffBorderSp[materialIndex]);
            if (blocks[materialBlock].materialImg.transform.rotation != Quaternion.identity) {
                Debug.Log("not right!!!");
                blocks[materialBlock].materialImg.transform.rotation = Quaternion.identity;
            }
            if (reverse == false) {
                blocks[materialBlock].ShowImg();
            } else {
                blocks[materialBlock].ShowRotateImg();
            }
        }
    }

    /// <summary>
    /// Makes a new piece: rolls the material, pops the piece in over 0.2 s, rolls both block types
    /// and a shape from the current board, then repeats refresh's layout, single-block, matching
    /// and material steps.
    /// </summary>
    public void Reflash() {
        // The material roll runs first, so that hasMaterial and materialIndex are already set when the
        // layout code below reads them.
        EmergeStuff2(null);

        bgCircle.SetActive(true);
        transform.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.zero);
        only = false;
        for (int idx = 0; idx < 2; idx++) {
            blocks[idx].gameObject.SetActive(true);
            blocks[idx].gameObject.GetComponent<Canvas>().overrideSorting = true;
            blocks[idx].gameObject.GetComponent<Canvas>().sortingOrder = 4;
            blocks[idx].LightOff();
        }

        // Both types are rolled even if the shape turns out to be single; the hidden second block
        // keeps its type.
        for (int idx = 0; idx < 2; idx++) {
            blocks[idx].SetType((Block.BlockType)RandomBlockType());
        }

        // The shape depends on which empty cells have a free partner cell, so the board must be up
        // to date before this runs.
        node = RandomPlanType();

        if (reverse) {
            blocks[0] = norblocks[1];
            blocks[1] = norblocks[0];
            var localPosition = Vector3.up * node[0, 0] * 0.5f * Block.H + Vector3.left * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = localPosition;
            for (int i = 1; i < node.GetLength(0); i++) {
                blocks[i].transform.localPosition = localPosition + Vector3.up * node[i, 0] * Block.H + Vector3.left * 0.5f * node[i, 1] * Block.W;
            }
        } else {
            blocks[0] = norblocks[0];
            blocks[1] = norblocks[1];
            var localPosition = Vector3.down * node[0, 0] * 0.5f * Block.H + Vector3.right * 0.5f * node[0, 1] * 0.5f * Block.W;
            blocks[0].transform.localPosition = localPosition;
            for (int i = 1; i < node.GetLength(0); i++) {
                blocks[i].transform.localPosition = localPosition + Vector3.down * node[i, 0] * Block.H + Vector3.right * 0.5f * node[i, 1] * Block.W;
            }
        }

        if (node.GetLength(0) == 1) {
            only = true;
            for (int i = 1; i < 2; i++) {
                blocks[i].gameObject.SetActive(false);
            }
        }

        if (node.GetLength(0) > 1 && blocks[0].blockType == blocks[1].blockType) {
            isTwoSame = true;
            blocks[0].LightOn();
            lightonBlock = blocks[0];
        }

        if (hasMaterial) {
            blocks[materialBlock].ChangeImg(GamePanel.instance.stuffBorderSp[materialIndex]);
            if (blocks[materialBlock].materialImg.transform.rotation != Quaternion.identity) {
                Debug.Log("not right!!!");
                blocks[materialBlock].materialImg.transform.rotation = Quaternion.identity;
            }
            if (reverse == false) {
                blocks[materialBlock].ShowImg();
            } else {
                blocks[materialBlock].ShowRotateImg();
            }
        }
    }

    /// <summary>
    /// Counts possible placements over all pieces. A single block counts once if any cell is empty.
    /// A pair counts each empty anchor whose partner offset stays inside Grid.Grids and lands on a
    /// non-null empty cell, so zero means nothing fits.
    /// </summary>
    public static int EnableCount() {
        int count = 0;
        foreach (Plan plan in Plans) {
            if (plan.only) {
                if (Grid.Empty.Count > 0) {
                    count++;
                }
            } else {
                foreach (Grid grid in Grid.Empty) {

                    bool fits = true;
                    // Row 0 is skipped because the anchor is the empty cell itself.
                    for (int i = 1; i < plan.node.GetLength(0); ++i) {
                        int x = grid.X + plan.node[i, 0];
                        int y = grid.Y + plan.node[i, 1];
                        if (x < 0 || x > Grid.Grids.GetLength(0) - 1 || y < 0 || y > Grid.Grids.GetLength(1) - 1 || Grid.Grids[x, y] == null || Grid.Grids[x, y].empty == false) {
                            fits = false;
                            break;
                        }
                    }
                    if (fits) {
                        count++;
                    }

                }
            }
        }
        return count;
    }

    /// <summary>
    /// Turns the piece by 180 degrees. The block objects keep their local positions and turn with
    /// the parent, so the two trade places on screen; swapping blocks against norblocks keeps
    /// blocks[0] matched to the anchor offset.
    /// </summary>
    void Rotate() {
        reverse = !reverse;

        endRotation *= Quaternion.Euler(0f, 0f, -180);
        transform.DORotateQuaternion(endRotation, 0.5f);

        // A single block needs no swap, because its one row sits at the origin.
        if (node.GetLength(0) > 1) {
            if (reverse) {
                blocks[0] = norblocks[1];
                blocks[1] = norblocks[0];
            } else {
                blocks[0] = norblocks[0];
                blocks[1] = norblocks[1];
            }
        }

        // When NewPlayer.isJiaoChengRotate is set, one rotation clears it, calls NewPlayer.Next,
        // and moves TipHand from the piece toward the midpoint of cells [3,4] and [4,5].
        if (NewPlayer.isJiaoChengRotate) {
            NewPlayer.isJiaoChengRotate = false;
            NewPlayer.Next();
            TipHand.instance.DoMove(Plan.Plans[0].transform.position, (Grid.Grids[3, 4].transform.position + Grid.Grids[4, 5].transform.position) / 2, 2, true);

        }

        // materialBlock indexes the blocks array, which was just swapped, so it is flipped to stay
        // on the same block object; it is left unchanged for a single block.
        if (hasMaterial && !only)
            materialBlock = 1 - materialBlock;
        if (hasMaterial) {
            blocks[materialBlock].RotateImg();
        }

        SoundManager.Play(SoundManager.SoundType.rotate);
    }

    /// <summary>
    /// Tests the drop position. The cell under blocks[0] must be empty and enabled, and for a pair
    /// every partner offset must hit an in-range, non-null, empty, enabled cell. Cell references
    /// are written into blocks[i].grid as matches are found and are not cleared on failure, so they
    /// can still hold cells from an earlier check.
    /// </summary>
    bool Collide() {
        // Uses the world position of blocks[0], so this must run before the piece is moved back to
        // its rest position.
        Collider2D col = Physics2D.OverlapPoint(blocks[0].transform.position);
        if (col != null) {
            Grid grid = col.gameObject.GetComponent<Grid>();
            if (grid != null && grid.empty && grid.Enable) {
                blocks[0].grid = grid;
                if (node.GetLength(0) == 1) {
                    return true;
                }

                // Counts down once for each matching partner and reaches 0 only if every partner
                // matched.
                int partnersLeft = node.GetLength(0) - 1;
                for (int i = 1; i < node.GetLength(0); ++i) {
                    int x = grid.X + node[i, 0];
                    int y = grid.Y + node[i, 1];
                    if (Grid.OutIndex(x, y) == false && Grid.Grids[x, y] != null && Grid.Grids[x, y].empty && Grid.Grids[x, y].Enable) {
                        blocks[i].grid = Grid.Grids[x, y];
                        partnersLeft--;
                    }
                }
                if (partnersLeft == 0) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Picks a shape from the board. 5% of the time it is a single block; otherwise each shape is
    /// added once for every empty anchor its partner fits, so shapes with more room are likelier.
    /// For example, shape 0 fitting at 4 cells and shape 1 at 1 cell gives shape 0 four draws in
    /// five.
    /// </summary>
    public static int[,] RandomPlanType() {
        if (Random.value <= 0.05f) {
            return GetPlanType(3);
        }
        List<int> planTypes = new List<int>();
        planTypes.Add(3);
        for (int a = 0; a < 3; a++) {
            int[,] plan = GetPlanType(a);
            foreach (var grid in Grid.Empty) {//每一个空格子

                bool fits = true;
                for (int i = 1; i < plan.GetLength(0); ++i) {
                    int x = grid.X + plan[i, 0];
                    int y = grid.Y + plan[i, 1];
                    if (Grid.OutIndex(x, y) || Grid.Grids[x, y] == null || Grid.Grids[x, y].empty == false) {
                        fits = false;
                        break;
                    }
                }
                if (fits) {
                    planTypes.Add(a);
                }
            }
        }
        // The leading single-block entry is kept only when no pair fits anywhere.
        if (planTypes.Count > 1) {
            planTypes.RemoveAt(0);
        }
        return GetPlanType(planTypes[Random.Range(0, planTypes.Count)]);
    }
    /// <summary>
    /// Counts game-end settlements for the log line below.
    /// </summary>
    private static int CheackOver_Index = 0;

    /// <summary>
    /// After a drop, refreshes each piece while any empty cell exists. Only a completely full board
    /// saves and starts settlement; whether the new piece can be placed is not checked here.
    /// </summary>
    public static void CheckOver() {

        if (Grid.Empty.Count > 0) {
            foreach (Plan plan in Plan.Plans) {

                plan.Reflash();
            }

        } else {
            Grid.SaveAll();

            Commit.instance.CommitShow();
            StuffTip.instance.StuffTipHide();

            GamePanel.instance.Settlement();
            CheackOver_Index++;
            Debug.Log("CheackOver_Index" + CheackOver_Index);

        }


    }

    /// <summary>
    /// One merge step from g. It takes the group g.FindSame gathers and, if it has 3 or more cells,
    /// pulls the others into g, scores len times the type value, and upgrades g. The side flag
    /// stays true after an upgrade below x8, so CheckMerge runs another step from the same cell; it
    /// is cleared when no group forms or the upgrade reaches x8.
    /// </summary>
    IEnumerator checkMerge(Grid g, bool sideA) {
        // tempSame is shared static state, so it is cleared before each search.
        Grid.tempSame.Clear();
        g.FindSame();
        int len = Grid.tempSame.Count;
        if (Grid.tempSame.Count > 2) {
            Block.BlockType blockType = g.blockType;
            foreach (Grid grid in Grid.tempSame) {
                // Material on a merged cell is collected: counted by sprite index, hidden, flown
                // to its counter and removed from Grid.material. The tip appears only when
                // StuffHelper.clothID is not -1 and that index is unfinished, and it uses the
                // first space-separated token of the sprite's string form.
                if (Grid.material.Contains(grid)) {
                    int index = GamePanel.instance.FindIndex(grid.flyImg.GetComponent<Image>().sprite);
                    GamePanel.instance.stuffCount[index]++;
                    grid.transform.SetAsLastSibling();
                    grid.materialImg.SetActive(false);
                    Effect.CollectMaterial(grid.flyImg, GamePanel.instance.stuffTf[index]);
                    Grid.material.Remove(grid);
                    if (StuffHelper.clothID != -1 && GamePanel.instance.finishCollect[index] == false) {

                        int shortfall = StuffHelper.CheckNum(GamePanel.instance.stuffSp[index].ToString().Split(' ')[0]);
                        GamePanel.instance.ShowTips(GamePanel.instance.stuffSp[index].ToString().Split(' ')[0], shortfall, index);
                    }

                }



                // g keeps its cell and becomes the upgraded tile; every other cell in the group is
                // emptied.
                if (grid != g) {


                    Effect.CreateFly(grid.blockType, grid.transform.position, g.transform.position);
                    grid.SetSprite(Block.BlockType.none);
                }
            }

            // Scored before the increment; for example, four cells of type 3 give 12.
            int score = len * (int)blockType;
            if (++blockType > Block.BlockType.x7) {
                if (sideA) {
                    mergeA = false;
                } else {
                    mergeB = false;
                }

            }

            yield return (new WaitForSeconds(0.3f));
            Global.AddScore(score);

            ScoreTag.Create(g.transform.position, "+" + score.ToString());

            // Below x8 the tile simply upgrades. Reaching x8 instead raises Global.MaxType, adds a
            // star and a super item, empties g and clears its surroundings.
            if (blockType < Block.BlockType.x8) {
                g.SetSprite(blockType);
            } else {
                Global.MaxType = (int)Block.BlockType.x8;
                Global.Star += 1;

                GamePanel.instance.superStuffCount++;
                Effect.CollectMaterial(g.superStuffImg, GamePanel.instance.superStuffTf);
                g.SetSprite(Block.BlockType.none);

                Effect.CreateBlast(g.transform.position, Vector3.one * 1.5f);

                yield return (new WaitForSeconds(0.1f));
                score = 0;

                // Six cells are cleared: (X-1, Y±1), (X, Y±2) and (X+1, Y±1), the same neighbour
                // offsets the pair shapes use. Each occupied cell collects its material and scores
                // twice its type value (type 5 gives 10); the type is read before SetSprite
                // empties the cell.
                int X = g.X - 1;
                int Y = g.Y - 1;
                int tileScore;

                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;


                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }

                X = g.X - 1;
                Y = g.Y + 1;
                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;
                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }

                X = g.X;
                Y = g.Y - 2;
                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;
                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }

                X = g.X;
                Y = g.Y + 2;
                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;
                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }

                X = g.X + 1;
                Y = g.Y - 1;
                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;
                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }

                X = g.X + 1;
                Y = g.Y + 1;
                if (!Grid.OutIndex(X, Y) && Grid.Grids[X, Y] != null && !Grid.Grids[X, Y].empty) {
                    InBombGridMaterial(X, Y);
                    tileScore = (int)(Grid.Grids[X, Y].blockType) * 2;
                    ScoreTag.Create(Grid.Grids[X, Y].transform.position, "+" + tileScore.ToString());
                    score += tileScore;
                    Effect.CreateBurst(Grid.Grids[X, Y].blockType, Grid.Grids[X, Y].transform.position);

                    Grid.Grids[X, Y].SetSprite(Block.BlockType.none);
                }
                // The blast total is added once; each cell's tag was already shown above.
                if (score > 0) {
                    Global.AddScore(score);
                }


            }
        } else {
            // No group of three formed, so this side's chain ends.
            if (sideA) {
                mergeA = false;
            } else {
                mergeB = false;
            }
        }
    }

    /// <summary>
    /// Collects the material on cell (x, y) the same way a merge does; callers have already checked
    /// bounds and null.
    /// </summary>
    void InBombGridMaterial(int x, int y) {
        if (Grid.material.Contains(Grid.Grids[x, y])) {
            int index = GamePanel.instance.FindIndex(Grid.Grids[x, y].flyImg.GetComponent<Image>().sprite);
            GamePanel.instance.stuffCount[index]++;
            Grid.Grids[x, y].transform.SetAsLastSibling();
            Grid.Grids[x, y].materialImg.SetActive(false);
            Effect.CollectMaterial(Grid.Grids[x, y].flyImg, GamePanel.instance.stuffTf[index]);
            Grid.material.Remove(Grid.Grids[x, y]);
            if (StuffHelper.clothID != -1 && GamePanel.instance.finishCollect[index] == false) {

                int shortfall = StuffHelper.CheckNum(GamePanel.instance.stuffSp[index].ToString().Split(' ')[0]);
                GamePanel.instance.ShowTips(GamePanel.instance.stuffSp[index].ToString().Split(' ')[0], shortfall, index);
            }
        }
    }

    /// <summary>
    /// Runs after a drop. If Collide succeeds, it hides the piece, paints each block's type onto
    /// its cell, moves the carried material onto its cell, and runs merge chains until the flags
    /// clear; then it refreshes or ends the game and saves. A failed drop does nothing here, and
    /// OnEndDrag puts the piece back.
    /// </summary>
    IEnumerator CheckMerge() {
        if (Collide()) {
            isCollide = true;
            Hide();
            SoundManager.Play(SoundManager.SoundType.put);
            // gs holds the placed cells in node order, so gs[0] is the anchor.
            Grid[] gs = new Grid[node.GetLength(0)];
            for (int i = 0; i < node.GetLength(0); ++i) {
                blocks[i].grid.SetSprite(blocks[i].blockType);

                // blockHasMaterial is static and is cleared only once the material is moved to the
                // board.
                if (blocks[i].materialImg.activeSelf) {
                    blockHasMaterial = true;
                }

                gs[i] = blocks[i].grid;
            }

            // The material cell joins Grid.material, and count restarts at 1, so the next roll
            // waits a full cycle.
            if (hasMaterial && blockHasMaterial) {
                if (blocks[materialBlock].materialImg.activeSelf) {
                    blocks[materialBlock].grid.ChangeImg(GamePanel.instance.stuffSp[materialIndex], GamePanel.instance.stuffBorderSp[materialIndex]);
                    blocks[materialBlock].grid.ShowImg();
                    Grid.material.Add(blocks[materialBlock].grid);
                    hasMaterial = false;
                    blockHasMaterial = false;
                    count = 1;
                }
            }

            // Different types run two chains side by side, one from each cell; each loop starts a
            // step for every side still active and then waits for both.
            if (gs.Length > 1 && gs[0].blockType != gs[1].blockType) {
                mergeA = true;
                mergeB = true;
                Coroutine stepA = null;
                Coroutine stepB = null;
                while (mergeA || mergeB) {
                    if (mergeA) {
                        stepA = EffectTimer.Do(checkMerge(gs[0], true));
                    }

                    if (mergeB) {
                        stepB = EffectTimer.Do(checkMerge(gs[1], false));
                    }

                    if (mergeA || mergeB) {
                        SoundManager.Play(SoundManager.SoundType.join);
                        // A merging step paints its upgraded tile before it ends, so the flags are
                        // tested again only after both steps have run to their end.
                        yield return stepA;
                        yield return stepB;
                    }
                }

            } else {
                // Single blocks and same-type pairs run one chain: from the lit block's cell if
                // that is gs[0], otherwise from gs[1]. The flag is tested right after the step
                // starts, which relies on checkMerge clearing it before its first yield when no
                // group forms.
                mergeA = true;
                Coroutine step = null;
                while (mergeA) {
                    if (gs.Length == 1) {
                        step = EffectTimer.Do(checkMerge(gs[0], true));
                    } else if (lightonBlock != null && lightonBlock.grid == gs[0]) {
                        step = EffectTimer.Do(checkMerge(gs[0], true));
                    } else {
                        step = EffectTimer.Do(checkMerge(gs[1], true));
                    }

                    if (mergeA) {
                        SoundManager.Play(SoundManager.SoundType.join);
                        yield return step;
                    }
                }
            }

            if (isTwoSame) {//两个格子内如果颜色是一样的
                isTwoSame = false;
                blocks[0].LightOff();
            }

            for (int idx = 0; idx < 2; idx++) {
                blocks[idx].HideImg();
            }

            // CheckOver runs only after every merge step has finished, so the next shape is rolled
            // against the settled board.
            CheckOver();

            Grid.SaveAll();
        }
    }

    /// <summary>
    /// Scale zero hides the piece; Reflash's scale tween from zero brings it back.
    /// </summary>
    void Hide() {
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Preview: clears the colour from the cells the blocks last pointed at, then colours the new
    /// cells only when the whole piece fits. Clearing first matters because Collide keeps stale
    /// cell references.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {


        for (int i = 0; i < node.GetLength(0); ++i) {
            if (blocks[i].grid != null) {
                blocks[i].grid.SetColor(Block.BlockType.none);
            }
        }
        if (Collide()) {
            for (int i = 0; i < node.GetLength(0); ++i) {
                if (blocks[i].grid != null) {
                    blocks[i].grid.SetColor(blocks[i].blockType);
                }
            }
        }
    }

    /// <summary>
    /// When NewPlayer.canDrag is false, drag stays false, so Update does not move the piece.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (!NewPlayer.canDrag) {
            return;
        }
        drag = true;
        bgCircle.SetActive(false);
        NewPlayer.OnDragStart();
    }

    public void OnEndDrag(PointerEventData eventData) {
        for (int i = 0; i < node.GetLength(0); ++i) {
            if (blocks[i].grid != null) {
                blocks[i].grid.SetColor(Block.BlockType.none);
            }
        }
        // Started before the position reset below, because Collide reads where the blocks were
        // dropped; its part up to the first yield sets isCollide, which is read a few lines later.
        EffectTimer.Do(CheckMerge());
        // Returns the piece to its rest spot; after a successful drop it stays at scale zero until
        // Reflash pops it in.
        transform.localPosition = Vector3.down * 320;
        drag = false;
        // The background circle returns only for a piece that was not placed.
        if (!isCollide) {
            bgCircle.SetActive(true);
        } else {
            NewPlayer.Next();
        }

        isCollide = false;
        NewPlayer.OnDragEnd();
    }

    /// <summary>
    /// A tap rotates only when not dragging and when NewPlayer.canRotate allows it.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        if (!drag && NewPlayer.canRotate) {
            Rotate();
        }
    }

    /// <summary>
    /// Both branches set index to 0, so materialIndex is 0 for every level.
    /// </summary>
    void RandomSetStuff(int level, out int index) {
        switch (level) {
            case 1: //1级种出来的东西只有米袋
                index = 0;
                break;
            default:
                index = 0;
                break;
        }
    }

    /// <summary>
    /// Timed variant: raises count once per second without end, and picks an index whenever count
    /// is above 1, the new-player flow is off, and no material is pending.
    /// </summary>
    IEnumerator EmergeStuff() {
        while (true) {
            count++;
            if (count > 1 && !NewPlayer.isNew && !hasMaterial) {

                RandomSetStuff(LevelPanel.level, out materialIndex);

            }
            yield return (new WaitForSeconds(1f));
        }
    }
}
