using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's state, on GamePanel's view. At start it puts the saved round back on the board (unless
/// the round was ended or there is no record) or begins a new one.
/// </summary>
public class Global : MonoBehaviour
{
    public static int Score;
    /// <summary>
    /// Highest tier reached; new pieces are drawn below it.
    /// </summary>
    public static int MaxType = StartType;
    public static int Star;
    public static int gameLevel = 1;
    /// <summary>
    /// The round beat the best score.
    /// </summary>
    public static bool highScore;
    public static bool HasRemoveAd;
    public static string ShareImageName;
    public static event Action<int> scoreChange;

    private const int StartType = 3;

    /// <summary>
    /// Best score, kept across runs.
    /// </summary>
    public static int MaxScore
    {
        get { return PlayerPrefs.GetInt("MaxScore", 0); }
        set { PlayerPrefs.SetInt("MaxScore", value); }
    }

    public Text scoreText;

    void Start()
    {
        bool fresh = Launch.restart || PlayerPrefs.GetInt("restart", 0) == 1 || !Grid.LoadAll();
        if (fresh)
        {
            Reset();
            Launch.restart = false;
            PlayerPrefs.SetInt("restart", 0);
            PlayerPrefs.SetInt("revievcount", 1);
        }
        highScore = false;
        GamePanel.instance.AfterLoadAll();
        NewPlayer.Init(fresh);
    }

    void Update()
    {
        scoreText.text = Score.ToString();
    }

    public static void AddScore(int score)
    {
        Score += score;
        if (Score > MaxScore)
        {
            MaxScore = Score;
            highScore = true;
        }
        if (scoreChange != null) scoreChange(Score);
    }

    /// <summary>
    /// Empties the board and starts the score over.
    /// </summary>
    public static void Reset()
    {
        foreach (Grid grid in Grid.Grids)
        {
            if (grid == null) continue;
            grid.SetSprite(Block.BlockType.none);
            grid.materialImg.SetActive(false);
            grid.Enable = true;
        }
        Grid.material.Clear();
        Score = 0;
        Star = 0;
        MaxType = StartType;
        highScore = false;
    }

    /// <summary>
    /// Saves the round and goes back to MainPanel; the saved round is then the one to resume.
    /// </summary>
    public void Back()
    {
        Grid.SaveAll();
        GamePanel.instance.Back();
    }
}
