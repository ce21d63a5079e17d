/// <summary>
/// A player level (1..5): its name and the experience that fills it.
/// </summary>
public class LevelInfo : ITemplate<int>
{
    public int ID;
    public string Name;
    public int MaxExp;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class LevelInfoData : TemplateDict<int, LevelInfo>
{
}
