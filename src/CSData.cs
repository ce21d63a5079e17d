/*
 * Holds the player's save data and controls its binary serialization by hand through
 * ISerializable. The parameterless constructor sets defaults for a fresh save. The serialization
 * constructor reads each field back by name, and GetObjectData writes the same names, so a new
 * field must be added to both with a matching key and type. Save hands the object to
 * SaveLoad.SaveData, which writes the save file.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
[Serializable]
public class CSData:ISerializable
{
    /// <summary>
    /// 金币
    /// </summary>
    public int coin;
    /// <summary>
    /// 声音开关
    /// </summary>
    public int soundOpen;
    /// <summary>
    /// 最高等级
    /// </summary>
    public int maxLevel;
    /// <summary>
    /// 经验
    /// </summary>
    public int exp;
    /// <summary>
    /// 背包数据
    /// </summary>
    public string bagData;
    /// <summary>
    /// 男装穿戴信息
    /// </summary>
    public string wearingClothesMan;
    /// <summary>
    /// 女装穿戴信息
    /// </summary>
    public string wearingClothesFemale;
    /// <summary>
    /// 已解锁服装
    /// </summary>
    public string allClothes;
    /// <summary>
    /// 开箱子的数量
    /// </summary>
    public string unlockBox;
    /// <summary>
    /// 未完工服装
    /// </summary>
    public string doingClothes;
    /// <summary>
    /// 已下载服装
    /// </summary>
    public string downIDs;

    /// <summary>
    /// 最新签到时间
    /// </summary>
    public long lastSignTime = 0;
    /// <summary>
    /// 是否第一次(已经签到一次了）
    /// </summary>
    public long gameFirstTime = 0;
    /// <summary>
    /// 连续两天登录计数
    /// </summary>
    public int signDay = 0;
    /// <summary>
    /// 新人礼包的显示
    /// </summary>
    public int newCommerGift = 0;

    #region 可配置的数据
    /// <summary>
    /// 是否去广告
    /// </summary>
    public bool noAD = false;//是否消除广告


    /// <summary>
    /// 是否购买过
    /// </summary>
    public int hasPurchase;
    /// <summary>
    /// 领取天数
    /// </summary>
    public int receiveDays;
    /// <summary>
    /// 最后一次领取
    /// </summary>
    public string lastReceiveDay;

    #endregion
    public CSData()
    { 
    
	noAD = false;
	    coin = 0;
	hasPurchase = 0;
	receiveDays = 0;
	// A fixed past date in month/day/year form serves as the initial last-receive day.
	lastReceiveDay = "09/19/1999";
   

    }

    /// <summary>
    /// Each Get call throws SerializationException if its key is missing from the stream, so a save
    /// written without a key read here cannot be loaded. Key names and types must match
    /// GetObjectData exactly.
    /// </summary>
    public CSData(SerializationInfo info, StreamingContext context)
    {
        #region 自己的数据
        noAD = info.GetBoolean("noAD");
        exp = info.GetInt32("exp");
        coin = info.GetInt32("coin");
   		signDay = info.GetInt32 ("signDay");        	
        lastSignTime = info.GetInt64("lastSignTime");
        hasPurchase = info.GetInt32("hasPurchase");
        receiveDays = info.GetInt32("receiveDays");
        lastReceiveDay = info.GetString("lastReceiveDay");
        soundOpen = info.GetInt32("soundOpen");
        bagData = info.GetString("bagData");
        #endregion
        maxLevel = info.GetInt32("maxLevel");
        wearingClothesMan = info.GetString("wearingClothesMan");
        wearingClothesFemale = info.GetString("wearingClothesFemale");
        allClothes = info.GetString("allClothes");
        unlockBox = info.GetString("unlockBox");
        doingClothes = info.GetString("doingClothes");
        downIDs = info.GetString("downIDs");
		newCommerGift = info.GetInt32 ("newCommerGift");

		//弃用
		gameFirstTime = info.GetInt64("gameFirstTime");


        // On the first load on this device, while CSFirst is unset in PlayerPrefs, the loaded
        // values are overridden: maxLevel becomes 1, unlockBox becomes "00000" and noAD becomes
        // false. The flag lives in PlayerPrefs rather than in the save, so this happens once per
        // PlayerPrefs store.
        if (PlayerPrefs.GetInt("CSFirst",0) == 0)
        {
            PlayerPrefs.SetInt("CSFirst",1);
            maxLevel = 1;
            unlockBox = "00000";
            noAD = false;
        }
    }

    public void Save()
    {
        SaveLoad.SaveData(this, typeof(CSData));
    }
    /// <summary>
    /// Writes every field the serialization constructor reads, under the same key. The order of the
    /// AddValue calls does not matter, only the names.
    /// </summary>
    public  void GetObjectData(SerializationInfo info,
        StreamingContext context)
    {
		#region 自己的代码
        info.AddValue("noAD", noAD);
        info.AddValue("exp",exp);
        info.AddValue("coin",coin);
        info.AddValue("hasPurchase", hasPurchase);
        info.AddValue("receiveDays", receiveDays);
        info.AddValue("lastReceiveDay", lastReceiveDay);
        info.AddValue("soundOpen", soundOpen);
        info.AddValue("bagData", bagData);
        info.AddValue("wearingClothesMan", wearingClothesMan);
        info.AddValue("wearingClothesFemale", wearingClothesFemale);
        info.AddValue("allClothes", allClothes);
        info.AddValue("maxLevel", maxLevel);
        info.AddValue("unlockBox", unlockBox);
        info.AddValue("doingClothes", doingClothes);
        info.AddValue("downIDs", downIDs);
        info.AddValue("lastSignTime", lastSignTime);
        info.AddValue("signDay", signDay);
		info.AddValue("newCommerGift", newCommerGift);
        #endregion
        //弃用
        info.AddValue("gameFirstTime",gameFirstTime);
    }
}
