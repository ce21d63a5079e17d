/*
 * Base for a UI panel driven by UIManager. Init stores the name, registers top-layer panels, sets
 * the sort order from the layer and then calls the OnInit hook. Open and Close flip isShowing and
 * call the OnOpen, OnRefresh or OnClose hooks that subclasses override. UIFlag pushes the sort
 * order onto the panel's Canvas.
 */
using System;
using UnityEngine;

public class PanelLogic : UIBase
{
    private string _panelName;
    public bool isShowing = false;
    public bool bDestoryOnHide = false;

    /// <summary>
    /// 面板层级
    /// </summary>
    public int uiFlag = 1;

    /// <summary>
    /// 是否开启面板打开音效
    /// </summary>
    public bool isSound = true;

    public PanelLogic(string prefabId)
    {
        _panelName = prefabId;
    }

    public string panelName
    {
        get { return _panelName; }
    }

    /// <summary>
    /// Use this rather than the uiFlag field, since only the setter also updates the Canvas sorting
    /// order.
    /// </summary>
    public int UIFlag
    {
        get
        {
            return uiFlag;

        }
        set
        {
            uiFlag = value;
            ChangeFlag();
        }
    }

    public void Init(string panelName)
    {
        _panelName = panelName;

        UILayer layer = UIManager.GetPanelLayer(this);
        {
            bDestoryOnHide = true;
        }

        if (layer == UILayer.Top)
        {
            UIManager.topPanels.Add(this);
        }
        UpdateUIFlag(layer);

        OnInit();
    }

    /// <summary>
    /// Top panels add their index from GetTopPanelIndex to the layer value, so stacked top panels
    /// get distinct orders; this is why Init registers them in topPanels first.
    /// </summary>
    void UpdateUIFlag(UILayer flag)
    {
        if (flag == UILayer.Top)
        {
            flag += UIManager.GetTopPanelIndex(this);
        }
        UIFlag = (int)flag;
    }

    public void UpdateUIFlag()
    {
        UILayer flag = UIManager.GetPanelLayer(this);
        UpdateUIFlag(flag);
    }

    //UI显示
    public virtual void Open(params object[] showParams)
    {
        gameObject.SetActive(true);
        // A panel that is already showing gets OnRefresh instead, so OnOpen runs once per
        // open-close cycle.
        if (!isShowing)
        {
            isShowing = true;
            // An OnOpen exception is logged and swallowed: FindMaterial is skipped, but
            // OnPanelOpenFunc still runs.
            try
            {
                OnOpen(showParams);
                FindMaterial(transform);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        else
        {
            OnRefresh(showParams);
        }
        UIManager.OnPanelOpenFunc(this);

    }

    /// <summary>
    /// UI隐藏
    /// </summary>
    public virtual void Close(bool pushSelf = true)
    {
        // Closing a panel that is not showing does nothing, and the game object is left active
        // here.
        if (isShowing)
        {
            isShowing = false;
            OnClose(pushSelf);
            DestoryImageMaterial();
        }
    }

    /// <summary>
    /// 播放打开服务的音效
    /// </summary>
    protected virtual void PlayOpenAudio()
    {

    }

    /// <summary>
    /// 面板控件初始化
    /// </summary>
    protected virtual void OnInit()
    {

    }

    /// <summary>
    /// 面板第一次打开执行方法
    /// </summary>
    /// <param name="showParams"></param>
    protected virtual void OnOpen(object[] showParams)
    {

    }

    /// <summary>
    /// 面板关闭时执行的方法
    /// </summary>
    /// <param name="pushSelf"></param>
    protected virtual void OnClose(bool pushSelf)
    {

    }

    //当面板重新被打开显示时调用
    protected virtual void OnRefresh(object[] showParams)
    {

    }

    protected virtual void OnClick(GameObject sender, object param)
    {

    }

    protected virtual void OnClickClose()
    {

    }

    public void HideSelf(bool backPanel)
    {
        UIManager.HidePanel(this);
    }

    public void HideSelf()
    {
        UIManager.HidePanel(this);
    }

    public bool IsShow()
    {
        return isShowing;
    }

    //只改变了Canvas 下的Flag;
    void ChangeFlag()
    {
        // Returns early when the panel or its game object compares equal to null; uiFlag still
        // keeps the new value.
        if (this == null || gameObject == null)
        {
            return;
        }

        Canvas canvas = gameObject.GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.overrideSorting = true;
            canvas.sortingOrder = uiFlag;
        }
    }
}
