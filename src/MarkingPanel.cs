/*
 * A panel whose only control, CloseBtn, hides it.
 */
using UnityEngine;

/// <summary>
/// 评分界面。
/// </summary>
public class MarkingPanel : PanelLogic
{
    public MarkingPanel()
        : base("MarkingPanel")
    { }

    protected override void OnInit()
    {
        BindButton("CloseBtn", HideSelf);
    }
}
