using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the 37-cell hexagon. X is the row (top 0), Y the half-column; a cell exists where X + Y
/// is odd and |X-3| &lt;= Y &lt;= 12-|X-3|. Neighbours are (X, Y±2) and (X±1, Y±1).
/// </summary>
public class Grid : MonoBehaviour
{
    public static Grid[,] Grids = new Grid[7, 13];
    public static List<Grid> Empty = new List<Grid>();
    public static List<Grid> tempSame = new List<Grid>();
    /// <summary>
    /// Cells that carry a material.
    /// </summary>
    public static List<Grid> material = new List<Grid>();

    private const string SaveKey = "GridSave";

    public int X;
    public int Y;
    public bool empty = true;
    /// <summary>
    /// A piece can be dropped only on enabled cells (the tutorial disables the others).
    /// </summary>
    public bool Enable = true;
    public Block.BlockType blockType = Block.BlockType.none;
    public GameObject materialImg;
    public GameObject flyImg;
    public GameObject superStuffImg;
    private Image tile;

    void Awake()
    {
        tile = gameObject.FindChild<Image>("Tile");
        materialImg = gameObject.FindChild("materialImg");
        flyImg = gameObject.FindChild("flyImg");
        superStuffImg = gameObject.FindChild("superStuffImg");
        Grid old = Grids[X, Y];
        Empty.RemoveAll(g => ReferenceEquals(g, old));
        material.RemoveAll(g => ReferenceEquals(g, old));
        Grids[X, Y] = this;
        Empty.Add(this);
    }

    public static bool OutIndex(int x, int y)
    {
        return x < 0 || y < 0 || x >= Grids.GetLength(0) || y >= Grids.GetLength(1);
    }

    /// <summary>
    /// Adds this cell and every cell of the same tier connected to it to tempSame.
    /// </summary>
    public void FindSame()
    {
        if (empty || tempSame.Contains(this)) return;
        tempSame.Add(this);
        int[,] around = { { 0, -2 }, { 0, 2 }, { -1, -1 }, { -1, 1 }, { 1, -1 }, { 1, 1 } };
        for (int i = 0; i < 6; i++)
        {
            int x = X + around[i, 0];
            int y = Y + around[i, 1];
            if (!OutIndex(x, y) && Grids[x, y] != null && Grids[x, y].blockType == blockType)
            {
                Grids[x, y].FindSame();
            }
        }
    }

    public void SetSprite(Block.BlockType type)
    {
        blockType = type;
        empty = type == Block.BlockType.none;
        if (empty)
        {
            if (!Empty.Contains(this)) Empty.Add(this);
        }
        else
        {
            Empty.Remove(this);
            if ((int)type > Global.MaxType) Global.MaxType = (int)type;
        }
        ShowTile(type, 1);
    }

    /// <summary>
    /// Drop preview: a tier shows that tile faintly, none shows the cell as it is.
    /// </summary>
    public void SetColor(Block.BlockType type)
    {
        if (type == Block.BlockType.none)
            ShowTile(blockType, 1);
        else
            ShowTile(type, 0.5f);
    }

    void ShowTile(Block.BlockType type, float alpha)
    {
        tile.gameObject.SetActive(type != Block.BlockType.none);
        if (type != Block.BlockType.none)
        {
            tile.sprite = Block.GetSprite(type);
            tile.color = new Color(1, 1, 1, alpha);
        }
    }

    public void ChangeImg(Sprite sprite, Sprite border)
    {
        materialImg.GetComponent<Image>().sprite = border;
        flyImg.GetComponent<Image>().sprite = sprite;
    }

    public void ShowImg()
    {
        materialImg.SetActive(true);
    }

    /// <summary>
    /// PlayerPrefs "GridSave" = "Score;MaxType;Star;" + one digit (the tier, 0 empty) per cell, rows
    /// X 0..6, each by Y.
    /// </summary>
    public static void SaveAll()
    {
        System.Text.StringBuilder cells = new System.Text.StringBuilder();
        foreach (Grid grid in Grids)
        {
            if (grid != null) cells.Append((int)grid.blockType);
        }
        PlayerPrefs.SetString(SaveKey, Global.Score + ";" + Global.MaxType + ";" + Global.Star + ";" + cells);
    }

    /// <summary>
    /// Puts the saved round back on the board. False when there is no record.
    /// </summary>
    public static bool LoadAll()
    {
        string[] data = PlayerPrefs.GetString(SaveKey, string.Empty).Split(';');
        if (data.Length != 4) return false;
        int i = 0;
        foreach (Grid grid in Grids)
        {
            if (grid != null) grid.SetSprite((Block.BlockType)(data[3][i++] - '0'));
        }
        Global.Score = UtilTools.IntParse(data[0]);
        Global.MaxType = UtilTools.IntParse(data[1]);
        Global.Star = UtilTools.IntParse(data[2]);
        return true;
    }
}
