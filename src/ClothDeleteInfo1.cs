/// <summary>
/// A cloth taken out of the game.
/// </summary>
public class ClothDeleteInfo1 : ITemplate<int>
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

public class ClothDeleteInfo1Data : TemplateDict<int, ClothDeleteInfo1>
{
}
