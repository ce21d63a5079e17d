/*
 * Creates panels from Resources/UI by type name, keeps one per type and orders them under the
 * canvas. Opening moves a panel to the last sibling. Top-layer panels are also tracked in
 * topPanels and placed after it again, so they stay above normal panels. Hiding closes and
 * deactivates a panel, re-sorts the top list and may destroy the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板的创建、显示、隐藏与层级
/// </summary>
public static class UIManager
{
    private static Dictionary<Type, PanelLogic> panels = new Dictionary<Type, PanelLogic>();

    /// <summary>
    /// 打开中的Top层面板，越靠后越在上面
    /// </summary>
    public static List<PanelLogic> topPanels = new List<PanelLogic>();

    /// <summary>
    /// 创建（或复用还在的）面板，从Resources/UI/类名 加载界面
    /// </summary>
    public static T CreatePanel<T>(bool show = true, params object[] showParams) where T : PanelLogic
    {
        // Reuses a registered panel even while it is hidden, so Open runs again on the same
        // instance.
        T panel = GetPanelScript<T>();
        if (panel == null)
        {
            string panelName = typeof(T).Name;
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + panelName));
            go.name = panelName;
            go.transform.SetParent(UICanvas.instance.transform, false);
            panel = go.AddComponent<T>();
            // Registered before Init, so lookups made during Init find this panel.
            panels[typeof(T)] = panel;
            panel.Init(panelName);
        }
        if (show)
        {
            panel.Open(showParams);
        }
        return panel;
    }

    public static T GetPanelScript<T>() where T : PanelLogic
    {
        PanelLogic panel;
        if (panels.TryGetValue(typeof(T), out panel))
        {
            // A destroyed panel compares equal to null, so its stale entry is dropped.
            if (panel != null)
            {
                return (T)panel;
            }
            panels.Remove(typeof(T));
        }
        return null;
    }

    public static bool HasPanel<T>() where T : PanelLogic
    {
        return GetPanelScript<T>() != null;
    }

    public static void HidePanel(PanelLogic panel)
    {
        panel.Close();
        panel.gameObject.SetActive(false);
        // Only Top panels are in the list, so only they trigger a re-sort.
        if (topPanels.Remove(panel))
        {
            SortTopPanels();
        }
        if (panel.bDestoryOnHide)
        {
            PanelLogic registered;
            // Unregisters only when the entry is this same panel, so a newer panel of the same
            // type stays registered.
            if (panels.TryGetValue(panel.GetType(), out registered) && registered == panel)
            {
                panels.Remove(panel.GetType());
            }
            UnityEngine.Object.Destroy(panel.gameObject);
        }
    }

    public static UILayer GetPanelLayer(PanelLogic panel)
    {
        // Matches on the type name, so a class that is not listed falls back to normal.
        switch (panel.GetType().Name)
        {
            case "LoadingPanel":
            case "DialogPanel":
            case "AwardPanel":
            case "GuidePanel":
            // MainPanel.OnInit opens SignInPanel before MainPanel itself comes to the front
            case "SignInPanel":
                return UILayer.Top;
            default:
                return UILayer.normal;
        }
    }

    public static int GetTopPanelIndex(PanelLogic panel)
    {
        // Panels not in the list give 0 instead of -1.
        return Mathf.Max(0, topPanels.IndexOf(panel));
    }

    /// <summary>
    /// 面板打开后放到最前面，Top层面板始终在普通面板之上
    /// </summary>
    public static void OnPanelOpenFunc(PanelLogic panel)
    {
        if (GetPanelLayer(panel) == UILayer.Top)
        {
            // Remove followed by Add moves an already open panel to the end of the list, which is
            // the top.
            topPanels.Remove(panel);
            topPanels.Add(panel);
        }
        panel.transform.SetAsLastSibling();
        // Runs after the panel moves last, so Top panels are moved after it again; a normal panel
        // opened over an open DialogPanel leaves the dialog above it.
        SortTopPanels();
        if (panel.isSound)
        {
            SoundManager.Play(SoundManager.SoundType.openWindow);
        }
    }

    private static void SortTopPanels()
    {
        // Drops destroyed panels before their transforms are touched.
        topPanels.RemoveAll(p => p == null);
        foreach (PanelLogic top in topPanels)
        {
            top.UpdateUIFlag();
            top.transform.SetAsLastSibling();
        }
    }
}
