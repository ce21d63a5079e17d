/*
 * Shows the end-of-run result screen: the score as digit sprites, the coin and experience gains,
 * the materials collected, and the revive, restart and home buttons. OnInit wires the buttons and,
 * via InitInfo and SetTempExp, computes addcoin and addexp and animates them onto the counters
 * without changing the player. OnClose then applies those same gains and the collected materials
 * to the player, unless a revive set relive first. The PlayerPrefs key "revievcount" carries the
 * one-revive-per-run rule: OnInit reads it into canRevive, Revive writes 0, and a non-revive close
 * writes 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Result panel. Its state lives in the fields below and is filled once in OnInit.
/// </summary>
public class SettlementPanel : PanelLogic
{
    /// <summary>
    /// 分数物体
    /// </summary>
    GameObject Score;
    /// <summary>
    /// 分数物体的模板
    /// </summary>
    GameObject scoreText;
    /// <summary>
    /// 灯图片
    /// </summary>
    GameObject Light;
    /// <summary>
    /// 是否点击分享回调
    /// </summary>
    bool bshare;

    //储存金币的text文本框
    Text coinText;
    /// <summary>
    /// 提示金币不足的文本
    /// </summary>
    GameObject promptText;
    /// <summary>
    /// 金币增加量
    /// </summary>
    Text coinAddText;

    GameObject Settlement;

    Text _name;
    Slider expSlider;
    Text expText;

    GameObject coinReviveBtn;
    GameObject videoReviveBtn;
    /// <summary>
    /// Maps material item id (100–106) to the Text that shows how many of it were collected this
    /// run.
    /// </summary>
    Dictionary<int, Text> owned;
    RectTransform settlementPanelTarget;
    Button shareHighScore;
    /// <summary>
    /// Set when a rewarded video is requested; OnApplicationPause returns early while it or bshare
    /// is set.
    /// </summary>
    bool isReviving = false;
    /// 判断是否可以复活
    bool canRevive = false;
    Image settlementPanelShareImage;

    /// <summary>
    /// Hidden by GoOnHighScore once the share image starts moving.
    /// </summary>
    Button GoOn;
    /// <summary>
    /// 是否复活
    /// </summary>
    bool relive = false;
    /// <summary>
    /// 提示动画
    /// </summary>
    Tween tween;
    
    /// <summary>
    /// 经验增加数
    /// </summary>
    int addexp;
    /// <summary>
    /// 增加的金币数
    /// </summary>
    int addcoin;


    #region System


    public SettlementPanel() : base("SettlementPanel") { }


    protected override void OnInit()
    {
        bshare = false;
        // Clears the stored ad counter each time the panel is built.
        PlayerPrefs.DeleteKey("adtimes");

        owned = new Dictionary<int, Text>();

        GoOn = this.FindChild<Button>("GoOn");
        shareHighScore = this.FindChild<Button>("ShareHighScore");

        settlementPanelTarget = this.FindChild<RectTransform>("SettlementPanelTarget");
        settlementPanelShareImage = this.FindChild<Image>("SettlementPanelShareImage");

        // Key 0 (or absent) means first visit: run guide step 3 and mark it seen; later visits
        // take a screenshot into the share image instead.
        if(PlayerPrefs.GetInt("SettlementPanel") == 0)
        {
            Player.instance.StartGuide(3);

            PlayerPrefs.SetInt("SettlementPanel", 1);
        }
        else
        {
            GameObject.Find("ShareTextureCanvas").GetComponent<ShareForm>().ScreenShot(settlementPanelShareImage);

            if (Global.highScore)
            {
                // The share image's parent is shown only for a new high score; GoOnHighScore then
                // animates it.
                settlementPanelShareImage.transform.parent.gameObject.SetActive(true);
            }
        }

        BindButton("GoOn", GoOnHighScore);

        isReviving = false;

        promptText = this.FindChild("promptText");
        coinReviveBtn = this.FindChild("CoinReviveBtn");
        videoReviveBtn = this.FindChild("VideoReviveBtn");

        BindButton("CoinReviveBtn", () =>
        {
            CoinRevive();
        }, UIBase.ButtonAniType.shake);
        // 1 means the revive for this run is still unused; Revive writes 0 and a non-revive close
        // writes 1.
        canRevive = PlayerPrefs.GetInt("revievcount") == 1;//是否可以复活

        BindButton("VideoReviveBtn", () =>
        {
            VideoRevive();
        }, UIBase.ButtonAniType.shake);

        BindButton("MainBtn", () =>
        {
            MainPanel();
        }, UIBase.ButtonAniType.shake);

        BindButton("RestartBtn", () =>
        {
            Restart();
        }, UIBase.ButtonAniType.shake);

        _name = this.FindChild<Text>("LevelName");
        expSlider = this.FindChild<Slider>("Slider");
        expText = this.FindChild<Text>("ExpText");
        coinText = this.FindChild<Text>("CoinText");
        coinAddText = this.FindChild<Text>("CoinAddText");

        SoundManager.Play(SoundManager.SoundType.game_over);

        Score = this.FindChild("Score");
        scoreText = Score.FindChild("scoreText");

        Light = this.FindChild("light");

        // Hard-wired ids 100–106 must match the material ids used in
        // GamePanel.instance.ownedMaterial, because InitInfo indexes this dictionary directly.
        owned[100] = this.FindChild<Text>("Text0");
        owned[101] = this.FindChild<Text>("Text1");
        owned[102] = this.FindChild<Text>("Text2");
        owned[103] = this.FindChild<Text>("Text3");
        owned[104] = this.FindChild<Text>("Text4");
        owned[105] = this.FindChild<Text>("Text5");
        owned[106] = this.FindChild<Text>("Text6");

        Settlement = this.FindChild("Settlement");
        // Order matters: InitInfo needs the score template and owned texts found above, and
        // SetTempExp needs the coin and exp widgets.
        InitInfo();
        SetTempExp();
    }

    /// <summary>
    /// Grows and moves the share image onto SettlementPanelTarget over 0.6 s, then shows the share
    /// button and bobs the image between its position and local Y 430 forever.
    /// </summary>
    private void GoOnHighScore()
    {
        GoOn.gameObject.SetActive(false);

        settlementPanelShareImage.rectTransform
            .DOSizeDelta(settlementPanelTarget.sizeDelta, 0.6f);

        settlementPanelShareImage.transform
            .DOMove(settlementPanelTarget.position, 0.6f)
            .OnComplete(()=> {
                shareHighScore.gameObject.SetActive(true);
                settlementPanelShareImage.transform
                    .DOLocalMoveY(430, 0.6f)
                    .SetLoops(-1, LoopType.Yoyo);
            });
    }

    /// <summary>
    /// Shows the normal ad when entering, except when ads were removed or on the "huawei" channel.
    /// </summary>
    private void OnEnable()
    {
        if (!Global.HasRemoveAd)
        {
            if(TJApp.channel.Equals("huawei")){
                //华为审核需求
            }
            else
            {
                Ads.ins.ShowNormal();
            }
        }
        
    }

    /// <summary>
    /// Chooses which revive button shows. Ads off or no network: coin revive if canRevive, no
    /// video. Otherwise the coin button is hidden and video shows only if canRevive and ads are not
    /// removed. With ads removed and online, neither button shows.
    /// </summary>
    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);
        promptText.SetActive(false);

        if (!TJCfg.adOpen)
        {
            videoReviveBtn.SetActive(false);
        }

        if (!TJCfg.adOpen || Application.internetReachability == NetworkReachability.NotReachable)
        {
            coinReviveBtn.SetActive(canRevive);
            videoReviveBtn.SetActive(false);
        }
        else
        {
            coinReviveBtn.SetActive(false);
            if (Global.HasRemoveAd)
            {
                videoReviveBtn.SetActive(false);
            }
            else
            {
                if (TJCfg.adOpen)
                {
                    videoReviveBtn.SetActive(canRevive);
                }
                else
                {
                    videoReviveBtn.SetActive(false);
                }
            }

        }

        if (Global.HasRemoveAd)
        {
            videoReviveBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the settlement. Without a revive, it moves this run's materials, super-stuff count, exp
    /// and coins into the player, then saves. With a revive it only clears relive. Either way it
    /// asks GamePanel to show its plan.
    /// </summary>
    protected override void OnClose(bool pushSelf)
    {
        //如果不复活
        if (!relive)
        {
            Launch.restart = true;
            // Re-arms the revive for the next run.
            PlayerPrefs.SetInt("revievcount", 1);
            PlayerPrefs.SetInt("restart", 1);
            foreach (KeyValuePair<int, int> key in GamePanel.instance.ownedMaterial)
            {
                Player.instance.AddItem(key.Key.ToString(), key.Value);
            }
            // Cleared in memory and in PlayerPrefs after transfer, so the same materials cannot be
            // granted twice.
            GamePanel.instance.ownedMaterial.Clear();
            PlayerPrefs.SetString("ownedMaterial", string.Empty);
            Player.instance.AddItem("100", GamePanel.instance.superStuffCount);
            Player.instance.Exp += addexp;
            Player.instance.AddCoin(addcoin);
            Player.instance.SaveBagData();
        }
        else
        {
            relive = false;
        }
       GamePanel panel = UIManager.GetPanelScript<GamePanel>();
        if (panel != null)
        {
            panel.ShowPlan();
        }
    }

    private void Share()
    {
    }
    /// <summary>
    /// 观看视频之后复活
    /// </summary>
    private void VideoRevive()
    {
        Ads.Event("Advertising revival", string.Empty, string.Empty);

        isReviving = true;
        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
            Revive(true);
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            TJApp.ShowToast("暂无广告，请稍后尝试");
        });
        param.extraAd = false;
        TJAds.ShowReward(param);
    }
    /// <summary>
    /// 金币复活
    /// </summary>
    private void CoinRevive()
    {
        if (Player.instance.GetCoinInt() < 50)
        {
            promptText.SetActive(true);
            if (tween != null)
            {
                // Stops a flash still running from an earlier tap so the two callbacks don't
                // interleave.
                tween.Kill();
            }
            tween = promptText.GetComponent<Text>().DOColor(Color.black * 0.9f, 0.9f).OnComplete(() =>
            {
                tween = promptText.GetComponent<Text>().DOColor(Color.white, 0.9f).OnComplete(() =>
                {
                    promptText.SetActive(false);
                });
            });
        }
        else
        {
            Ads.Event("Gold Resurrection", string.Empty, string.Empty);
            Player.instance.CostCoin(50);
            Revive(true);
        }
    }
    /// <summary>
    /// 复活方法
    /// </summary>
    /// <param name="result"></param>
    private void Revive(bool result)
    {
        if (result)
        {
            PlayerPrefs.SetInt("revievcount", 0);
            relive = true;
            TryAgainForm.GameGo();
            HideSelf();
        }
    }

    /// <summary>
    /// 回主页
    /// </summary>
    private void MainPanel()
    {
        Player.instance.CheckBackMainAD();
        //删除最近游戏数据
        PlayerPrefs.SetString("LasetIndexes", string.Empty);

        PlayerPrefs.SetInt("HasRecord", 0);

        HideSelf();
        Global.Reset();

        Plan.Plans[0].Reflash();

        GamePanel gp = UIManager.GetPanelScript<GamePanel>();
        // GamePanel stops taking clicks during its 1 s fade, before it is hidden.
        gp.GetComponent<GraphicRaycaster>().enabled = false;
        CanvasGroup group = gp.GetComponent<CanvasGroup>();
        group.DOFade(0, 1f).OnComplete(() =>
        {
            gp.HideSelf();
        });

        UIManager.CreatePanel<MainPanel>(true, true);
    }


    /// <summary>
    /// 再来一次
    /// </summary>
    private void Restart()
    {
        //删除最近游戏数据
        PlayerPrefs.SetString("LasetIndexes", string.Empty);

        Global.Reset();
        GamePanel.instance.Reset();

        Plan.Plans[0].Reflash();
        Grid.SaveAll();//背包数据

        HideSelf();
        // These come after HideSelf and set the same two values that the non-revive path of
        // OnClose sets to true and 1.
        Launch.restart = false;
        PlayerPrefs.SetInt("restart", 0);
    }


    /// <summary>
    /// 初始信息
    /// </summary>
    private void InitInfo()
    {
        InitScore(Global.Score);
        if (GamePanel.instance.ownedMaterial != null)
        {
            foreach (KeyValuePair<int, int> key in GamePanel.instance.ownedMaterial)
            {
                owned[key.Key].text = key.Value.ToString();
            }
        }
    }
    /// <summary>
    /// 初始化分数
    /// </summary>
    /// <param name="score"></param>
    private void InitScore(int score)
    {
        List<int> digits = new List<int>();
        // A zero score still needs one digit, else digits[0] below would throw.
        if (score == 0)
        {
            digits.Add(0);
        }
        else
        {
            while (score != 0)
            {
                digits.Add(score % 10);
                score = score / 10;
            }
        }
        List<GameObject> all = new List<GameObject>();
        scoreText.GetComponent<Text>().text = digits[0].ToString();

        if (digits.Count > 1)
        {
            for (int i = 0; i < digits.Count - 1; i++)
            {
                all.Add(Instantiate(scoreText));
                all[i].transform.SetParent(Score.transform);
                all[i].GetComponent<Text>().text = digits[i + 1].ToString();
            }
        }
        // Offsets step 48 units apart and are centred, with small y offsets per slot. One digit
        // keeps the template where it is, and counts above 7 get no positions.
        switch (digits.Count)
        {
            case 2:
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-24f, 2f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(24f, 2f);
                break;
            case 3:
                all[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-48f, 0f);
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 2f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 0f);
                break;
            case 4:
                all[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(-72f, 0f);
                all[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-24f, 5f);
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(24f, 5f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(72f, 0f);
                break;
            case 5:
                all[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(-96f, -5f);
                all[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(-48f, 0f);
                all[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 2f);
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 0f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(96f, -5f);
                break;
            case 6:
                all[4].GetComponent<RectTransform>().anchoredPosition = new Vector2(-120f, -7f);
                all[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(-72f, 0f);
                all[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(-24f, 2f);
                all[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(24f, 2f);
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(72f, 0f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(120f, -7f);
                break;
            case 7:
                all[5].GetComponent<RectTransform>().anchoredPosition = new Vector2(-144f, -15f);
                all[4].GetComponent<RectTransform>().anchoredPosition = new Vector2(-96f, -3f);
                all[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(-48f, 2f);
                all[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 5f);
                all[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(48f, 2f);
                all[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(96f, -3f);
                scoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(144f, -15f);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 界面效果
    /// </summary>
    private void PanelEffect()
    {
        this.GetComponent<GraphicRaycaster>().enabled = false;
        Sequence seq = DOTween.Sequence();
        seq.Insert(0f, Settlement.GetComponent<CanvasGroup>().DOFade(1f, 1f).ChangeStartValue(0f, -1f));
        this.GetComponent<GraphicRaycaster>().enabled = true;
    }
    private void Update()
    {
        // Spins the light clockwise at 10 degrees per second, independent of frame rate.
        Light.transform.Rotate(new Vector3(0, 0, -10) * Time.deltaTime);
    }
    /// <summary>
    /// Computes addcoin and addexp from the score and animates them onto the counters only.
    /// Example: score 347 gives +69 coins over 0.69 s and 34 exp.
    /// </summary>
    private void SetTempExp()
    {
        coinText.text = Player.instance.GetCoinInt().ToString();
        addcoin = Global.Score / 5;
        coinAddText.text = "+" + addcoin;
        float coinDur = (float)addcoin / 100;
        // A score under 5 gives 0 coins and a zero duration, so the tween gets 0.1 s instead.
        if (coinDur == 0)
        {
            coinDur = 0.1f;
        }
        // Tweens a local copy of the balance, so the player's coins stay unchanged until OnClose.
        int shownCoins = Player.instance.GetCoinInt();
        int dst = shownCoins + addcoin;
        DOTween.To(() => shownCoins, x => shownCoins = x, dst, coinDur).OnUpdate(() => { coinText.text = shownCoins.ToString(); });
        int level = Player.instance.MaxLevel;
        addexp = Global.Score / 10;
        LevelInfo info = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(level);
        // Exp fills at 50 points per second.
        float speed = 50;
        // At the top level the bar is pinned full and reads "MAX".
        if (level == (int)Level.highClass)
        {
            expText.text = "MAX";
            _name.text = info.Name;
            expSlider.value = 1;
        }
        else
        {
            _name.text = info.Name;
            expSlider.value = (float)Player.instance.Exp / (float)info.MaxExp;
            // Gain stays inside this level: fill to (Exp+addexp)/MaxExp. Example: Exp 40, MaxExp
            // 100, addexp 20 fills 0.4→0.6 in 0.4 s.
            if (Player.instance.Exp + addexp < info.MaxExp)
            {
                float dur = addexp / speed;
                if (dur == 0)
                {
                    dur = 0.1f;
                }
                expSlider.DOValue((float)(Player.instance.Exp + addexp) / (float)info.MaxExp, dur).OnUpdate(() =>
                {
                    expText.text = UtilTools.StringBuilder((int)(expSlider.value * info.MaxExp), "/", info.MaxExp);
                }).OnComplete(() =>
                {
                    expText.text = UtilTools.StringBuilder(Player.instance.Exp + addexp, "/", info.MaxExp);
                });
            }
            else
            {
                // Gain crosses the threshold: fill to 1, then show the next level's name and the
                // remainder on its bar. Example: Exp 80, MaxExp 100, addexp 50 fills to 1 in 0.4
                // s, then 0→30/nextMax in 0.6 s.
                float dur = (info.MaxExp - Player.instance.Exp) / speed;
                if (dur == 0)
                    dur = 0.1f;
                expSlider.DOValue(1, dur).OnUpdate(() =>
                {
                    expText.text = UtilTools.StringBuilder((int)(expSlider.value * info.MaxExp), "/", info.MaxExp);
                }).OnComplete(() => {

                        LevelInfo nextInfo = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(++level);


                        _name.text = nextInfo.Name;

                        // Reaching the top level by this gain shows "MAX" and leaves the bar full.
                        if (level == (int)Level.highClass)
                        {
                            expText.text = "MAX";
                        }
                        else
                        {
                            float nextDur = (Player.instance.Exp + addexp - info.MaxExp) / speed;
                            if (nextDur == 0)
                                nextDur = 0.1f;
                            expSlider.value = 0;
                            expSlider.DOValue((float)(Player.instance.Exp + addexp - info.MaxExp) / (float)nextInfo.MaxExp, nextDur).OnUpdate(() =>
                            {
                                expText.text = UtilTools.StringBuilder((int)(expSlider.value * nextInfo.MaxExp), "/", nextInfo.MaxExp);
                            }).OnComplete(() =>
                            {
                                expText.text = UtilTools.StringBuilder(Player.instance.Exp + addexp - info.MaxExp, "/", nextInfo.MaxExp);
                            });
                        }
                    });
            }
        }
    }

    #endregion

    private void OnApplicationPause(bool state)
    {
        if (isReviving || bshare)
        {
            return;
        }
    }
}
