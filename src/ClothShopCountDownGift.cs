/*
 * Runs a countdown gift button: Start sets a deadline and each frame CountDownKeeping compares the
 * current time against it, showing the remaining time as "m:ss" and enabling the Button only once
 * the deadline has passed. A click grants a 50-coin AwardPanel. On Android the reward arrives only
 * through the rewarded-ad callback, and the iPhone player branch takes no action. Each granted
 * reward pushes the deadline forward by CDMinute, disables the Button and resets the rotation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClothShopCountDownGift : MonoBehaviour
{
    public Text CountDownText;
    private DateTime CountDownTime = new DateTime();
    /// <summary>
    /// With 0, AddMinutes leaves the deadline unchanged, so the label reads "0:00" and the button
    /// is enabled again on the next frame after each reward.
    /// </summary>
    private const float CDMinute = 0f;
    private float t = 0;
    private bool CanShakeAmin;

    void Start()
    {
        CountDownTime = System.DateTime.Now;
        CountDownTime = CountDownTime.AddMinutes(CDMinute);
    }

    void Update()
    {
        CountDownKeeping();
    }

    public void CountDownBtnClick()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJAds.Param param = new TJAds.Param();
                // The award, deadline shift and button reset run only when the ad SDK raises the
                // 发放奖励 event, not when ShowReward is called.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>{

                    UIManager.CreatePanel<AwardPanel>(true, "coin:50");
                    CountDownTime = CountDownTime.AddMinutes(CDMinute);
                    GetComponent<Button>().enabled = false;
                    transform.localEulerAngles = Vector3.zero;
                });
                // Raised when no ad is available; the reward is not granted and the deadline stays
                // as it was.
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>{
                    TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = true;
                TJAds.ShowReward(param);
                break;
            default:
                UIManager.CreatePanel<AwardPanel>(true, "coin:50");
                CountDownTime = CountDownTime.AddMinutes(CDMinute);
                GetComponent<Button>().enabled = false;
                transform.localEulerAngles = Vector3.zero;
                break;
        }
    }

    private void CountDownKeeping()
    {
        // Update runs this every frame, so the Button's enabled state set in the click handler is
        // overwritten here on the next frame.
        if (System.DateTime.Now >= CountDownTime)
        {
            CountDownText.text = "0:00";
            CanShakeAmin = true;
            GetComponent<Button>().enabled = true;
        }
        else
        {
            GetComponent<Button>().enabled = false;
            CanShakeAmin = false;
            System.TimeSpan remaining = CountDownTime - System.DateTime.Now;
            // Minutes and seconds are truncated separately: 125.7 seconds remaining gives 2 and 5,
            // shown as "2:05".
            CountDownText.text = ((int)(remaining.TotalSeconds / 60)).ToString() + ":" + ((int)(remaining.TotalSeconds % 60)).ToString("00");
        }
    }

    private void ShakeAmin()
    {
        if (CanShakeAmin)
        {
            if (t <= 0.75f)
            {
                transform.localEulerAngles = Vector3.forward * Mathf.Sin(t * 6 * Mathf.PI) * 25 * (1 - t / 0.75f);
                t += Time.deltaTime;
            }
            else
            {
                t = 0;
            }
        }
    }
}
