/*
 * Shows a seven-slot daily sign-in row and grants coins. OnInit reads today's sign state from
 * Player once and finds the slots named 1 to 7. It marks each slot as signed, signable or locked,
 * and remembers the signable slot in activeRoot. The free button and the ad button both call
 * Player.instance.SignIn. In its callback they look up the coin amount for the cycle day, open
 * AwardPanel and update the slot through MarkSigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SignInPanel : PanelLogic
{
    private enum DayState
    {
        signed = 0,
        canSign,
        canNotSign
    }

    private GameObject[] signRoot;
    private bool signState;

    private Button FreeGetSignRewardBtn;
    private Button GetDoubleSignRewardByADBtn;

    /// <summary>
    /// The one slot whose state is canSign. It stays null when today is already signed, and both
    /// sign buttons are hidden in that case.
    /// </summary>
    private GameObject activeRoot;

    public SignInPanel() : base("SignInPanel")
    {

    }

    protected override void OnInit()
    {
        FreeGetSignRewardBtn = gameObject.FindChild<Button>("FreeGetSignRewardBtn");
        GetDoubleSignRewardByADBtn = gameObject.FindChild<Button>("GetDoubleSignRewardByADBtn");
        GetDoubleSignRewardByADBtn.gameObject.SetActive(false);

        BindButton(FreeGetSignRewardBtn, delegate
       {
           Debug.Log("------FreeGetSignRewardBtn-------");
           Sign(activeRoot);
       });

        BindButton(GetDoubleSignRewardByADBtn, delegate
        {
            Debug.Log("------GetDoubleSignRewardByADBtn-------");
            GetDoubleRewardByWatchAdSign(activeRoot);
        });

        BindButton("CloseBtn", delegate
        {
            HideSelf();
        });

        signRoot = new GameObject[7];
        // Read once here, so button visibility and slot states reflect the moment of OnInit;
        // afterwards only MarkSigned changes them.
        signState = Player.instance.CheckTodaySignInState();

        // The ad button shows only when this check allows ads and today is still unsigned.
        if (TJCfgHelp.TJCfgCanShowAD())
        {
            GetDoubleSignRewardByADBtn.gameObject.SetActive(!signState);
        }
        else
        {
            GetDoubleSignRewardByADBtn.gameObject.SetActive(false);
        }

        FreeGetSignRewardBtn.gameObject.SetActive(!signState);

        for (int i = 0; i < signRoot.Length; i++)
        {
            // Slots are found by child name, so slot index i is the child named i + 1.
            signRoot[i] = gameObject.FindChild((i + 1).ToString());
            var item = signRoot[i];
            var state = CheckDayState(i);
            item.FindChild("HasGet").SetActive(state == DayState.signed);
            item.FindChild("ShouldSignImage").SetActive(state == DayState.canSign);
            item.FindChild("Get").SetActive(false);
            if (state == DayState.canSign)
            {
                activeRoot = item;
            }
        }

    }

    private void GetDoubleRewardByWatchAdSign(GameObject root)
    {
        // On iPhone this does nothing. Android plays a rewarded ad and signs only in the reward
        // callback. Any other platform signs at once with the same double reward.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:

                TJAds.Param param = new TJAds.Param();
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    Player.instance.SignIn(delegate (int days)
                     {
                         // Maps the total sign-in count to a 1-to-7 cycle day for the reward
                         // template: days 9 gives 9 % 7 = 2, while days 14 gives 0, which becomes
                         // 7.
                         var d = 0;
                         if (days % 7 == 0)
                         {
                             d = 7;
                         }
                         else
                         {
                             d = days % 7;
                         }

                         SignInfo data = TemplateManager.GetTemplateData<SignInfoData>().GetTemplate(d);
                         // Doubles the template's coins, so Coin 50 yields the award string
                         // "coin:100".
                         UIManager.CreatePanel<AwardPanel>(true, "coin:" + (2 * data.Coin).ToString());
                         MarkSigned(root);
                     });
                });
                // When no ad is available, only a toast is shown and nothing is signed.
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    TJApp.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = true;
                TJAds.ShowReward(param);

                break;
            default:
                Player.instance.SignIn(delegate (int days)
                {
                    var d = 0;
                    if (days % 7 == 0)
                    {
                        d = 7;
                    }
                    else
                    {
                        d = days % 7;
                    }
                    SignInfo data = TemplateManager.GetTemplateData<SignInfoData>().GetTemplate(d);
                    UIManager.CreatePanel<AwardPanel>(true, "coin:" + 2 * data.Coin);
                    MarkSigned(root);
                });
                break;

        }
    }

    private void Sign(GameObject root)
    {
        // The free path grants the template's Coin once; it maps the cycle day the same way as the
        // ad path, so both read the same template row.
        Player.instance.SignIn(delegate (int days)
        {
            var d = 0;
            if (days % 7 == 0)
            {
                d = 7;
            }
            else
            {
                d = days % 7;
            }
            SignInfo data = TemplateManager.GetTemplateData<SignInfoData>().GetTemplate(d);

            UIManager.CreatePanel<AwardPanel>(true, "coin:" + data.Coin);

            MarkSigned(root);

        });
    }

    /// <summary>
    /// Shows the given slot as collected and hides both sign-in buttons.
    /// </summary>
    private void MarkSigned(GameObject root)
    {
        root.FindChild("HasGet").SetActive(true);
        root.FindChild("ShouldSignImage").SetActive(false);
        FreeGetSignRewardBtn.gameObject.SetActive(false);
        GetDoubleSignRewardByADBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Slot index is 0-based against SignDay % 7, so after 7 signed days the row starts over on the
    /// next day; on the day the seventh is signed all seven slots show signed.
    /// </summary>
    private DayState CheckDayState(int index)
    {
        if (!Player.instance.CheckTodaySignInState())
        {
            // Before signing, SignDay counts past days only, so SignDay % 7 is today's 0-based
            // slot: with SignDay 9, slot 2 is signable and slots 0 and 1 show signed.
            if (index == Player.instance.SignDay % 7)
            {
                return DayState.canSign;
            }
            else if (index < Player.instance.SignDay % 7)
            {
                return DayState.signed;
            }
            else
            {
                return DayState.canNotSign;
            }
        }
        else
        {
            // After signing, SignDay already counts today, so the slots up to today's (1 to 7 in
            // the cycle) are signed.
            if (index < GetToDay())
            {
                return DayState.signed;
            }
            else
            {
                return DayState.canNotSign;
            }

        }
    }



    /// <summary>
    /// Returns today's 1-based position in the cycle. Unsigned with SignDay 9 gives 9 % 7 + 1 = 3;
    /// signed with SignDay 9 gives 8 % 7 + 1 = 2.
    /// </summary>
    private int GetToDay()
    {
        var d = Player.instance.SignDay % 7;
        if (Player.instance.CheckTodaySignInState())
        {
            return (Player.instance.SignDay - 1) % 7 + 1;
        }
        else
        {
            return d + 1;
        }

    }

    protected override void OnOpen(object[] showParams)
    {

        // Only forwards to the empty base hook, so slot states are not rebuilt when the panel
        // reopens.
        base.OnOpen(showParams);

    }

    protected override void OnClose(bool pushSelf)
    {

    }
}
