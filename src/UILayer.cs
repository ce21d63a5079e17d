/// <summary>
/// 面板层级（即面板Canvas的sortingOrder）
/// </summary>
public enum UILayer
{
    normal = 1,
    /// <summary>
    /// 在普通面板及其内部弹框(6)之上，再按GetTopPanelIndex依次叠加
    /// </summary>
    Top = 10,
}
