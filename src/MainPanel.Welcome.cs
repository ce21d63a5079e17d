/*
 * Sets up the main panel as a whole. OnInit finds the shared widgets, binds the home-page buttons,
 * runs the wardrobe and shop setup in that order, and subscribes to Player's sound, coin and item
 * callbacks, which OnClose removes. The panel is a three-page scroll view: 0 is the wardrobe, 0.5
 * the home page and 1 the shop, and SetTargetValue moves between them. StartGame recentres the
 * view, then fades the panel out and opens GamePanel. The rest covers share screenshots, timed tip
 * bubbles, first-run and sign-in prompts, and restoring purchases on one store channel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MainPanel : PanelLogic
{
    #region 游戏UI逻辑

    /// <summary>
    /// Share card, revealed between the two captures in ScreenShot.
    /// </summary>
    private GameObject shareImage;

    public Button signInBtn;

    /// <summary>
    /// Logs entrance_state, then shows the next level's name and how to level up; at the top level
    /// no dialog is shown.
    /// </summary>
    private void ShowMsgBox()
    {
        Ads.Event("entrance_state", string.Empty, string.Empty);

        if (Player.instance.MaxLevel == (int)Level.highClass)
        {
            return;
        }

        var _levelInfo = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(Player.instance.MaxLevel + 1);
        DialogPanel.ShowDialog("NoticeDialog", "提示", "下一等级："+ _levelInfo.Name + "\n玩纽扣消除游戏可以提升等级哦！\n每10点分数会获得1点经验哦！\n等级提高了可以解锁更多衣服！");
    }


    /// <summary>
    /// Fills one level widget set. At highClass it shows MAX and a full bar; otherwise the bar is
    /// Exp/MaxExp, so 30 of 120 gives 0.25.
    /// </summary>
    private void SetExp(Text expText, Text levelName, Slider levelSlider)
    {
        int level = Player.instance.MaxLevel;
        var info = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(level);
        if (level == (int)Level.highClass)
        {
            expText.text = "MAX";
            levelName.text = info.Name;
            levelSlider.value = 1;
        }
        else
        {
            levelName.text = info.Name;
            levelSlider.value = Player.instance.Exp / (float)info.MaxExp;
            expText.text = UtilTools.StringBuilder(Player.instance.Exp, "/", info.MaxExp);
        }
    }

    /// <summary>
    /// SoundOpen 0 shows soundOn and 1 shows soundOff. Tapping soundOn sets 1 and stops the music,
    /// and tapping soundOff sets 0 and plays outBG.
    /// </summary>
    private void SetSoundState(int state)
    {
        soundOn.gameObject.SetActive((state == 0));
        soundOff.gameObject.SetActive((state == 1));
    }

    #endregion

    #region 主界面滑动逻辑

    private SliderControl scrollView;

    private Button soundOff;
    private Button soundOn;

    private Text CoinAddBtnText;
    private Text CoinAddBtn1Text;
    private Text CoinAddBtn2Text;
    private Button nextArrow;
    private Button preArrow;

    private GameObject welComePanel;

    private Button shakeImage;

    private Animator aniRoot;

    /// <summary>
    /// Taps on ShakeImage, counted by the easter egg.
    /// </summary>
    private int count = 0;

    #endregion

    public GameObject tjminiObj;

    /// <summary>
    /// Any nonzero value keeps OnEnable from starting TjminiCon.
    /// </summary>
    public static int tjmini = 0;

    /// <summary>
    /// Set in OnInit.
    /// </summary>
    public static MainPanel instance;

    public MainPanel()
        : base("MainPanel")
    { }

    private GameObject clothPanel;

    public GameObject shopPanel;

    #region 首次打开瞬间隐藏衣柜界面及送帽子UI动画
    private GameObject m_maleRoot;

    private GameObject m_femaleRoot;


    private Button startBtn;

    #endregion
    /// <summary>
    /// Binds the home page's wardrobe and shop entrances. Both need the SettlementPanel preference
    /// to be 1 and show a notice otherwise. Both then show an interstitial ad when ads are on and
    /// not removed, except on one channel.
    /// </summary>
    void OnInitMidPanel(GameObject midPanel)
    {
        m_maleRoot = midPanel.FindChild("MaleRoot");
        m_femaleRoot = midPanel.FindChild("FemaleRoot");
        this.BindButton("ChangeClothBtn", () =>
        {
            if (PlayerPrefs.GetInt("SettlementPanel") == 1)
            {
                Ads.Event("entrance_change", string.Empty, string.Empty);
                SoundManager.Play(SoundManager.SoundType.rotate);
                SetTargetValue(0);
            }
            else
            {
                DialogPanel.ShowDialog("NoticeDialog", "提示", "完成一局游戏后解锁");
            }
            if (TJCfg.adOpen && Global.HasRemoveAd == false)
            {
                if (TJApp.channel.Equals("huawei"))
                {
                    //华为渠道不展示插屏广告
                }
                else
                {
                    Ads.ins.ShowNormal();
                }
            }
            Debug.Log("进入到衣服界面");
        }, UIBase.ButtonAniType.shake);
        this.BindButton("ShopBtn", () =>
        {
            if (PlayerPrefs.GetInt("SettlementPanel") == 1)
            {
                Ads.Event("entrance_shop1", string.Empty, string.Empty);
                SoundManager.Play(SoundManager.SoundType.rotate);
                SetTargetValue(1);
            }
            else
            {
                DialogPanel.ShowDialog("NoticeDialog", "提示", "完成一局游戏后解锁");
            }
            if (TJCfg.adOpen && Global.HasRemoveAd == false)
            {
                if (TJApp.channel.Equals("huawei"))
                {
                    //华为渠道不展示插屏广告
                }
                else
                {
                    Ads.ins.ShowNormal();
                }
            }
            // Entering the shop also removes the banner.
            TJAds.RemoveBanner(new TJAds.Param());

            Debug.Log("--进入到商店界面--");
        }, UIBase.ButtonAniType.shake);
    }


    /// <summary>
    /// Opens the page for a home-page action. For GamePanel, if the stored level differs from the
    /// level of the last game, the player must confirm first, since the dialog warns that progress
    /// is lost.
    /// </summary>
    private void SelectPanel(Panel panel)
    {
        switch (panel)
        {
            case Panel.GamePanel:
                {

                    int selectlevel = PlayerPrefs.GetInt("level", 1);
                    if (selectlevel != PlayerPrefs.GetInt("gameLevel", 1))
                    {
                        DialogPanel.ShowDialog("SelectDialog", "提示", "切换等级会丢失上一次游戏的进度，确认进入游戏？", () =>
                        {
                            StartGame();
                        });
                    }
                    else
                    {
                        StartGame();
                    }
                    break;
                }
            case Panel.LevelPanel:
                UIManager.CreatePanel<LevelPanel>();
                break;
            case Panel.RankPanel:
                UIManager.CreatePanel<RankPanel>();
                break;
            case Panel.ShopPanel:
                UIManager.CreatePanel<ShopPanel>();
                SoundManager.Play(SoundManager.SoundType.rotate);
                break;
            default:
                break;
        }
    }
    private Text levelText;
    /// <summary>
    /// Reads the chosen level into LevelPanel.level and labels LevelBtn with its title; unknown
    /// values leave the label unchanged.
    /// </summary>
    private void SetLevel()
    {
        LevelPanel.level = PlayerPrefs.GetInt("level", 1);
        levelText = gameObject.FindChild("LevelBtn").GetComponentInChildren<Text>(true);
        switch (LevelPanel.level)
        {
            case (int)Level.primary:
                levelText.text = "学徒";
                break;
            case (int)Level.middle:
                levelText.text = "设计师助理";
                break;
            case (int)Level.seniorMiddle:
                levelText.text = "初级设计师";
                break;
            case (int)Level.senior:
                levelText.text = "中级设计师";
                break;
            case (int)Level.highClass:
                levelText.text = "高级设计师";
                break;
            default:
                break;
        }
    }
    #region 拍照功能调用

    private GameObject Shadow;

    private GameObject arrows;

    private GameObject ScrollView;
    private GameObject MaleBtns;
    private GameObject FemaleBtns;
    private GameObject TopBG;

    /// <summary>
    /// Stages and takes the share photo. It slides the scroll view, button bars and top bar off
    /// screen over 0.5 s, and moves the female model and shadow 0.7 units right. It waits for the
    /// end of the frame, captures twice, then opens PhotographPanel and hides this panel. Each
    /// capture also writes a PNG.
    /// </summary>
    IEnumerator ScreenShot()
    {
        Ads.Event("photo", string.Empty, string.Empty);
        arrows.gameObject.SetActive(false);
        Vector3 FemaleShotPos = new Vector3(femaleSelectedPos.transform.position.x + 0.7f,
            femaleSelectedPos.transform.position.y, 10);
        Vector3 ShadowShotPos = new Vector3(Shadow.transform.position.x + 0.7f, Shadow.transform.position.y, 10);
        ScrollView.transform.DOMove(new Vector3(ScrollView.transform.position.x, ScrollView.transform.position.y - 3, 0), 0.5f);
        MaleBtns.transform.DOMove(new Vector3(MaleBtns.transform.position.x + 3, MaleBtns.transform.position.y, 0), 0.5f);
        FemaleBtns.transform.DOMove(new Vector3(FemaleBtns.transform.position.x + 3, FemaleBtns.transform.position.y, 0), 0.5f);
        TopBG.transform.DOMove(new Vector3(TopBG.transform.position.x, TopBG.transform.position.y + 3, 0), 0.5f);
        yield return new WaitForSeconds(0.55f);
        femaleRoot.transform.DOMove(FemaleShotPos, 0.7f);
        Shadow.transform.DOMove(ShadowShotPos, 0.7f);
        yield return new WaitForSeconds(0.4f);

        yield return new WaitForEndOfFrame();     //等待渲染线程结束
        GameObject.Find("ShotImg").GetComponent<Image>().sprite = Sprite.Create(CaptureCamera(), new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);//截屏方法
        // yield return 1 waits one frame before the next step.
        yield return 1;
        shareImage.SetActive(true);
        GameObject.Find("ShotImg2").GetComponent<Image>().sprite = Sprite.Create(CaptureCamera(), new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);//截屏方法
        yield return 1;
        UIManager.CreatePanel<PhotographPanel>();
        this.HideSelf();
    }
    private Camera UICamera;

    /// <summary>
    /// Renders UICamera into its target texture and makes that the active render texture, so
    /// ReadPixels copies a screen-sized RGB24 image from it; the active texture is then reset. The
    /// PNG goes under persistentDataPath with the current Unix time in its name. Two captures in
    /// the same second share one path, and Global.ShareImageName keeps the latest.
    /// </summary>
    Texture2D CaptureCamera()
    {
        RenderTexture temp_rt = UICamera.targetTexture;
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        UICamera.Render();
        RenderTexture.active = temp_rt;

        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        byte[] bytes;
        bytes = tex.EncodeToPNG();

        Global.ShareImageName = Application.persistentDataPath + "/ShareTexture." + DateTimeToUnixTimestamp(DateTime.Now).ToString() + ".png";

        System.IO.File.WriteAllBytes(Global.ShareImageName, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", Global.ShareImageName));
        return tex;
    }
    /// <summary>
    /// Seconds since the 1970 epoch, built with the same DateTimeKind as the input; one day after
    /// the epoch gives 86400. DateTime.Now is local, so the result counts from the local-time
    /// epoch.
    /// </summary>
    public static int DateTimeToUnixTimestamp(DateTime dateTime)
    {
        var start = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
        return Convert.ToInt32((dateTime - start).TotalSeconds);
    }
    #endregion

    #region 点击开始游戏

    /// <summary>
    /// Recentres the scroll view before starting a game. Input and swiping are disabled first, so
    /// nothing else can happen during the 0.5 s wait; if the view is already centred, the game
    /// starts at once.
    /// </summary>
    public void StartGame()
    {
        Player.instance.CheckEntergameAD();
        PlayerPrefs.SetInt("HasRecord", 1);
        GraphicRaycaster gr = this.GetComponent<GraphicRaycaster>();
        gr.enabled = false;
        scrollView.GetComponent<ScrollRect>().horizontal = false;
        if (scrollView.mTargetValue != 0.5f)
        {
            SetTargetValue(0.5f);
            TimerManager.AddDelayTimer("waitEnterGame", 0.5f, (args) =>
            {
                _StartGame();
            });
        }
        else
        {
            _StartGame();
        }
    }

    /// <summary>
    /// Switches to the in-game music, opens GamePanel, hides the wardrobe and shop pages, and fades
    /// this panel out over 1 s before hiding it.
    /// </summary>
    public void _StartGame()
    {

        SoundManager.ChangeBGSound(SoundManager.BGType.inBG);
        UIManager.CreatePanel<GamePanel>();
        CanvasGroup cg = this.GetComponent<CanvasGroup>();
        clothPanel.SetActive(false);
        shopPanel.SetActive(false);

        cg.DOFade(0, 1).OnComplete(() =>
        {
            this.HideSelf();
        });

    }
    #endregion

    /// <summary>
    /// Updates the three coin labels, then re-evaluates the current cloth and the red dots, since
    /// what is affordable depends on coins.
    /// </summary>
    public void SetCoin(int num)
    {
        CoinAddBtnText.text = num.ToString();
        CoinAddBtn1Text.text = num.ToString();
        CoinAddBtn2Text.text = num.ToString();
        SelectCloth(curInfo, curClothRoot, false);
        CheckClothByGender();
    }

    /// <summary>
    /// Order matters here. clothPanel and shopPanel are found before OnInitCloth and
    /// OnInitShoppanel run, and the wardrobe is set up first because the shop reuses its selection
    /// marker and SelectClothType state.
    /// </summary>
    protected override void OnInit()
    {
        instance = this;
        ShareBtn = this.gameObject.FindChild("ShareBtn");
        ShareBtn.SetActive(false);

        signInBtn = this.gameObject.FindChild<Button>("SignInBtn");
        tipText = this.gameObject.FindChild<Text>("TipText");
        clothTipImage = this.gameObject.FindChild<Image>("ClothTipImage");
        tjminiObj = this.gameObject.FindChild("tjminiObj");


        BindButton(signInBtn, () =>
        {
            UIManager.CreatePanel<SignInPanel>();
            Ads.Event("Sign", string.Empty, string.Empty);
        });

        Debug.Log(Player.instance.GetSignInTime());
        // Sign-in ticks are compared by date only, so the sign-in panel opens automatically when
        // the stored sign-in day is not today.
        DateTime time = new DateTime(Player.instance.GetSignInTime());
        if (DateTime.Now.Date.Ticks != time.Date.Ticks)
        {
            UIManager.CreatePanel<SignInPanel>();
        }

        BindButton("CoinShopBtn", () =>
        {
            UIManager.CreatePanel<ShopPanel>();
            Ads.Event("Shop", string.Empty, string.Empty);
        }, UIBase.ButtonAniType.shake);
        shareImage = this.gameObject.FindChild("ShareImage");

        count = 0;
        newCommerBtn = this.gameObject.FindChild<Button>("NewCommerBtn");
        tipImage = this.gameObject.FindChild("TipImage");
        shareTipImage = this.gameObject.FindChild("ShareTipImage");


        Shadow = this.gameObject.FindChild("Shadow");
        aniRoot = this.gameObject.FindChild<Animator>("AniRoot");


        arrows = this.gameObject.FindChild("Arrows");

        SetExp(this.gameObject.FindChild<Text>("ExpText"), this.gameObject.FindChild<Text>("LevelName"), this.gameObject.FindChild<Slider>("Slider"));

        SetExp(this.gameObject.FindChild<Text>("ExpText2"), this.gameObject.FindChild<Text>("LevelName2"), this.gameObject.FindChild<Slider>("Slider2"));
        shakeImage = this.gameObject.FindChild<Button>("ShakeImage");
        scrollView = this.gameObject.FindChild<SliderControl>("Scroll View");


        soundOff = this.gameObject.FindChild<Button>("SoundOff");
        soundOn = this.gameObject.FindChild<Button>("SoundOn");

        welComePanel = this.gameObject.FindChild("WelComePanel");

        ScrollView = this.gameObject.FindChild("ClothPanel").FindChild("Scroll View");
        MaleBtns = this.gameObject.FindChild("MaleBtns");
        FemaleBtns = this.gameObject.FindChild("FemaleBtns");
        TopBG = this.gameObject.FindChild("TopBG");
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();

        startBtn = this.gameObject.FindChild<Button>("StartBtn");
        BindButton("CloseWelComePanel", () =>
        {
            welComePanel.SetActive(false);
        }, UIBase.ButtonAniType.shake);

        #region 彩蛋
        // Each tap shakes the image. Once the count is above five, the check after the shake
        // starts AniRoot and disables the button, so the sixth tap triggers it.
        BindButton("ShakeImage", () =>
        {
            count += 1;
            shakeImage.transform.DOShakeScale(0.5f, 0.1f, 10, 90f).OnComplete(() =>
            {
                if (count > 5)
                {
                    aniRoot.enabled = true;
                    shakeImage.GetComponent<Button>().interactable = false;
                }
            });
        }, UIBase.ButtonAniType.shake);
        #endregion

        // Welco is set here, so the welcome panel and guide 1 appear only on the first run.
        if (PlayerPrefs.GetInt("Welco", 0) == 0)
        {
            welComePanel.gameObject.SetActive(true);
            Player.instance.StartGuide(1);
            PlayerPrefs.SetInt("Welco", 1);

        }


        // The start button pulses between full scale and 0.95 forever.
        startBtn.transform.DOScale(0.95f, 1.5f).SetLoops(-1, LoopType.Yoyo).OnStepComplete(() =>
        {
        });

        BindButton(startBtn, () =>
        {
            SelectPanel(Panel.GamePanel);

        }, UIBase.ButtonAniType.shake);
        BindButton("LevelBtn", () =>
        {
            SelectPanel(Panel.LevelPanel);
        }, UIBase.ButtonAniType.shake);
        BindButton("CoinAddBtn", () =>
        {
            SelectPanel(Panel.ShopPanel);
        }, UIBase.ButtonAniType.shake);
        BindButton("CoinAddBtn1", () =>
        {
            SelectPanel(Panel.ShopPanel);
        }, UIBase.ButtonAniType.shake);
        BindButton("CoinAddBtn2", () =>
        {
            SelectPanel(Panel.ShopPanel);
        }, UIBase.ButtonAniType.shake);
        BindButton("FirstPack", () =>
           {
               UIManager.CreatePanel<FirstPackPanel>();
               Ads.Event("Novice packs", string.Empty, string.Empty);
           }, UIBase.ButtonAniType.shake) ;
        CoinAddBtnText = this.gameObject.FindChild("CoinAddBtn").GetComponentInChildren<Text>();
        CoinAddBtn1Text = this.gameObject.FindChild("CoinAddBtn1").GetComponentInChildren<Text>();
        CoinAddBtn2Text = this.gameObject.FindChild("CoinAddBtn2").GetComponentInChildren<Text>();

        clothPanel = this.gameObject.FindChild("ClothPanel");
        shopPanel = this.gameObject.FindChild("ShopPanel");

        OnInitMidPanel(this.gameObject.FindChild("MidPanel"));

        OnInitCloth(clothPanel);
        OnInitShoppanel(shopPanel);
        StuffHelper.InitStuffs();


        BindButton(soundOn, () =>
        {
            Ads.Event("switch_music", string.Empty, string.Empty);
            Player.instance.SoundOpen = 1;
            SoundManager.ChangeBGSound(SoundManager.BGType.none);

        });
        BindButton(soundOff, () =>
        {
            Ads.Event("switch_music", string.Empty, string.Empty);
            Player.instance.SoundOpen = 0;
            SoundManager.ChangeBGSound(SoundManager.BGType.outBG);
        });
        SetSoundState(Player.instance.SoundOpen);
        // These handlers are removed in OnClose.
        Player.instance.soundCallBack += SetSoundState;
        Player.instance.coinCallBack += SetCoin;
        Player.instance.addItemCallBack += RefreshStuffs;


        nextArrow = this.gameObject.FindChild<Button>("NextArrow");
        BindButton(nextArrow, () =>
        {
            scrollView.SetNext();
        }, UIBase.ButtonAniType.shake);
        preArrow = this.gameObject.FindChild<Button>("PreArrow");
        BindButton(preArrow, () =>
        {
            scrollView.SetPre();
        }, UIBase.ButtonAniType.shake);


        BindButton("HeadIcon", () =>
        {
            ShowMsgBox();
        });
        BindButton("HeadIcon2", () =>
        {
            ShowMsgBox();
        });

        BindButton("CloseTip", HideTipImage);
        OpenShareTipImage();


        BindButton("CloseShareTip", CloseShareTipImage);


        BindButton("RedeemCodeBtn", () =>
        {
            UIManager.CreatePanel<RedeemCodePanel>();
        }, UIBase.ButtonAniType.shake);
        newCommerBtn.gameObject.SetActive(false);
        // The newcomer button appears only while the gift is unclaimed and TJCfgCanShowAD allows
        // it.
        if (Player.instance.NewCommerGift == 0)
        {
            newCommerBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
        }
        else
        {
            newCommerBtn.gameObject.SetActive(false);
        }

        BindButton(newCommerBtn, () =>
        {
            UIManager.CreatePanel<NewCommerPanel>();
        }, UIBase.ButtonAniType.shake);

        #region 解除所有角色穿着，菜单栏置顶
        // After CheckDelete the tween locks are cleared and s_lastLevel is reset to -1, so
        // ShowSelectedClothes(1) is not skipped as a repeat.
        Player.instance.CheckDelete(() =>
        {
            tweening = false;
            btnTween = false;
            SelectClothType(ClothType.Hair, Gender.MALE, false);
            CheckClothByGender();
            s_lastLevel = -1;
            levelBtnTween = false;
            ShowSelectedClothes(1);
            Player.instance.activePet.CheckDel();
        });
        #endregion
        CheckShowClothTip();
        Debug.Log("WXMiniJump");
    }

    /// <summary>
    /// Non-empty showParams fade the panel in from transparent over 1 s. Input, the start button
    /// and the side pages stay disabled during the fade and are restored at the end. Swiping is
    /// enabled only without a GuidePanel and once SettlementPanel is 1. With no params, only the
    /// swipe flag is set.
    /// </summary>
    protected override void OnOpen(object[] showParams)
    {
        base.OnOpen(showParams);
        if (showParams.Length > 0)
        {
            GraphicRaycaster gr = this.GetComponent<GraphicRaycaster>();
            gr.enabled = false;
            CanvasGroup cg = this.GetComponent<CanvasGroup>();
            clothPanel.SetActive(false);
            shopPanel.SetActive(false);
            cg.alpha = 0;
            scrollView.GetComponent<ScrollRect>().horizontal = false;
            startBtn.interactable = false;
            cg.DOFade(1, 1).OnComplete(() =>
            {
                startBtn.interactable = true;
                gr.enabled = true;
                if (!UIManager.HasPanel<GuidePanel>() && PlayerPrefs.GetInt("SettlementPanel") == 1)
                {
                    scrollView.GetComponent<ScrollRect>().horizontal = true;
                }
                clothPanel.SetActive(true);
                shopPanel.SetActive(true);
            });
        }
        else
        {
            scrollView.GetComponent<ScrollRect>().horizontal = PlayerPrefs.GetInt("SettlementPanel") == 1;
        }
        if (PlayerPrefs.GetInt("FirstPack", 0) == 1)
        {
            this.gameObject.FindChild("FirstPack").SetActive(false);
        }
        // Coins and the level label are refreshed on every open.
        Player.instance.GetCoin();
        SetLevel();
    }

    /// <summary>
    /// Unsubscribes every Player callback this panel adds, including the crafting timer from
    /// OnInitShoppanel.
    /// </summary>
    protected override void OnClose(bool pushSelf)
    {
        Player.instance.addItemCallBack -= RefreshStuffs;
        Player.instance._timeCallBack -= OnDoingClothCallback;
        Player.instance.soundCallBack -= SetSoundState;
        Player.instance.coinCallBack -= SetCoin;
    }

    /// <summary>
    /// Gives every cloth in ClothInfoData to the player, returning early when the player, the table
    /// or its data is null.
    /// </summary>
    private void NewMenuOption()
    {
        if (Player.instance == null)
        {
            return;
        }
        if (TemplateManager.GetTemplateData<ClothInfoData>() == null)
        {
            return;
        }
        ClothInfo[] _clothInfos = TemplateManager.GetTemplateData<ClothInfoData>().data;
        if (_clothInfos == null)
        {
            return;
        }
        for (int i = 0; i < _clothInfos.Length; i++)
        {
            Player.instance.GetCloth(_clothInfos[i]);
        }
    }

    private Button newCommerBtn;

    public void HidenewCommerBtn()
    {
        newCommerBtn.gameObject.SetActive(false);
    }

    private void Start()
    {
        ResstoryBuyInit();

    }
    /// <summary>
    /// Runs only on one store channel. It queries past purchases and, when the query ends, grants
    /// the rewards of each known product by name, marks ads as removed and consumes the purchase.
    /// </summary>
    private void ResstoryBuyInit()
    {
        if (TJApp.channel.Equals("huawei"))
        {
            //查询商品列表后 恢复购买
            TJIap.Param param = new TJIap.Param();
            param.cbi.Add(TJ.DevKit.EventType.结束, (List<TJ.IAP.Param> list) =>
            {
                foreach (TJ.IAP.Param item in list)
                {
                    Debug.Log("恢复购买：" + item.product.name);
                    if (item.product.name.Equals("测试"))
                    {
                    }
                    if (item.product.name.Equals("1元恢复10个垃圾桶"))
                    {
                        Global.HasRemoveAd = true;
                        RubbishBin.BinCount += 10;
                        TJ.IAP.Api.Consume(item);

                        TJApp.ShowToast("1元恢复10个垃圾桶购买成功");

                    }

                    // The first-pack product gives 3000 coins, records FirstPack and hides its
                    // button. It then awards cloth 13202 or, if that is already owned, shows a
                    // coin and item award.
                    if (item.product.name.Equals("1元首充礼包") || item.product.name.Equals("首充礼包"))
                    {
                        Global.HasRemoveAd = true;
                        Player.instance.AddCoin(3000);
                        Debug.Log("加过金币了");
                        PlayerPrefs.SetInt("FirstPack", 1);
                        GameObject.Find("FirstPack").SetActive(false);


                        if (!Player.instance.allClothes.Contains(13202))
                        {
                            Debug.Log("没有珍珠项链");
                            ClothInfo info = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(13202);
                            UIManager.CreatePanel<AwardPanel>(true, info);
                            Player.instance.GetCloth(info);
                        }
                        else
                        {
                            Debug.Log("珍珠项链有了");
                            UIManager.CreatePanel<AwardPanel>(true, "coin:3000", "100:40");
                        }



                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("首充礼包购买成功");
                    }
                    if (item.product.name.Equals("5000金币"))
                    {
                        Global.HasRemoveAd = true;
                        // AwardPanel receives rewards as key:amount strings.
                        UIManager.CreatePanel<AwardPanel>(true, "coin:5000");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("5000金币购买成功");

                    }
                    if (item.product.name.Equals("12000金币"))
                    {
                        Global.HasRemoveAd = true;
                        UIManager.CreatePanel<AwardPanel>(true, "coin:12000");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("12000金币购买成功");

                    }
                    if (item.product.name.Equals("20000金币"))
                    {
                        Global.HasRemoveAd = true;
                        UIManager.CreatePanel<AwardPanel>(true, "coin:20000");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("20000金币购买成功");

                    }
                    if (item.product.name.Equals("超值礼包"))
                    {
                        Global.HasRemoveAd = true;
                        UIManager.CreatePanel<AwardPanel>(true, "coin:3000", "101:10", "102:10", "103:10", "104:10", "105:10", "106:10");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("超值礼包购买成功");

                    }
                    if (item.product.name.Equals("特惠礼包"))
                    {
                        Global.HasRemoveAd = true;
                        UIManager.CreatePanel<AwardPanel>(true, "coin:7000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("特惠礼包购买成功");

                    }
                    if (item.product.name.Equals("钻石礼包"))
                    {
                        Global.HasRemoveAd = true;
                        UIManager.CreatePanel<AwardPanel>(true, "coin:12000", "101:20", "102:20", "103:20", "104:20", "105:20", "106:20", "100:20");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("钻石礼包购买成功");

                    }
                    if (item.product.name.Equals("月卡"))
                    {
                        Global.HasRemoveAd = true;
                        Player.instance.SetHasPurchase(1);
                        UIManager.CreatePanel<AwardPanel>(true, "coin:10000");
                        TJ.IAP.Api.Consume(item);
                        TJApp.ShowToast("月卡购买成功");

                    }
                }
            });
            TJIap.QueryAll(param);
        }
    }

    /// <summary>
    /// Shows the banner on every enable. TjminiCon is started only after the welcome is done, while
    /// tjmini is 0, ads are not removed and no guide is running.
    /// </summary>
    void OnEnable()
    {
        TJAds.ShowBanner(new TJAds.Param
        {
            place = TJAds.Place.全部界面
        });
        if (PlayerPrefs.GetInt("Welco", 0) == 1 && tjmini == 0 && Global.HasRemoveAd == false)
        {
            if (Player.instance.guiding)
            {
                return;
            }
            if (tjmini == 0)
            {
                TjminiCon.instance.StartShow();
            }

        }
    }

    /// <summary>
    /// firstOpen and hasShowAD are static. The first call in a run only sets firstOpen, and the tip
    /// is shown at most once per run, on a later call made outside a guide.
    /// </summary>
    private void OpenShareTipImage()
    {
        if (!firstOpen)
        {
            firstOpen = true;
            return;
        }
        if (Player.instance.guiding)
        {
            return;
        }
        if (!hasShowAD)
        {
            hasShowAD = true;
            shareTipImage.SetActive(true);
            shareTipImage.GetComponent<Animator>().Play("CloseShare");
        }
    }

    private void CloseShareTipImage()
    {
        shareTipImage.GetComponent<Animator>().Play("EnterGame");
    }
    private static bool firstOpen = false;
    private static bool hasShowAD = false;

    /// <summary>
    /// Swipe-tip scheduler, active only at the primary level: it restarts a 5 s CheckTip timer
    /// unless a tip is already showing. Above primary it cancels the timer.
    /// </summary>
    private void StartCheckTip()
    {
        if (Player.instance.MaxLevel > (int)Level.primary)
        {
            TimerManager.Destroy("CheckTip");
            return;
        }
        if (TimerManager.IsHaveTimer("TipAniClose"))
        {
            return;
        }
        TimerManager.Destroy("CheckTip");
        TimerManager.AddDelayTimer("CheckTip", 5f, (args) =>
        {
            ShowTipImage();

        });
    }

    /// <summary>
    /// 提示左右滑动
    /// </summary>
    private void ShowTipImage()
    {
        // Skipped during a guide; otherwise hides the cloth tip, shows the swipe tip, and closes
        // it after 10 s.
        if (Player.instance.guiding)
        {
            return;
        }
        clothTipImage.gameObject.SetActive(false);
        TimerManager.Destroy("CheckTip");
        tipImage.gameObject.SetActive(true);
        tipImage.GetComponent<Animator>().Play("TipAni");
        tipText.text = " 界面可以左右滑动哦";
        TimerManager.AddDelayTimer("TipAniClose", 10, (args) =>
        {
            HideTipImage();
        });
    }

    private Text tipText;

    /// <summary>
    /// Cancels the auto-close timer and plays the close animation.
    /// </summary>
    private void HideTipImage()
    {
        TimerManager.Destroy("TipAniClose");
        tipImage.GetComponent<Animator>().Play("TipAniClose");
    }

    private Image clothTipImage = null;

    /// <summary>
    /// Shows the craftable-cloth tip with that cloth's icon for 10 s. Nothing is shown at the
    /// primary level, during a guide, or when GetCanDoCloth finds nothing.
    /// </summary>
    private void CheckShowClothTip()
    {
        ClothInfo data = Player.instance.GetCanDoCloth();
        if (data == null)
        {
            return;
        }
        if (Player.instance.MaxLevel == (int)Level.primary)
        {
            return;
        }
        if (Player.instance.guiding)
        {
            return;
        }
        (clothTipImage.transform as RectTransform).sizeDelta = new Vector2(65, 65);
        if (string.IsNullOrEmpty(data.Icon))
        {
            BindAtlasSpriteFitSize(clothTipImage.GetComponent<UGUISprite>(), AtlasManager.instance.GetAtlas((Gender)(data.Gender), (ClothType)data.Type), data.IconPath);
        }
        else
        {
            BindImageFitSize(clothTipImage, "ICON/" + data.Icon);
        }

        clothTipImage.gameObject.SetActive(true);
        tipImage.gameObject.SetActive(true);
        tipImage.GetComponent<Animator>().Play("TipAni");
        tipText.text = "可以制作了";
        TimerManager.AddDelayTimer("TipAniClose", 10, (args) =>
        {
            HideTipImage();
        });
    }


    /// <summary>
    /// 滚动条到达目标值
    /// </summary>
    /// <param name="targetValue"> 滚动条指向位置 从0-1分为三份</param>
    private void SetTargetValue(float targetValue)
    {
        scrollView.SetTargetValue(targetValue);
        // Every page change re-arms the swipe tip, which StartCheckTip limits to the primary
        // level.
        StartCheckTip();
    }

    /// <summary>
    /// Starts a game; only clothes whose NeedItems do not contain "100" log entrance_game first.
    /// </summary>
    private void _goTo()
    {
        if (curInfo.NeedItems.Contains("100"))
        {
            StartGame();
        }
        else
        {
            Ads.Event("entrance_game", string.Empty, string.Empty);
            StartGame();
        }
    }

    #region 设置按钮

    public GameObject ShareBtn;

    private Text expText;
    private Text _name;
    private Slider _expSlider;

    private GameObject tipImage;
    private GameObject shareTipImage;


    private void Share()
    {

    }
    #endregion
}
