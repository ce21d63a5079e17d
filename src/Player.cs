/*
 * Holds the player's saved progress in one lazily created object. The constructor loads the save
 * record, creating one if it is absent, and unpacks its ';'-joined strings into items, allClothes,
 * doingClothes and two Figures. Each changing member repacks what it changed into the record,
 * saves it at once, and then raises the matching callback so views can refresh. Crafting stores
 * each cloth's finish time, and a one-second timer reports the remaining seconds through
 * _timeCallBack until GetCloth removes the entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 玩家数据：金币、背包、经验、服装、制作、签到、月卡。每次改动都写回存档。
/// </summary>
public class Player
{
    private static Player mInstance;

    public static Player instance
    {
        get
        {
            // Created on first access, which is also when the save is read; the private
            // constructor allows no other instance.
            if (mInstance == null)
            {
                mInstance = new Player();
            }
            return mInstance;
        }
    }

    private CSData data;

    /// <summary>
    /// 背包：素材ID → 数量
    /// </summary>
    public Dictionary<string, int> items;

    /// <summary>
    /// 已拥有服装
    /// </summary>
    public List<int> allClothes;

    /// <summary>
    /// 制作中的服装：服装ID → 完成时间
    /// </summary>
    public Dictionary<int, DateTime> doingClothes;

    public Figure female;
    public Figure male;
    public Figure activePet;

    public Action<int> coinCallBack;
    public Action<bool> addItemCallBack;
    public Action<int> soundCallBack;
    public Action<Gender> onSelectedCallBack;
    /// <summary>
    /// 制作中每秒回调：服装ID，剩余秒数
    /// </summary>
    public Action<int, long> _timeCallBack;

    public bool levelUp;
    public bool guiding;

    private Player()
    {
        data = SaveLoad.LoadData(typeof(CSData)) as CSData;
        // When no record can be loaded, a default one is saved and read back, so data is set for
        // everything below.
        if (data == null)
        {
            new CSData().Save();
            data = SaveLoad.LoadData(typeof(CSData)) as CSData;
        }
        // A stored level below 1 is raised to primary, so MaxLevel starts at 1 or more.
        if (data.maxLevel < (int)Level.primary)
        {
            data.maxLevel = (int)Level.primary;
        }

        items = new Dictionary<string, int>();
        // bagData is "id:count;…". A count that fails to parse becomes 0, and a repeated id keeps
        // its last count.
        foreach (var item in Split(data.bagData))
        {
            string[] s = item.Split(':');
            items[s[0]] = UtilTools.IntParse(s[1], 0);
        }
        allClothes = new List<int>();
        foreach (var item in Split(data.allClothes))
        {
            allClothes.Add(UtilTools.IntParse(item, 0));
        }
        doingClothes = new Dictionary<int, DateTime>();
        // Each entry is "clothID:ticks", the finish time written as DateTime ticks by SaveClothes.
        foreach (var item in Split(data.doingClothes))
        {
            string[] s = item.Split(':');
            doingClothes[UtilTools.IntParse(s[0], 0)] = new DateTime(long.Parse(s[1]));
        }

        // Each Figure gets a closure that writes its wearing string into its own field of the
        // record and saves.
        female = new Figure(Gender.FEMALE, data.wearingClothesFemale, (s) =>
        {
            data.wearingClothesFemale = s;
            data.Save();
        });
        male = new Figure(Gender.MALE, data.wearingClothesMan, (s) =>
        {
            data.wearingClothesMan = s;
            data.Save();
        });
        activePet = female;

        // Resumes the countdown for crafting that was left unfinished in the last run.
        if (doingClothes.Count > 0)
        {
            StartDoingTimer();
        }
    }

    private static string[] Split(string s)
    {
        // Null or empty gives no entries, and empty pieces from doubled or trailing ';' are
        // dropped.
        if (string.IsNullOrEmpty(s))
        {
            return new string[0];
        }
        return s.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }

    #region 金币
    /// <summary>
    /// Only reports the balance through coinCallBack; nothing is changed.
    /// </summary>
    public void GetCoin()
    {
        if (coinCallBack != null)
        {
            coinCallBack(data.coin);
        }
    }

    public int GetCoinInt()
    {
        return data.coin;
    }

    public void AddCoin(int num)
    {
        data.coin += num;
        data.Save();
        GetCoin();
    }

    public bool CostCoin(int num)
    {
        // A short balance is refused with no change; otherwise the amount is deducted, saved and
        // reported.
        if (data.coin < num)
        {
            return false;
        }
        data.coin -= num;
        data.Save();
        GetCoin();
        return true;
    }
    #endregion

    #region 背包
    public void AddItem(string id, int count)
    {
        int num = 0;
        // A missing id counts from 0, so the first add of 3 stores 3; a negative count lowers the
        // stock.
        items.TryGetValue(id, out num);
        items[id] = num + count;
        SaveBagData();
        if (addItemCallBack != null)
        {
            addItemCallBack(false);
        }
    }

    public void SaveBagData()
    {
        List<string> s = new List<string>();
        foreach (var item in items)
        {
            s.Add(item.Key + ":" + item.Value);
        }
        data.bagData = string.Join(";", s.ToArray());
        data.Save();
    }
    #endregion

    #region 等级
    public int MaxLevel
    {
        get
        {
            return data.maxLevel;
        }
    }

    /// <summary>
    /// 当前等级内的经验，满了升级（最高5级）
    /// </summary>
    public int Exp
    {
        get
        {
            return data.exp;
        }
        set
        {
            // Overflow carries into levels up to highClass. Say level 1 needs 100 and level 2
            // needs 120: setting 250 leaves 150 at level 2, then 30 at level 3, and levelUp is
            // set. At highClass the value is kept whole.
            data.exp = value;
            while (data.maxLevel < (int)Level.highClass)
            {
                LevelInfo info = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(data.maxLevel);
                if (data.exp < info.MaxExp)
                {
                    break;
                }
                data.exp -= info.MaxExp;
                data.maxLevel++;
                levelUp = true;
            }
            data.Save();
        }
    }
    #endregion

    #region 服装
    public void GetCloth(int id, Action then = null)
    {
        // Adds the cloth only once and ends any crafting of it, then saves and runs then.
        if (!allClothes.Contains(id))
        {
            allClothes.Add(id);
        }
        doingClothes.Remove(id);
        SaveClothes();
        if (then != null)
        {
            then();
        }
    }

    public void GetCloth(ClothInfo info, Action then = null)
    {
        GetCloth(info.ID, then);
    }

    private void SaveClothes()
    {
        // Stores owned ids as "id;id" and crafting as "id:ticks;…", the forms the constructor
        // reads back.
        data.allClothes = string.Join(";", allClothes.ConvertAll(i => i.ToString()).ToArray());
        List<string> s = new List<string>();
        foreach (var item in doingClothes)
        {
            s.Add(item.Key + ":" + item.Value.Ticks);
        }
        data.doingClothes = string.Join(";", s.ToArray());
        data.Save();
    }

    /// <summary>
    /// 扣除材料和金币，开始制作
    /// </summary>
    public void CostItem(ClothInfo info, Action then)
    {
        // When materials or coins fall short, nothing is deducted and then is not called.
        if (!IsEnough(info))
        {
            return;
        }
        foreach (var item in Split(info.NeedItems))
        {
            string[] s = item.Split(':');
            items[s[0]] -= UtilTools.IntParse(s[1], 0);
        }
        // Coins are taken here directly; the SaveBagData call below saves the whole record, coin
        // included.
        data.coin -= info.Price;
        SaveBagData();
        StartDoing(info);
        GetCoin();
        if (then != null)
        {
            then();
        }
    }

    /// <summary>
    /// 看视频免材料开始制作
    /// </summary>
    public void WatchAdGetItem(ClothInfo info, Action then)
    {
        // Starts crafting without taking materials or coins, and only from inside the callback
        // handed to ShowReward.
        Ads.ins.ShowReward(() =>
        {
            StartDoing(info);
            if (then != null)
            {
                then();
            }
        });
    }

    public void WatchAdCollet(ClothInfo info, Action then)
    {
        WatchAdGetItem(info, then);
    }

    private void StartDoing(ClothInfo info)
    {
        // The finish time is now plus MakeTime seconds; starting the same cloth again replaces its
        // earlier finish time.
        doingClothes[info.ID] = DateTime.Now.AddSeconds(info.MakeTime);
        SaveClothes();
        StartDoingTimer();
    }

    /// <summary>
    /// 剩余秒数，完成后为负
    /// </summary>
    public long GetTime(int id)
    {
        DateTime end;
        if (!doingClothes.TryGetValue(id, out end))
        {
            // A cloth that is not being crafted reports 0.
            return 0;
        }
        long seconds = (long)Math.Ceiling((end - DateTime.Now).TotalSeconds);
        // Rounds up, and a finished cloth reports below 0: an end 2.3 s ahead gives 3; an end 0.4
        // s past gives Ceiling 0, which returns -1.
        return seconds > 0 ? seconds : seconds - 1;
    }

    private bool IsEnough(ClothInfo info)
    {
        foreach (var item in Split(info.NeedItems))
        {
            string[] s = item.Split(':');
            int num = 0;
            items.TryGetValue(s[0], out num);
            if (num < UtilTools.IntParse(s[1], 0))
            {
                return false;
            }
        }
        // Every listed material must be held in the needed count, with a missing one counting as
        // 0, and the coins must cover Price.
        return data.coin >= info.Price;
    }

    /// <summary>
    /// 找一件现在就能制作的服装
    /// </summary>
    public ClothInfo GetCanDoCloth()
    {
        foreach (var info in TemplateManager.GetTemplateData<ClothInfoData>().data)
        {
            // Returns the first entry, in the order data yields them, that the level allows, that
            // is neither owned nor being crafted, and that is affordable.
            if (info.Level <= MaxLevel && !allClothes.Contains(info.ID) && !doingClothes.ContainsKey(info.ID) && IsEnough(info))
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// 选中服装(StuffHelper.clothID)还缺的材料：素材ID → 缺少数量
    /// </summary>
    public Dictionary<int, int> GetNecessaryMa()
    {
        Dictionary<int, int> necessary = new Dictionary<int, int>();
        ClothInfo info = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(StuffHelper.clothID);
        // When StuffHelper.clothID names no cloth, an empty map is returned.
        if (info == null)
        {
            return necessary;
        }
        foreach (var item in Split(info.NeedItems))
        {
            string[] s = item.Split(':');
            int num = 0;
            items.TryGetValue(s[0], out num);
            // For example, needing "5:3" with 1 held gives a lack of 2, stored as 5 → 2; materials
            // held at or above the need are left out.
            int lack = UtilTools.IntParse(s[1], 0) - num;
            if (lack > 0)
            {
                necessary[UtilTools.IntParse(s[0], 0)] = lack;
            }
        }
        return necessary;
    }

    /// <summary>
    /// 删掉下架的服装
    /// </summary>
    public void CheckDelete(Action then)
    {
        bool deleted = false;
        foreach (var item in TemplateManager.GetTemplateData<ClothDeleteInfo1Data>().data)
        {
            // With |=, deleted stays true once any Remove succeeds; the record is saved and then
            // is called only when something was removed.
            deleted |= allClothes.Remove(item.ID);
            deleted |= doingClothes.Remove(item.ID);
        }
        if (deleted)
        {
            SaveClothes();
            if (then != null)
            {
                then();
            }
        }
    }

    public void SelectActivePet(Gender gender)
    {
        Figure pet = gender == Gender.MALE ? male : female;
        // Selecting the figure that is already active does nothing and raises no callback.
        if (pet == activePet)
        {
            return;
        }
        activePet = pet;
        if (onSelectedCallBack != null)
        {
            onSelectedCallBack(gender);
        }
    }

    private void StartDoingTimer()
    {
        // Only one DoingTimer exists at a time, so repeated StartDoing calls don't stack ticks.
        if (!TimerManager.IsHaveTimer("DoingTimer"))
        {
            TimerManager.AddDelayTimer("DoingTimer", 1, OnDoingTimer);
        }
    }

    private void OnDoingTimer(object[] args)
    {
        // Re-arms first, so ticking goes on every second for the rest of the run, even when
        // nothing is left to craft.
        TimerManager.AddDelayTimer("DoingTimer", 1, OnDoingTimer);
        // Loops over a copy of the keys and checks each one again, because a callback may call
        // GetCloth, which removes entries from doingClothes.
        foreach (var id in new List<int>(doingClothes.Keys))
        {
            if (doingClothes.ContainsKey(id) && _timeCallBack != null)
            {
                _timeCallBack(id, GetTime(id));
            }
        }
    }
    #endregion

    #region 签到
    public int SignDay
    {
        get
        {
            return data.signDay;
        }
    }

    public bool CheckTodaySignInState()
    {
        // Compares calendar dates in local time; an unset value of 0 is year 1 and so never today.
        return new DateTime(data.lastSignTime).Date == DateTime.Now.Date;
    }

    public long GetSignInTime()
    {
        return data.lastSignTime;
    }

    /// <summary>
    /// 每天一次，回调签到总天数
    /// </summary>
    public void SignIn(Action<int> then)
    {
        // At most one sign-in per calendar day; signDay counts all sign-ins, not a streak.
        if (CheckTodaySignInState())
        {
            return;
        }
        data.signDay++;
        data.lastSignTime = DateTime.Now.Ticks;
        data.Save();
        if (then != null)
        {
            then(data.signDay);
        }
    }
    #endregion

    #region 月卡
    public void SetHasPurchase(int value)
    {
        data.hasPurchase = value;
        data.Save();
    }

    public int GetHasPurchase()
    {
        return data.hasPurchase;
    }

    public int GetReceiveDays()
    {
        return data.receiveDays;
    }

    public void AddReceiveDays()
    {
        data.receiveDays++;
        data.Save();
    }

    public void ResetReceiveDays()
    {
        data.receiveDays = 0;
        data.Save();
    }

    private static string Today()
    {
        // A fixed month/day/year format with the invariant culture, so the string compares equal
        // all day whatever the device's locale.
        return DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
    }

    public void SaveLastReceiveDay()
    {
        data.lastReceiveDay = Today();
        data.Save();
    }

    public bool CheckTodayHasReceive()
    {
        return data.lastReceiveDay == Today();
    }

    public bool CheckReceiveEnable()
    {
        // A reward can be claimed when hasPurchase is 1 and SaveLastReceiveDay has not yet stored
        // today's string.
        return data.hasPurchase == 1 && !CheckTodayHasReceive();
    }
    #endregion

    #region 设置
    public bool NoAD
    {
        get
        {
            return data.noAD;
        }
        set
        {
            data.noAD = value;
            data.Save();
        }
    }

    /// <summary>
    /// 0 开，1 关
    /// </summary>
    public int SoundOpen
    {
        get
        {
            return data.soundOpen;
        }
        set
        {
            // Saves and then passes the new value to soundCallBack.
            data.soundOpen = value;
            data.Save();
            if (soundCallBack != null)
            {
                soundCallBack(value);
            }
        }
    }

    public int NewCommerGift
    {
        get
        {
            return data.newCommerGift;
        }
        set
        {
            data.newCommerGift = value;
            data.Save();
        }
    }

    public int GameTimes
    {
        get
        {
            // Kept in PlayerPrefs, apart from the save record.
            return PlayerPrefs.GetInt("GameTimes", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GameTimes", value);
        }
    }

    public void StartGuide(int group)
    {
        // guiding stays true until GuidePanel runs past the last text of the group.
        guiding = true;
        UIManager.CreatePanel<GuidePanel>(true, group);
    }
    #endregion

    #region 插屏
    public void CheckEntergameAD()
    {
        //华为渠道不展示插屏广告
        if (!Global.HasRemoveAd && !TJApp.channel.Equals("huawei"))
        {
            Ads.ins.ShowNormal();
        }
    }

    public void CheckBackMainAD()
    {
        // Returning to the main screen uses the same check as entering a game.
        CheckEntergameAD();
    }
    #endregion
}
