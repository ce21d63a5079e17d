using System.Collections.Generic;

/// <summary>
/// A cloth. NeedItems is "materialID:count;…", Price is in coins, MakeTime the crafting seconds.
/// Icon, when set, is an image under "ICON/"; IconPath and IconPath2 are sprites of the atlas of
/// its Gender and Type, IconPath2 empty when the cloth has no second part.
/// </summary>
public class ClothInfo : ITemplate<int>
{
    public int ID;
    public string Name;
    public string Icon;
    public string IconPath;
    public string IconPath2;
    public string Position;
    public string Position2;
    public int Sort1;
    public int Sort2;
    public int Gender;
    public int Type;
    public int Level;
    public int Price;
    public string NeedItems;
    public string Label1;
    public string Label2;
    public int MakeTime;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class ClothInfoData : TemplateDict<int, ClothInfo>
{
    /// <summary>
    /// Female clothes by level, every level from primary to highClass present.
    /// </summary>
    public Dictionary<int, List<ClothInfo>> femaleCloth;

    public override void Init()
    {
        base.Init();
        femaleCloth = new Dictionary<int, List<ClothInfo>>();
        for (int level = (int)Level.primary; level <= (int)Level.highClass; level++)
        {
            femaleCloth[level] = new List<ClothInfo>();
        }
        Visit((ClothInfo info) =>
        {
            if (info.Gender == (int)Gender.FEMALE)
            {
                femaleCloth[info.Level].Add(info);
            }
        });
    }
}
