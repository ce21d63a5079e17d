/*
 * Shows the texts of one Guide group one at a time. Opening or refreshing the panel reloads the
 * group from showParams[0], sorted by ID, and each NextBtn press advances. Past the last text it
 * clears Player.instance.guiding and hides itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导：逐条显示一组Guide，点击下一条，结束后关闭。
/// </summary>
public class GuidePanel : PanelLogic
{
    private Text content;
    private List<Guide> guides;
    private int index;

    public GuidePanel()
        : base("GuidePanel")
    { }

    protected override void OnInit()
    {
        content = gameObject.FindChild<Text>("Content");
        BindButton("NextBtn", Next);
    }

    protected override void OnOpen(object[] showParams)
    {
        ShowGroup(Convert.ToInt32(showParams[0]));
    }

    protected override void OnRefresh(object[] showParams)
    {
        ShowGroup(Convert.ToInt32(showParams[0]));
    }

    private void ShowGroup(int group)
    {
        guides = new List<Guide>(TemplateManager.GetTemplateData<GuideData>().QueryAll(g => g.Group == group));
        guides.Sort((a, b) => a.ID.CompareTo(b.ID));
        // Starting at -1 lets Next show row 0; an empty group closes the panel at once.
        index = -1;
        Next();
    }

    private void Next()
    {
        index++;
        if (index >= guides.Count)
        {
            Player.instance.guiding = false;
            HideSelf();
            return;
        }
        content.text = guides[index].Content;
    }
}
