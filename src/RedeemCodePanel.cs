/*
 * Redeems typed codes for one-time rewards. A code must be 9 or 10 characters long and start with
 * a known prefix. The rest is parsed as a number that must fall in that prefix's range, and a
 * PlayerPrefs flag per code kind makes each kind usable once per device. Rejections are reported
 * through Log, which flashes a fading message; a successful redeem opens AwardPanel and hides this
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class RedeemCodePanel : PanelLogic
{
    List<string> keys = new List<string>();
    Text log;
    Color closeColor;
    InputField input;
    public RedeemCodePanel() :
        base("RedeemCodePanel")
    { }
    protected override void OnInit()
    {
        // Transparent white, the color Log fades messages to.
        closeColor = new Color(1, 1, 1, 0);
        keys.Add("56922385");
        keys.Add("57868916");
        keys.Add("30924574");
        keys.Add("82512540");
        keys.Add("75446424");
        keys.Add("72155520");
        keys.Add("57491710");
        keys.Add("52378081");
        keys.Add("59015491");
        keys.Add("88915128");
        input = gameObject.FindChild<InputField>("InputField");
        log = gameObject.FindChild<Text>("Log");
        BindButton("YesBtn", Redeem);
        BindButton("CloseBtn", () => { HideSelf(); });
        
    }
    protected override void OnOpen(object[] showParams)
    {
        base.OnOpen(showParams);
        // The info child is hidden again on every open.
        gameObject.FindChild("info").SetActive(false);

    }
    void Redeem()
    {
        string code = this.input.text;
        if (string.IsNullOrEmpty(code))
        {
            Log("请输入兑换码");
            return;
        }
        // These lengths leave 4–5 characters after "NKDYX", 3–4 after "ANKDYX" or "BBCion", and
        // 1–2 after "ButtonGA" or "ButtonGB".
        if (code.Length == 9 || code.Length == 10)
        {
            // NKDYX codes come in two batches split by number, with the same reward. 1 to 5000
            // uses flag RedeemCode1 and 5001 to 10000 uses RedeemCode2, so "NKDYX1234" sets
            // RedeemCode1 and "NKDYX6000" sets RedeemCode2.
            if (code.StartsWith("NKDYX"))
            {
                // Replace removes every occurrence of the prefix, not only the leading one, before
                // the rest is parsed.
                code = code.Replace("NKDYX", string.Empty);
                int num = UtilTools.IntParse(code);
                if (num <= 0 || num > 10000)
                {
                    Log("兑换码错误");
                    return;
                }
                else if (num > 0 && num <= 5000)
                {
                    // The flag is written before the reward panel opens; once it is set, this kind
                    // of code is refused on every later try.
                    if (PlayerPrefs.GetInt("RedeemCode1", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode1", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:1000", "100:10", "101:10", "102:10", "103:10", "104:10", "105:10", "106:10" });
                        HideSelf();
                    }
                }
                else if (num > 5000 && num <= 10000)
                {
                    if (PlayerPrefs.GetInt("RedeemCode2", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode2", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:1000", "100:10", "101:10", "102:10", "103:10", "104:10", "105:10", "106:10" });
                        HideSelf();
                    }
                }
            }
            else if (code.StartsWith("ANKDYX"))
            {
                // An ANKDYX code does not start with NKDYX, so it reaches this branch rather than
                // the one above.
                code = code.Replace("ANKDYX", string.Empty);
                int num = UtilTools.IntParse(code);
                if (num <= 0 || num > 5000)
                {
                    Log("兑换码错误");
                    return;
                }
                else if (num > 0 && num <= 5000)
                {
                    if (PlayerPrefs.GetInt("RedeemCode3", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode3", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:5000", "101:5", "102:5", "103:5", "104:5", "105:5", "106:5" });
                        HideSelf();
                    }
                }
            }
            else if (code.StartsWith("ButtonGA"))
            {
                // Only 1–2 characters remain after this prefix; for example, "ButtonGA12" leaves
                // "12" to parse.
                code = code.Replace("ButtonGA", string.Empty);
                int num = UtilTools.IntParse(code);
                if (num <= 0 || num > 5000)
                {
                    Log("兑换码错误");
                    return;
                }
                else if (num > 0 && num <= 5000)
                {
                    if (PlayerPrefs.GetInt("RedeemCode4", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode4", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:666", "101:15", "102:15", "103:15" });
                        HideSelf();
                    }
                }
            }
            else if (code.StartsWith("ButtonGB"))
            {
                code = code.Replace("ButtonGB", string.Empty);
                int num = UtilTools.IntParse(code);
                if (num <= 0 || num > 5000)
                {
                    Log("兑换码错误");
                    return;
                }
                else if (num > 0 && num <= 5000)
                {
                    if (PlayerPrefs.GetInt("RedeemCode4", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode4", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: new object[] { "coin:666", "104:5", "105:5", "106:5" });
                        HideSelf();
                    }
                }
            }
            else if (code.StartsWith("BBCion"))
            {
                code = code.Replace("BBCion", string.Empty);
                int num = UtilTools.IntParse(code);
                if (num <= 0 || num > 5000)
                {
                    Log("兑换码错误");
                    return;
                }
                else if (num > 0 && num <= 5000)
                {
                    if (PlayerPrefs.GetInt("RedeemCode5", 0) == 1)
                    {
                        Log("已经使用过该种类型的兑换码");
                        return;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("RedeemCode5", 1);
                        UIManager.CreatePanel<AwardPanel>(showParams: "coin:6666");
                        HideSelf();
                    }
                }
            }
            else
            {
                // Codes of valid length with no known prefix are rejected.
                Log("兑换码错误");
                return;
            }
        }
        else
        {
            Log("兑换码错误");
            return;
        }
    }
    protected override void OnClose(bool pushSelf)
    {
        Debug.Log("----------退出兑换码界面--------------------");
        // Closing this panel calls Ads.ins.ShowNormal.
        Ads.ins.ShowNormal();
    }
    /// <summary>
    /// Shows a message in white and kills any running tweens on log, so a new message restarts the
    /// timing. It then holds the message for one second with a white-to-white tween and fades it to
    /// transparent over one more second.
    /// </summary>
    void Log(string logText)
    {
        log.text = logText;
        log.color = Color.white;
        log.DOKill();
        log.DOColor(Color.white, 1f).OnComplete(() => { log.DOColor(closeColor, 1f); });
    }
}
