/*
 * Holds the shop-tab red dot and the per-level-button red dots that the shop logic toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TJ.IAP;
using TJ.DevKit;

public partial class MainPanel : PanelLogic
{
    private GameObject shopRedPoint;

    /// <summary>
    /// 关卡按钮上的红点
    /// </summary>
    private Dictionary<int, GameObject> levelRedPoints;
}
