/*
 * Static helper that picks three material indexes per round and tracks material needs for a chosen
 * outfit. InitStuffs groups the StuffInfo templates by level and records a rate for each ID.
 * ResetWeight seeds seven weights, and RandomThreeMaterials draws from them through
 * GetIndexbyWeight, raising the unpicked weights after each draw. Needs loaded by SetNecessary
 * steer the first and third picks. SetSprite and SetBorderSprite turn picked indexes into sprites
 * for LevelPanel.level by matching ID % 100.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class StuffHelper
{
    public static StuffHelper Instance;

    /// <summary>
    /// 对每个素材对应加载不同的权重
    /// </summary>
    private static float[] weight = new float[7];

    /// <summary>
    /// 根据游戏关卡进行组织这些素材---材料程度由弱及强
    /// 关卡----素材列表
    /// </summary>
    public static Dictionary<int, List<StuffInfo>> StuffInfos = new Dictionary<int, List<StuffInfo>>();
    /// <summary>
    /// Maps a material ID to the count still needed. Keys are full IDs such as 103, which become
    /// index 3 by subtracting 100.
    /// </summary>
    private static Dictionary<int, int> necessaryMa = new Dictionary<int, int>();
    /// <summary>
    /// Indexes (ID % 100) of materials that NeedStuff found short; entries are only appended, never
    /// cleared here.
    /// </summary>
    public static List<int> ID = new List<int>();

    /// <summary>
    /// 素材的常态出现频率
    /// </summary>
    public static Dictionary<string, float> rate = new Dictionary<string, float>();

    /// <summary>
    /// 初始化加载物品
    /// </summary>
    public static void InitStuffs()
    {
        StuffInfo[] infos = TemplateManager.GetTemplateData<StuffInfoData>().data;

        for (int m = 0; m < infos.Length; m++)
        {
            // Level is parsed from text to group rows. A rate is kept only for the first row of
            // each ID, and later duplicates are ignored.
            if (!StuffInfos.ContainsKey(int.Parse(infos[m].Level)))
            {
                StuffInfos[int.Parse(infos[m].Level)] = new List<StuffInfo>();
            }
            StuffInfos[int.Parse(infos[m].Level)].Add(infos[m]);

            if (!rate.ContainsKey(infos[m].ID))
            {
                rate.Add(infos[m].ID, float.Parse(infos[m].Rate));
            }
        }

    }

    /// <summary>
    /// 清空素材常规出现概率
    /// </summary>
    public static void Clear()
    {
        rate.Clear();
    }

    /// <summary>
    /// 打乱数组顺序并取前三个元素
    /// </summary>
    public static int[] GetDisorderBytes(int[] byt)
    {
        int i = 1;
        int length = byt.Length;
        int index = 0;
        int temp = 0;
        // Each position from the front swaps with a random, strictly later position (the int
        // Random.Range excludes length), shuffling the caller's array in place before the first
        // three are copied out.
        while (i != length)
        {
            int num = Random.Range(i++, length);

            temp = byt[index];
            byt[index] = byt[num];
            byt[num] = temp;

            index++;
        }

        int[] t = new int[3];
        for (int j = 0; j < 3; j++)
        {
            t[j] = byt[j];
        }
        return t;
    }


    /// <summary>
    /// 从玩家数据获取必需素材
    /// </summary>
    public static void SetNecessary()
    {
        necessaryMa = Player.instance.GetNecessaryMa();
    }

    public static void RemoveNecessaryMa(int id, int count)
    {
        if (necessaryMa.ContainsKey(id))
        {
            // Entries leave once the need is met, so a met need is no longer offered.
            necessaryMa[id] -= count;
            if (necessaryMa[id] <= 0)
            {
                necessaryMa.Remove(id);
            }
        }
    }

    /// <summary>
    /// 随机三种目标素材
    /// </summary>
    /// <returns></returns>
    public static int[] RandomThreeMaterials()
    {
        int[] ma = new int[3];

        // Each draw raises the other weights so later picks favour what was not just chosen. For
        // example, after ResetWeight, drawing index 1 leaves 0.3, 0.8, 0.9, 0.6, 0.6, 0.3, 0.3.
        for (int i = 0; i < ma.Length; i++)
        {
            ma[i] = GetIndexbyWeight(i);
            AddWeightExcept(ma[i]);
        }
        return ma;
    }

    /// <summary>
    /// 重置素材出现的原始概率
    /// </summary>
    public static void ResetWeight()
    {
        weight[0] = 0.2f;
        weight[1] = 0.8f;
        weight[2] = 0.8f;
        weight[3] = 0.5f;
        weight[4] = 0.5f;
        weight[5] = 0.2f;
        weight[6] = 0.2f;
    }

    private static void AddWeightExcept(int index)
    {
        for (int j = 0; j < weight.Length; j++)
        {
            if (j != index)
            {
                weight[j] += 0.1f;
            }
            else if (weight[j] >= 1)
            {
                weight[j] = 0;
            }
        }
    }

    /// <summary>
    /// 根据权重所有的百分比取一个值 选择获得的素材Index
    /// </summary>
    /// <returns></returns>
    private static int GetIndexbyWeight(int pick)
    {
        // Picks 0 and 2 come straight from necessaryMa while any need remains, so with a single
        // needed ID both land on the same index. Pick 1 always goes through the weights.
        if (pick != 1)
        {
            if (necessaryMa.Count > 0)
            {
                if (necessaryMa.Keys.Count == 1)
                {
                    return necessaryMa.Keys.ToList()[0] - 100;
                }
                else
                {
                    return necessaryMa.Keys.ToList()[Random.Range(0, necessaryMa.Keys.Count)] - 100;
                }
            }
        }
        float total = 0;
        List<int> nums = new List<int>();
        for (int i = 0; i < weight.Length; i++)
        {
            total += weight[i];
            // Any weight above 1 joins a forced pool, and the result is then chosen uniformly from
            // that pool instead of by proportional draw.
            if (weight[i] > 1)
            {
                nums.Add(i);
            }
        }


        if (total == 0.1f)
        {
            ResetWeight();
            for (int i = 0; i < weight.Length; i++)
            {
                total += weight[i];
                if (weight[i] >= 1)
                {
                    nums.Add(i);
                }
            }
        }
        if (nums.Count > 0)
        {
            return nums[Random.Range(0, nums.Count)];
        }
        else
        {
            // Builds cumulative shares of the total. With the reset weights (total 3.2) they are
            // 0.0625, 0.3125, 0.5625, 0.71875, 0.875, 0.9375 and 1.0, so a Random.value of 0.4
            // returns index 2.
            float[] cumulativeShares = new float[7];
            for (int i = 0; i < cumulativeShares.Length; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    {
                        cumulativeShares[i] += weight[j] / total;
                    }
                }
            }
            float a = Random.value;
            for (int i = 0; i < cumulativeShares.Length; i++)
            {
                if (i == 0)
                {
                    if (a > 0 && a <= cumulativeShares[i])
                    {
                        return i;
                    }
                }
                else
                {
                    if (a > cumulativeShares[i - 1] && a <= cumulativeShares[i])
                    {
                        return i;
                    }
                }
            }
        }
        // Reached when no share range matched, such as a Random.value of exactly 0 or a rounding
        // gap at the top.
        return 6;
    }

    /// <summary>
    /// Stored in PlayerPrefs under "clothID", so it persists between sessions; it reads -1 when
    /// never set.
    /// </summary>
    public static int clothID
    {
        get
        {
            return PlayerPrefs.GetInt("clothID", -1);
        }
        set
        {
            PlayerPrefs.SetInt("clothID", value);
        }
    }

    /// <summary>
    /// 记录服装所需但当前数量不足的素材
    /// </summary>
    /// <param name="data"></param>
    public static void NeedStuff(ClothInfo data)
    {
        clothID = data.ID;
        // NeedItems is "id:count" pairs joined by ';'. A missing item counts as 0 owned, so
        // "105:3" with one owned adds index 5.
        string[] s = data.NeedItems.Split(';');
        for (int j = 0; j < s.Length; j++)
        {
            int num = 0, lastNum = 0;
            num = int.Parse(s[j].Split(':')[1]);
            string d = s[j].Split(':')[0];
            Player.instance.items.TryGetValue(d, out lastNum);
            if (num - lastNum > 0)
            {
                ID.Add(int.Parse(d) % 100);
            }
        }
    }

    /// <summary>
    /// 计算服装所需素材与自己所拥有的素材数量差值
    /// </summary>
    /// <param name="stuffId"></param>
    /// <returns></returns>
    public static int CheckNum(string stuffId)
    {
        string[] s = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(clothID).NeedItems.Split(';');
        for (int j = 0; j < s.Length; j++)
        {
            int lastNum = 0;
            string d = s[j].Split(':')[0];
            if (stuffId == d)
            {
                int num = int.Parse(s[j].Split(':')[1]);
                Player.instance.items.TryGetValue(d, out lastNum);

                // Counts collected this round on GamePanel are added, matched by the first
                // space-separated word of each stuffSp entry's string form. For example, need 5,
                // own 2 and collected 1 returns 2, and a met need returns 0.
                for (int i = 0; i < 3; i++)
                {
                    if (d == GamePanel.instance.stuffSp[i].ToString().Split(' ')[0])
                    {
                        lastNum += GamePanel.instance.stuffCount[i];
                        break;
                    }
                }

                if (num - lastNum > 0)
                {
                    return num - lastNum;
                }
                else
                {
                    return 0;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 根据素材索引加载对应的素材图片
    /// </summary>
    /// <returns></returns>
    public static Sprite[] SetSprite(int[] n)
    {
        Sprite[] threeMaterials = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            // Scans the current level's list for an ID whose last two digits equal the index. A
            // later match overwrites an earlier one, and no match leaves null.
            foreach (StuffInfo j in StuffInfos[LevelPanel.level])
            {
                if (int.Parse(j.ID) % 100 == n[i])
                {
                    threeMaterials[i] = Resources.Load<Sprite>("Image/Stuff/" + j.IconPath.Split('.')[0]);
                }
            }
        }
        return threeMaterials;
    }

    /// <summary>
    /// 根据素材索引加载对应的素材边框图片
    /// </summary>
    /// <returns></returns>
    public static Sprite[] SetBorderSprite(int[] n)
    {
        Sprite[] threeMaterials = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            foreach (StuffInfo j in StuffInfos[LevelPanel.level])
            {
                if (int.Parse(j.ID) % 100 == n[i])
                {
                    // The border sprite name is the base name plus its own third character, so
                    // IconPath "ab3.png" loads "Image/Stuff/ab33".
                    threeMaterials[i] = Resources.Load<Sprite>("Image/Stuff/" + j.IconPath.Split('.')[0] + j.IconPath.Split('.')[0][2]);
                }
            }
        }
        return threeMaterials;
    }

    public static string GetID(int n)
    {
        // Prefixes "10", so GetID(5) is "105", which maps back to 5 under the ID % 100 used above.
        return "10" + n.ToString();
    }

    public static float GetStuffRate(string stuffId)
    {
        // Reads the template directly rather than the rate dictionary.
        return float.Parse(TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(stuffId).Rate);
    }
}
