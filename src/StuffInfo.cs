/// <summary>
/// A material. ID is "L0n": level L, slot n (0 the special material). Icon file "Image/Stuff/&lt;ID&gt;".
/// Price, Level and Rate are kept as text, as the callers parse them.
/// </summary>
public class StuffInfo : ITemplate<string>
{
    public string ID;
    public string Name;
    public string IconPath;
    public string Price;
    public string Level;
    public string Rate;

    public string GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class StuffInfoData : TemplateDict<string, StuffInfo>
{
}
