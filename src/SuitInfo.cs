using System.Collections.Generic;

/// <summary>
/// A suit: the cloth IDs it is made of, shown with the image "ICON/&lt;SuitIcon&gt;".
/// </summary>
public class SuitInfo : ITemplate<int>
{
    public int ID;
    public string SuitName;
    public string SuitIcon;
    public int Gender;
    public int Level;
    public int[] clothes;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class SuitInfoData : TemplateDict<int, SuitInfo>
{
    /// <summary>
    /// Female suits by level; a level without suits has no entry.
    /// </summary>
    public Dictionary<int, List<SuitInfo>> femaleSuit;

    public override void Init()
    {
        base.Init();
        femaleSuit = new Dictionary<int, List<SuitInfo>>();
        Visit((SuitInfo info) =>
        {
            if (info.Gender == (int)Gender.FEMALE)
            {
                if (!femaleSuit.ContainsKey(info.Level))
                {
                    femaleSuit[info.Level] = new List<SuitInfo>();
                }
                femaleSuit[info.Level].Add(info);
            }
        });
    }
}
