/*
 * Shows a newcomer gift. Pressing GetBtn grants coins plus five each of materials 101 to 106, sets
 * NewCommerGift to 1, hides this panel and the main panel's newcomer button, and starts guide 4.
 * On Android the gift waits for a rewarded ad. On iPhone the press does nothing, and on other
 * platforms the gift is granted directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewCommerPanel : PanelLogic
{
    Button NewCommerPanelCloseBtn;
    static Action kc;
    public NewCommerPanel() :
        base("NewCommerPanel")
    { }
    protected override void OnInit()
    {

    }
    protected override void OnOpen(object[] showParams)
    {
        base.OnOpen(showParams);
        BindButton("GetBtn", Get);
    }
    /// <summary>
    /// Looks up the close button that Start binds, so this lookup has to happen before Start runs.
    /// </summary>
    void Awake() {
        NewCommerPanelCloseBtn = this.gameObject.FindChild<Button>("NewCommerPanelCloseBtn");
    }
    // Use this for initialization
    void Start () {
        base.BindButton(NewCommerPanelCloseBtn, () =>
        {
            Debug.Log("----------关闭界面--------");
            base.HideSelf();
        });
    }
    void OnEnable() {

    }
    void Get()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            // The reward callback repeats the direct grant from the default branch; when no ad is
            // available, a toast is shown and nothing is granted.
            case RuntimePlatform.Android:
                TJAds.Param p = new TJAds.Param();
                p.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:1000", "101:5", "102:5", "103:5", "104:5", "105:5", "106:5" });
                    Player.instance.NewCommerGift = 1;
                    HideSelf();
                    MainPanel mainPanel = UIManager.GetPanelScript<MainPanel>();
                    if (mainPanel != null)
                        mainPanel.HidenewCommerBtn();
                    Player.instance.StartGuide(4);

                });

                p.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    TJ.DevKit.TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                p.extraAd = true;
                TJAds.ShowReward(p);
                break;
            default:
                UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:1000", "101:5", "102:5", "103:5", "104:5", "105:5", "106:5" });
                Player.instance.NewCommerGift = 1;
                HideSelf();
                MainPanel mainPanel = UIManager.GetPanelScript<MainPanel>();
                if (mainPanel != null)
                    mainPanel.HidenewCommerBtn();
                Player.instance.StartGuide(4);
                break;
        }
    }
    protected override void OnClose(bool pushSelf)
    {

    }
}
