/// <summary>
/// Sign-in day 1..7 of the week: the coins it gives.
/// </summary>
public class SignInfo : ITemplate<int>
{
    public int ID;
    public int Coin;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class SignInfoData : TemplateDict<int, SignInfo>
{
}
