/// <summary>
/// A tutorial text of a Group (1, 3 or 4); a group's rows follow in ID order.
/// </summary>
public class Guide : ITemplate<int>
{
    public int ID;
    public int Group;
    public string Content;

    public int GetKey()
    {
        return ID;
    }

    public void Init()
    {
    }
}

public class GuideData : TemplateDict<int, Guide>
{
}
