/*
 * Gives 50 coins for watching a rewarded ad by opening AwardPanel with "coin:50", whose OnOpen
 * credits the coins. Awake stores the latest instance in mInstance so other code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using TJ.DevKit;

public class WatchAdForRewardPanel : MonoBehaviour {

    public static WatchAdForRewardPanel mInstance;
    public GameObject WatchAdPanel;
    
    private void Awake() {
        mInstance = this;
    }

    public void ClosePanel() {
        WatchAdPanel.SetActive(false);
    }

    public void OpenPanel() {
        // The panel becomes visible only when TJCfgHelp allows ads.
        WatchAdPanel.SetActive(TJCfgHelp.TJCfgCanShowAD());
    }

    public void ADBtnClick() {
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJAds.Param param = new TJAds.Param();
                // On Android, the grant and the panel hide happen inside the reward callback; if
                // no ad is available, a toast is shown and the panel stays open.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, delegate 
                {
                    UIManager.CreatePanel<AwardPanel>(true, "coin:50");
                    WatchAdPanel.SetActive(false);
                });
                param.cbi.Add(TJ.DevKit.EventType.没有广告, delegate 
                {
                   TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = true;
                TJAds.ShowReward(param);
                break;
            // Other platforms grant the coins at once without an ad, while iPhone does nothing.
            default:
                UIManager.CreatePanel<AwardPanel>(true, "coin:50");
                WatchAdPanel.SetActive(false);
                break;
        }
    }
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
