/*
 * Loads the female clothing sprite atlases one by one from Resources while moving the loading
 * panel's progress bar, then starts the game and opens the main panel. Init stores the start
 * callback, fills the path-to-ClothType table and launches the coroutine. GetAtlas serves lookups
 * by gender and type. Nothing in this class fills the male table, so male lookups return null
 * unless it is filled elsewhere.
 */
using UnityEngine;
using UnityEngine.U2D;
using System.Collections;
using System.Collections.Generic;
public class AtlasManager : MonoBehaviour
{
    public static AtlasManager instance = null;
    //女粉key
    private Dictionary<ClothType, SpriteAtlas> femaleAtlas = new Dictionary<ClothType, SpriteAtlas>();
    //男粉key
    private Dictionary<ClothType, SpriteAtlas> maleAtlas = new Dictionary<ClothType, SpriteAtlas>();
    //女粉服装保存配置
    private DictionaryEx<string,ClothType> femaleAtlasConfig = new DictionaryEx<string, ClothType>();

    //回调事件
    private System.Action startGame;

    public void Init(System.Action _startGame)
    {
        instance = this;
        startGame = _startGame;
        // The table is a DictionaryEx, so its key list keeps this insertion order, and that order
        // fixes the load order in WaitInitAtlas.
        femaleAtlasConfig["Cloth/Female/F_Coat"] = ClothType.Coat;
        femaleAtlasConfig["Cloth/Female/F_Dress"] = ClothType.Dress;
        femaleAtlasConfig["Cloth/Female/F_Hair"] = ClothType.Hair;
        femaleAtlasConfig["Cloth/Female/F_Ornament"] = ClothType.Ornament;
        femaleAtlasConfig["Cloth/Female/F_Shirt"] = ClothType.Shirt;
        femaleAtlasConfig["Cloth/Female/F_Shose"] = ClothType.Shose;
        femaleAtlasConfig["Cloth/Female/F_Trousers"] = ClothType.Trousers;
        femaleAtlasConfig["Cloth/Female/F_Socks"] = ClothType.Socks;
        
        StartCoroutine(WaitInitAtlas());



    }

    /// <summary>
    /// 等待初始化完成
    /// </summary>
    /// <returns></returns>


    IEnumerator WaitInitAtlas()
    {
        LoadingPanel lp = UIManager.GetPanelScript<LoadingPanel>();
        int index = 0;
        while (index < femaleAtlasConfig.Count)
        {
            // Progress is split into Count+1 steps, leaving the last one for the finish. With 8
            // paths, the first pass sets 1/9 ≈ 0.11 and the eighth sets 8/9 ≈ 0.89, each over 0.3
            // s.
            lp.SetPercent((index + 1) / (femaleAtlasConfig.Count + 1f),0.3f);
            yield return new WaitForSeconds(0.3f);

            // Keys are read by position from mList in the order Init added them. Each loaded
            // prefab's SpriteAtlas component is stored under the ClothType mapped to its path.
            string path = femaleAtlasConfig.mList[index];
            GameObject atlas = Resources.Load(path) as GameObject;
            femaleAtlas[femaleAtlasConfig[path]] = atlas.GetComponent<SpriteAtlas>();
            index++;
        }

        // The game starts only after every configured atlas has loaded. After short waits, the bar
        // is then set to 1 and the panel hidden, with null checks in case the panel is gone.
        startGame();
        UIManager.CreatePanel<MainPanel>(true);
        yield return new WaitForSeconds(0.1f);
        if (lp != null)
        {
            lp.SetPercent(1,0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        if (lp != null)
        {
            lp.HideSelf();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 获取图集
    /// </summary>
    /// <param name="gender"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public SpriteAtlas GetAtlas(Gender gender,ClothType type)
    {
        // An unknown type, or a gender other than FEMALE or MALE, leaves atlas null.
        SpriteAtlas atlas = null;
        if (gender == Gender.FEMALE)
        {
            femaleAtlas.TryGetValue(type, out atlas);
        }

        if (gender == Gender.MALE)
        {
            maleAtlas.TryGetValue(type, out atlas);
        }
        return atlas;
    }
}
