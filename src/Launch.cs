/*
 * Starts the game in order: a persistent UI root, the loading panel, the data tables and then the
 * atlases. StartGame runs only after both have loaded.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏入口：创建常驻UI根，加载表格与图集后打开主界面。
/// </summary>
public class Launch : MonoBehaviour
{
    /// <summary>
    /// 下一局不恢复存档而重新开始
    /// </summary>
    public static bool restart;

    void Start()
    {
        GameObject root = Instantiate(Resources.Load<GameObject>("UI/UIRoot"));
        root.name = "UIRoot";
        DontDestroyOnLoad(root);
        DontDestroyOnLoad(gameObject);
        UIManager.CreatePanel<LoadingPanel>();
        TemplateManager.Init(() =>
        {
            gameObject.AddComponent<AtlasManager>().Init(StartGame);
        });
    }

    private void StartGame()
    {
        Global.HasRemoveAd = Player.instance.NoAD;
    }
}
