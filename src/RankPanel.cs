/*
 * A panel bound to the "RankPanel" prefab that only runs the base open logic; its init and close
 * do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankPanel : PanelLogic
{
    public RankPanel() :
        base("RankPanel")
    { }
    protected override void OnInit()
    {

    }
    protected override void OnOpen(object[] showParams)
    {
        base.OnOpen(showParams);
    }
    protected override void OnClose(bool pushSelf)
    {

    }
}
