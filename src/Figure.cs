/*
 * Tracks what one figure wears, as part number to cloth id, restoring it from a saved "part:id;…"
 * string and writing the whole map back through the save callback after each public change.
 * SetCloth changes one part and raises onClothChanged; the public methods call it and then save.
 * CheckDel strips clothes the player no longer owns, going by Player.instance.allClothes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 穿衣角色（女孩、男孩）。
/// </summary>
public class Figure
{
    /// <summary>
    /// 穿戴：(int)ClothType → 服装ID，0 为没穿
    /// </summary>
    public Dictionary<int, int> wearing;

    public Action<ClothType, int> onClothChanged;

    private Gender gender;

    private Action<string> save;

    public Figure(Gender gender, string saved, Action<string> save)
    {
        this.gender = gender;
        this.save = save;
        wearing = new Dictionary<int, int>();
        // Parts Hair..Ornament start at their defaults, so each has an entry even when the save
        // lacks it; saved pairs then override them, and unparsable numbers become 0.
        for (int i = (int)ClothType.Hair; i <= (int)ClothType.Ornament; i++)
        {
            wearing[i] = GetDefault((ClothType)i);
        }
        if (!string.IsNullOrEmpty(saved))
        {
            foreach (var item in saved.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] s = item.Split(':');
                wearing[UtilTools.IntParse(s[0], 0)] = UtilTools.IntParse(s[1], 0);
            }
        }
    }

    /// <summary>
    /// 默认穿着：女孩的默认头发
    /// </summary>
    private int GetDefault(ClothType type)
    {
        // Only the female figure's hair has a non-zero default; every other part defaults to 0,
        // which means nothing is worn.
        if (gender == Gender.FEMALE && type == ClothType.Hair)
        {
            return 10002;
        }
        return 0;
    }

    private void Save()
    {
        List<string> s = new List<string>();
        foreach (var item in wearing)
        {
            s.Add(item.Key + ":" + item.Value);
        }
        // The save callback receives every entry, e.g. "0:5;1:0" for part 0 wearing id 5 and part
        // 1 bare, and is in charge of storing it.
        save(string.Join(";", s.ToArray()));
    }

    private void SetCloth(ClothType type, int id)
    {
        wearing[(int)type] = id;
        if (onClothChanged != null)
        {
            onClothChanged(type, id);
        }
    }

    public void ChangeCloth(ClothType type, int id)
    {
        SetCloth(type, id);
        Save();
    }

    /// <summary>
    /// 脱掉所有衣服，恢复默认
    /// </summary>
    public void ResetCloth()
    {
        // Resets every part first and then saves once, instead of saving per part.
        for (int i = (int)ClothType.Hair; i <= (int)ClothType.Ornament; i++)
        {
            SetCloth((ClothType)i, GetDefault((ClothType)i));
        }
        Save();
    }

    /// <summary>
    /// 已拥有的该部位服装，没有时为 null
    /// </summary>
    public List<int> GetClothByPart(ClothType type)
    {
        List<int> clothes = new List<int>();
        foreach (var info in TemplateManager.GetTemplateData<ClothInfoData>().data)
        {
            if (info.Type == (int)type && info.Gender == (int)gender && Player.instance.allClothes.Contains(info.ID))
            {
                clothes.Add(info.ID);
            }
        }
        // Returns null, not an empty list, when the figure owns nothing for that part.
        return clothes.Count > 0 ? clothes : null;
    }

    /// <summary>
    /// 脱掉已不再拥有的衣服
    /// </summary>
    public void CheckDel()
    {
        // Iterates a copy of the keys because SetCloth writes into wearing during the loop; a
        // default is kept even if it is not owned.
        foreach (var item in new List<int>(wearing.Keys))
        {
            int id = wearing[item];
            if (id != GetDefault((ClothType)item) && !Player.instance.allClothes.Contains(id))
            {
                SetCloth((ClothType)item, GetDefault((ClothType)item));
            }
        }
        Save();
    }
}
