/// <summary>
/// 资源路径
/// </summary>
public static class AssetDefine
{
    /// <summary>
    /// 编辑器下存档所在目录
    /// </summary>
    public const string AssetDataLoadPrefix = "Assets/";
}
