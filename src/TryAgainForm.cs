using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Revive after the board filled up.
/// </summary>
public static class TryAgainForm
{
    private const int FreeCount = 12;

    /// <summary>
    /// Clears up to twelve tiles (those without a material, at random) and re-rolls the pieces.
    /// </summary>
    public static void GameGo()
    {
        List<Grid> full = new List<Grid>();
        foreach (Grid grid in Grid.Grids)
        {
            if (grid != null && !grid.empty && !Grid.material.Contains(grid)) full.Add(grid);
        }
        for (int i = 0; i < FreeCount && full.Count > 0; i++)
        {
            Grid grid = full[Random.Range(0, full.Count)];
            full.Remove(grid);
            Effect.CreateBurst(grid.blockType, grid.transform.position);
            grid.SetSprite(Block.BlockType.none);
        }
        Plan.CheckOver();
        Grid.SaveAll();
    }
}
