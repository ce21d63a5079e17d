/// <summary>
/// A purchase: Value is its price in yuan, as text.
/// </summary>
public class ShopInfo : ITemplate<int>
{
    public int ID;
    public string Value;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class ShopInfoData : TemplateDict<int, ShopInfo>
{
}
