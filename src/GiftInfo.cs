/// <summary>
/// A gift; loaded with the others, read by nobody.
/// </summary>
public class GiftInfo : ITemplate<int>
{
    public int ID;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class GiftInfoData : TemplateDict<int, GiftInfo>
{
}
