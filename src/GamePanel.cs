/*
 * Runs the in-game screen: it shows three material targets for the current score band, awards each
 * one as the score passes its threshold, and keeps the player's owned materials in PlayerPrefs.
 * OnInit finds the child widgets, loads saved materials and binds the buttons for the back,
 * clothing-reward and remove-ad dialogs. OnOpen subscribes OnScoreChanged to Global.scoreChange,
 * and AfterLoadAll builds the first band through ChangeStuffByScore(true). After that, each score
 * change either rebuilds the band or moves the slider and lets CheckStuffs award the next reached
 * threshold. CheckStuffs records the award through GetReward. ChangeStuffByScore, OnScoreChanged
 * and CheckStuffs share currentScoreInfo, pendingTargets, index and addStuff.
 */
using UnityEngine;
using UnityEngine.UI;
using TJ.DevKit;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using GameTemplateData;
//游戏界面
public class GamePanel:PanelLogic{


    
	/// <summary>
	/// Static handle set in OnInit; the dialog's NoBtn handler reaches Settlement through it.
	/// </summary>
	public static GamePanel instance;
	public Sprite[] stuffSp;//材料的图片
	public Sprite[] stuffBorderSp;
	/// <summary>
	/// Filled by GetStuffPosition from each slot's transform.position, refreshed on every OnOpen
	/// and Reset.
	/// </summary>
	public Vector3[] stuffTf;//材料图片当前所在位置（相对于画布）
    /// <summary>
    /// Maps material ID to its total collected count. It is loaded from the "ownedMaterial" key in
    /// OnInit and written back in full by GetReward.
    /// </summary>
    public Dictionary<int, int> ownedMaterial;
    /// <summary>
    /// The three material indexes of the current band; a slot's material ID is its index plus 100.
    /// They are stored as "LasetIndexes" so the first build after reopening reuses them.
    /// </summary>
    public int[] indexes;
    public int[] stuffCount;
    /// <summary>
    /// Set per slot by ShowTips once its shortfall is zero or less; cleared only in OnInit.
    /// </summary>
    public bool[] finishCollect;
    public GameObject Tips;
    public GameObject Tip;
    public Text tipText;
    public Text StuffTipInfo;
    public Sprite superStuffSp;
    public Vector3 superStuffTf;//神话材料图片当前所在位置（相对于画布）
    public int superStuffCount;//神话材料数量
    private GameObject stuff;
    private GameObject superStuff;        
    private GameObject dialog;
    private Global global;
    private GameObject plan;
    private GameObject stuffTip;
    private GameObject clothPanelRoot;
    private Button GetCloth;
    private Button CloseClothPanelRoot;
    private Text getClothInfo;

    private GameObject mRemoteAdDialog;
    private GameObject mRomoteAdButton;
    private Button mRemoteAdYesBtn;
    private Button mRemoteAdNoBtn;
    private Slider scoreSlider;
    private bool CheckStuffs_HasExce = false;
    private GameObject guideTip;
    /// <summary>
    /// Limits the score-above-150 toast and ad in OnScoreChanged to once per panel instance; the
    /// third award in a band also sets it.
    /// </summary>
    private bool HasShowAd;
    /// <summary>
    /// Counts the slots already got in the current band. ChangeStuffByScore resets it to 0 and
    /// counts slots that are already reached; CheckStuffs adds one per award.
    /// </summary>
    private int index;
    private Image lastImage1;
    private Image lastImage2;
    private Image lastImage3;
    private Image lastImage;
    /// <summary>
    /// The band whose Min..Max holds the score. It stays null until the first ChangeStuffByScore,
    /// so earlier score events are ignored.
    /// </summary>
    private GameScoreInfo currentScoreInfo;
    private GameObject DoubleReward;
    private Transform target;

    public GamePanel() : base("GamePanel")
    {
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    protected override void OnInit()
    {
        mRemoteAdDialog = gameObject.FindChild("RemoteAdDialog");
        mRomoteAdButton = gameObject.FindChild("RomoteAdButton");
        mRemoteAdYesBtn = gameObject.FindChild<Button>("RemoveAdYesBtn");
        mRemoteAdNoBtn = gameObject.FindChild<Button>("RemoveAdNoBtn");
        guideTip = gameObject.FindChild("GuideTip");
        getClothInfo = gameObject.FindChild<Text>("GetClothInfo");
        GetCloth = gameObject.FindChild<Button>("GetCloth");

        CloseClothPanelRoot = gameObject.FindChild<Button>("CloseClothPanelRoot");
        clothPanelRoot = gameObject.FindChild("ClothPanelRoot");
        scoreSlider = gameObject.FindChild<Slider>("ScoreSlider");
        ownedMaterial = new Dictionary<int, int>();
        DoubleReward = gameObject.FindChild("DoubleReward");
        DoubleReward.SetActive(false);
        var str = PlayerPrefs.GetString("ownedMaterial");
        if (!string.IsNullOrEmpty(str))
        {
            // With no saved string, the empty dictionary made above is kept.
            ownedMaterial = JsonUtility.FromJson<SerializationEx<int, int>>(str).ToDictionary();
        }

        StuffTipInfo = gameObject.FindChild<Text>("StuffTipInfo");

        Tips = gameObject.FindChild("Tips");
        Tip = gameObject.FindChild("Tip");
        tipText = Tip.FindChild<Text>("Text");

        plan = gameObject.FindChild("Plan");
        global = gameObject.GetComponent<Global>();
        dialog = gameObject.FindChild("Dialog");
        stuffTip = gameObject.FindChild("StuffTip");

        InitDialogPanel();
        // Input stays off during the one-second fade-in, so taps can't hit a half-visible panel;
        // the tween's completion turns it back on.
        var gr = GetComponent<GraphicRaycaster>();
        gr.enabled = false;
        var cg = GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 1).OnComplete(delegate { gr.enabled = true; });


        instance = this;
        stuffSp = new Sprite[3];
        stuffBorderSp = new Sprite[3];
        stuffTf = new Vector3[3];
        indexes = new int[3];
        stuffCount = new int[3];
        finishCollect = new bool[3];
        superStuffCount = 0;
        for (int i = 0; i < 3; i++)
        {
            stuffCount[i] = 0;
            finishCollect[i] = false;
        }
        // A saved level that differs from LevelPanel.level marks a restart and stores 1 under
        // "revievcount" and "restart".
        Global.gameLevel = PlayerPrefs.GetInt("gameLevel", 1);
        if (Global.gameLevel != LevelPanel.level) {
            Launch.restart = true;
            PlayerPrefs.SetInt("revievcount", 1);
            PlayerPrefs.SetInt("restart", 1);
        }
        // The reward button is shown only while clothing 10301 is not owned.
        GetCloth.gameObject.SetActive(
            !Player.instance.allClothes.Contains(10301));

        BindButton(GetCloth, delegate
        {
            // The threshold is strict: a MaxScore of exactly 5000 gets only the requirement text.
            // Success grants four clothing IDs and hides the button. The popup opens in both
            // cases.
            if (Global.MaxScore > 5000 && !Player.instance.allClothes.Contains(10301))
            {
                Player.instance.GetCloth(10301);
                Player.instance.GetCloth(10303);
                Player.instance.GetCloth(10304);
                Player.instance.GetCloth(10305);
                getClothInfo.text = "恭喜获得了女皇套装";
                GetCloth.gameObject.SetActive(false);
            }
            else
                getClothInfo.text = "最高分达到5000分可以领取";
            clothPanelRoot.SetActive(true);
            // Popups opened here all use sorting order 6.
            clothPanelRoot.GetComponent<Canvas>().sortingOrder=5+1;
            SoundManager.Play(SoundManager.SoundType.rotate);
        });
        BindButton(CloseClothPanelRoot, delegate
        {
            clothPanelRoot.SetActive(false);
            SoundManager.Play(SoundManager.SoundType.rotate);
        });
        BindButton("back", delegate
        {
            // The first three presses, counted in "FirstBack", ask for confirmation. From the
            // fourth press on, it saves and goes back at once, as YesBtn does. Example: a stored 2
            // becomes 3 and the dialog shows; the next press finds 3 and goes straight back.
            var backCount = PlayerPrefs.GetInt("FirstBack", 0);
            if (backCount < 3)
            {
                backCount++;
                PlayerPrefs.SetInt("FirstBack", backCount);
                Ads.Event("back");
                dialog.SetActive(true);
                dialog.GetComponent<Canvas>().sortingOrder = 5 + 1;
                SoundManager.Play(SoundManager.SoundType.rotate);
            }
            else
            {
                Ads.Event("back_save");
                global.Back();
                dialog.SetActive(false);
            }
            // Runs in both branches, so the material tip never stays open over the dialog or the
            // main screen.
            StuffTip.instance.StuffTipHide();
        });


        superStuff = gameObject.FindChild("superStuff");
        BindButton("StuffTipYesBtn", delegate {
            stuffTip.SetActive(false);
            SoundManager.Play(SoundManager.SoundType.rotate);
        });
        BindButton("CloseGuideTipBtn", delegate
        {
            guideTip.gameObject.SetActive(false);
            SoundManager.Play(SoundManager.SoundType.rotate);
        });
        BindButton("RomoteAdButton", delegate
        {
            MsgRemoveAdBox();
        });


        BindButton(mRemoteAdYesBtn, delegate
        {
            // Purchase request of price 2; the grant and no-grant events both call
            // RomoteAdPayCallBack, with true and false.
            TJIap.Param param = new TJIap.Param();
            param.product.price = 2;
            param.product.name = "去广告";
            param.product.description = "去广告";
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, delegate { RomoteAdPayCallBack(true); });
            param.cbi.Add(TJ.DevKit.EventType.不发奖励, delegate { RomoteAdPayCallBack(false); });
            TJIap.Purchase(param);
        });
        BindButton(mRemoteAdNoBtn, delegate
        {
            mRemoteAdDialog.SetActive(false);
        });
    }

    void MsgRemoveAdBox()
    {
        // Not shown while the guide is running.
        if (Player.instance.guiding) return;
        mRemoteAdDialog.SetActive(true);
        mRemoteAdDialog.GetComponent<Canvas>().sortingOrder = 5 + 1;
        SoundManager.Play(SoundManager.SoundType.rotate);
    }

    void RomoteAdPayCallBack(bool result)
    {
        // Only a granted purchase turns ads off: it sets both flags, clears TJAds.freeAd, hides
        // the button and removes the banner. The dialog closes either way.
        if (result)
        {
            Player.instance.NoAD = true;
            Global.HasRemoveAd = true;
            TJAds.freeAd = false;
            mRomoteAdButton.SetActive(false);
            TJAds.RemoveBanner(new TJAds.Param());
        }
        mRemoteAdDialog.SetActive(false);
    } 
    /// <summary>
    /// 引导的时候设置提示pianel调用
    /// </summary>
    public void SetGuide()
    {
        guideTip.SetActive(true);
        guideTip.GetComponent<Canvas>().sortingOrder = 5 + 1;
        SoundManager.Play(SoundManager.SoundType.rotate);
    }

    void MsgBox(string score)
    {
        // Suppressed during the guide; score is the threshold text of the tapped slot.
        if (Player.instance.guiding) return;
        StuffTipInfo.text = "达到"+score+"积分即可获得以上奖励哦！分数越高奖励越多！";
        stuffTip.SetActive(true);
        stuffTip.GetComponent<Canvas>().sortingOrder = 5 + 1;
        SoundManager.Play(SoundManager.SoundType.rotate);
    }
    /// <summary>
    /// 界面打开时调用
    /// </summary>
    ///<param name="showParams">传入showParams参数</param>
    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);
        Debug.Log("Player.instance.NoAD:"+ Player.instance.NoAD);
       if(!Global.HasRemoveAd)
       TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.congratulation });
        Player.instance.GameTimes++;
        if (PlayerPrefs.GetInt("newGame", 1) == 1)
        {
            Debug.Log("new game");
        }
        Tip.SetActive(false);
        // Positions are cached on each open, after layout exists, for code that reads stuffTf and
        // superStuffTf.
        GetStuffPosition();
        // Each OnOpen adds one subscription and OnClose removes one, so opens and closes must stay
        // paired or scores get handled twice.
        Global.scoreChange += OnScoreChanged;

    }
    /// <summary>
    /// 读取完所有数据之后调用
    /// </summary>
    public void AfterLoadAll()
    {
        // Builds the first band as a first build, which reuses saved material indexes, then calls
        // the StuffHelper and Plan follow-ups.
        ChangeStuffByScore(true);
        StuffHelper.ResetWeight();
        Plan.CheckOver();
    }
    /// <summary>
    /// 目标达到时调用
    /// </summary>
    public void GetReward()
    {
        // Adds the awarded count to any existing total. Example: owning 104 → 3 and awarding 104 ×
        // 4 gives 104 → 7. The whole dictionary is then saved as JSON.
        if (ownedMaterial.ContainsKey(addStuff.ID))
            ownedMaterial[addStuff.ID] += addStuff.Num;
        else
            ownedMaterial.Add(addStuff.ID, addStuff.Num);
        if (ownedMaterial != null && ownedMaterial.Count > 0)
        {
            var json = JsonUtility.ToJson(new Serialization<int, int>(ownedMaterial));
            PlayerPrefs.SetString("ownedMaterial", json);
        }
    }

    void OnScoreChanged(int score)
    {
        if (currentScoreInfo == null) return;
        // A score outside the band rebuilds it. ChangeStuffByScore ends by calling back here, so
        // the slider and awards update against the new band.
        if (score > currentScoreInfo.Max || score < currentScoreInfo.Min)
        {
            ChangeStuffByScore();
            // Fires once, on the first band change above 150: a toast when ads are on, and an
            // interstitial unless ads were removed.
            if (score > 150 && !HasShowAd)
            {
                HasShowAd = true;
                if (!Global.HasRemoveAd&& TJCfg.adOpen) MessageTip.Instance.ToastText("恭喜玩家解锁新的道具，任意消费可享受vip特权，体验无广告纯净版。");
                if (!Global.HasRemoveAd && TJApp.channel.Equals("huawei")) 
                {

                }
                else if (!Global.HasRemoveAd)
                {
                    Ads.ins.ShowNormal();
                }
            }
            CheckStuffs_HasExce = false;
        }
        else
        {
            // Slider fraction inside the band. Example: Min 1001, Max 1900 and score 1451 give 450
            // / 899 ≈ 0.50.
            int offset = score - currentScoreInfo.Min;
            int total = currentScoreInfo.Max-currentScoreInfo.Min;
            SetSliderTarget((float)offset / total);
            CheckStuffs();
        }
    }

    /// <summary>
    /// The target of the latest award; CheckStuffs sets it, and GetReward and the award animation
    /// read it.
    /// </summary>
    TargetStuff addStuff = null;
    void CheckStuffs()
    {
        int reachedKey = 0;
        // Only the first reached threshold in enumeration order is taken per call, so one score
        // jump past several thresholds awards one of them now and leaves the rest in pendingTargets
        // for later score changes.
        foreach (var item in pendingTargets)
        {
            if (item.Key <= Global.Score )
            {
                index++;
                reachedKey = item.Key;
                addStuff = item.Value;
                break;
            }
        }
        // A reachedKey of zero means nothing was reached. It works because real thresholds are parsed
        // from Points and are expected to be positive.
        if (reachedKey != 0)
        {
            // Removed before awarding, so later score changes cannot award this threshold again.
            pendingTargets.Remove(reachedKey);
            GetReward();
            // Pop animation: scales to 1.1 over 0.2 s, then shows the got marks, plays a sound and
            // scales back to 1.
            addStuff.aniRoot.transform.DOScale(1.1f, 0.2f).OnComplete(delegate ()
            {
                addStuff.aniRoot.FindChild("Geted").SetActive(true);
                addStuff.aniRoot.FindChild("Geted1").SetActive(true);
                SoundManager.Play(SoundManager.SoundType.getitem);
                addStuff.aniRoot.transform.DOScale(1.0f, 0.2f);
                Debug.Log("Global.Score"+Global.Score);
                CheckStuffs_HasExce = true;
                Debug.Log("设置展示图片" + index);
                // index counts the slots got in this band, so it matches the child names stuff1 to
                // stuff3.
                if (index >= 4) index = 1;
                // Slots 1 and 2 put their sprite into the StuffTip and the single-item tip, show
                // the toast and an ad, and offer DoubleReward for this material when an ad is
                // available and ads are not removed.
                if (index == 1)
                {
                    Debug.Log("index == 1");
                    StuffTip.instance.SetStuff1_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);
                    StuffTip.instance.SetStuffOnly_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);
                    if (TJCfg.adOpen) MessageTip.Instance.ToastText("恭喜玩家解锁新的道具，任意消费可享受vip特权，体验无广告纯净版。");

                    if (!Global.HasRemoveAd && TJApp.channel.Equals("huawei"))
                    {

                    }
                    else if (!Global.HasRemoveAd)
                    {
                        Ads.ins.ShowNormal();
                    }

                    if (Ads.ins.HasAds && !Global.HasRemoveAd)
                    {
                        this.DoubleReward.SetActive(true);
                        this.DoubleReward.GetComponent<DoubleReward>().Init(addStuff.ID,this);
                    }
                }
                if (index == 2)
                {
                    StuffTip.instance.SetStuff2_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);
                    StuffTip.instance.SetStuffOnly_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);

                    if (TJCfg.adOpen) MessageTip.Instance.ToastText("恭喜玩家解锁新的道具，任意消费可享受vip特权，体验无广告纯净版。");

                    if (!Global.HasRemoveAd && TJApp.channel.Equals("huawei"))
                    {

                    }
                    else if (!Global.HasRemoveAd)
                    {
                        Ads.ins.ShowNormal();
                    }

                    if (Ads.ins.HasAds&& !Global.HasRemoveAd)
                    {
                        this.DoubleReward.SetActive(true);
                        this.DoubleReward.GetComponent<DoubleReward>().Init(addStuff.ID,this);
                    }

                }
                // The third slot does the same and also sets HasShowAd, which blocks the later
                // score-above-150 ad path.
                if (index == 3)
                {
                    Debug.Log("index ==3");
                    HasShowAd = true;
                    StuffTip.instance.SetStuff3_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);
                    StuffTip.instance.SetStuffOnly_Sprite(addStuff.aniRoot.FindChild("stuff" + index).GetComponent<Image>().sprite);

                    Debug.Log("展示广告");

                    if (!Global.HasRemoveAd && TJApp.channel.Equals("huawei"))
                    {

                    }
                    else if (!Global.HasRemoveAd)
                    {
                        Ads.ins.ShowNormal();
                    }

                    if (Ads.ins.HasAds&& !Global.HasRemoveAd)
                    {
                        this.DoubleReward.SetActive(true);
                        this.DoubleReward.GetComponent<DoubleReward>().Init(addStuff.ID,this);
                    }
                    if (!Global.HasRemoveAd && TJCfg.adOpen) MessageTip.Instance.ToastText("恭喜玩家解锁新的道具，任意消费可享受vip特权，体验无广告纯净版。");
                }

                Debug.Log("达到材料了");
                // Scores from 150 to 199 show the full tip; from 200 on, only the single-item tip
                // shows.
                if (Global.Score >= 150&& Global.Score<200)
                {
                    StuffTip.instance.StuffTipOnlyHide();
                    StuffTip.instance.StuffTipShow();
                    Debug.Log("score > 150--");
                }
                else if(Global.Score >= 200)
                {
                    StuffTip.instance.StuffTipHide();
                    StuffTip.instance.StuffOnlyTipShow();
                }
            });
        }

    }
    void SetSliderTarget(float value)
    {
        // Tweens the slider to value (0..1 of the band) over 0.2 s.
        scoreSlider.DOValue(value, .2f);
    }





    /// <summary>
    /// Threshold score → target for the current band's slots not yet reached. It is rebuilt on
    /// every band change. Points must hold distinct values, because Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    Dictionary<int, TargetStuff> pendingTargets;

    void ChangeStuffByScore(bool first = false)
    {
        // Every build starts the got-count at zero; slots already reached are counted again below.
        index = 0;


        if (first)
        {
            // Only the first build for players whose MaxLevel is at most 2 calls
            // StuffHelper.SetNecessary.
            if (Player.instance.MaxLevel <= 2)
                StuffHelper.SetNecessary();
        }

        pendingTargets = new Dictionary<int, TargetStuff>();

        var lastStuffIndexes = PlayerPrefs.GetString("LasetIndexes");
        // The first build reuses the saved indexes when present; later band changes always draw
        // three new random materials. The choice is saved either way.
        if (first)
        {
            if (!string.IsNullOrEmpty(lastStuffIndexes))
            {
                var datas = lastStuffIndexes.Split(';');
                for (int i = 0; i < datas.Length; i++)
                {
                    indexes[i] = UtilTools.IntParse(datas[i]);
                }



            }
            else
            {
                indexes = StuffHelper.RandomThreeMaterials();
            }

        }
        else
        {
            indexes = StuffHelper.RandomThreeMaterials();

        }
        PlayerPrefs.SetString("LasetIndexes", indexes[0] + ";" + indexes[1] + ";" + indexes[2]);
        // Looks for the configured band whose inclusive Min..Max holds the current score.
        GameScoreInfo rule = TemplateManager.GetTemplateData<GameScoreInfoData>().Query((GameScoreInfo tempdata) =>
            {
                if (tempdata.Min <= Global.Score && tempdata.Max >= Global.Score)
                {
                    return true;
                }

                return false;
            });
        if (rule != null)
            currentScoreInfo = rule;
        else
        {
            currentScoreInfo = new GameScoreInfo();
            // Past the last configured score band, bands are synthesized in 900-point steps
            // starting at 3101; integer division floors the offset. Example: score 4500 gives
            // (4500-3101)/900 = 1, so Min = 4001 and Max = 4900.
            currentScoreInfo.Min = 3101 + (Global.Score - 3101) / 900 * 900;
            currentScoreInfo.Max = currentScoreInfo.Min + 899;
            // Thresholds sit 300, 600 and 900 above Min−1. Example: Min 4001 gives 4300;4600;4900.
            currentScoreInfo.Points = (currentScoreInfo.Min - 1 + 300) + ";" + (currentScoreInfo.Min - 1 + 600) + ";" + (currentScoreInfo.Min - 1 + 900);
            // With these values GetRandomCount returns 3 or 4.
            currentScoreInfo.MCountBase = 3;
            currentScoreInfo.MCountChange = 2;
        }

        // Each slot i reads scores[i], so Points needs at least three entries.
        var scores = currentScoreInfo.Points.Split(';');
        stuffSp = StuffHelper.SetSprite(indexes);
        stuff = gameObject.FindChild("Stuff");
        int range = currentScoreInfo.Max - currentScoreInfo.Min;
        for (int i = 0; i < 3; i++)
        {
            string name = "stuff" + (i + 1);
            Image image = stuff.FindChild<Image>(name);
            if (Global.Score <= 150)
            {
                if (i == 0)
                    lastImage1 = image;
                if (i == 1)
                    lastImage2 = image;
                if (i == 2)
                    lastImage3 = image;
            }

            lastImage = image;
            Text title = image.gameObject.FindChild<Text>("stuffName");
            Text number = image.gameObject.FindChild<Text>("stuffScore");
            number.text = scores[i];
            // The copy gives each button's delegate its own slot; capturing i would leave every
            // button reading the loop's final value.
            int slot = i;
            BindButton(image.GetComponent<Button>(), delegate ()
            {
                MsgBox(scores[slot]);
            });
           
            // The template key is the sprite's string form cut at the first space.
            StuffInfo info = TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(stuffSp[i].ToString().Split(' ')[0]);
            if (stuffSp[i] != null)
            {
                // Resources.Load takes paths without an extension, so the part after the first dot
                // is removed.
                image.sprite = Resources.Load<Sprite>("Image/Stuff/" + info.IconPath.Split('.')[0]);
            }
            var id = indexes[i]+100;
            var target =new TargetStuff(id, GetRandomCount(currentScoreInfo), image.transform.parent.gameObject);
            // Places the slot along a 250-unit track by where its threshold falls in the band, at
            // height 38. Example: band 1001–1900 (range 899) and threshold 1300 give x ≈ 83.1.
            var pos = new Vector3(250.0f * (UtilTools.IntParse(scores[i]) - currentScoreInfo.Min) / range, 38);
            // Stops earlier tweens on this slot so a quick rebuild does not fight a running
            // animation.
            target.aniRoot.transform.DOKill();

            if (first)
            {
                // Starts 300 units right of pos, then slides to pos shifted 125 left. Example: x
                // 83.1 starts at 383.1 and ends at −41.9.
                target.aniRoot.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x + 300, pos.y);
                pos.x -= 125;
                target.aniRoot.transform.GetComponent<RectTransform>().DOLocalMove(pos, 0.5f);
                target.aniRoot.transform.localScale = Vector3.one;
            }
            else
            {
                // On band changes the old slot grows, shrinks to zero and then slides in the same
                // way; pos is declared inside the loop, so each callback keeps its own position.
                target.aniRoot.transform.DOScale(1.1f, 0.3f).OnComplete(delegate
                {
                    target.aniRoot.transform.DOScale(0, 0.5f).OnComplete(delegate {
                        target.aniRoot.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x + 300, pos.y);
                        pos.x -= 125;
                        target.aniRoot.transform.GetComponent<RectTransform>().DOLocalMove(pos, 0.5f);
                        target.aniRoot.transform.localScale = Vector3.one;
                    });
                });
                
            }
            StuffHelper.RemoveNecessaryMa(target.ID,target.Num);
            // Thresholds already met show as got and count toward index, which keeps later award
            // indexes matching the stuff1–stuff3 names. The rest wait in pendingTargets.
            if (UtilTools.IntParse(scores[i])<= Global.Score)
            {
                this.index++;
                target.aniRoot.FindChild("Geted").SetActive(true);
                target.aniRoot.FindChild("Geted1").SetActive(true);
            }
            else
            {
                target.aniRoot.FindChild("Geted").SetActive(false);
                target.aniRoot.FindChild("Geted1").SetActive(false);
                pendingTargets.Add(UtilTools.IntParse(scores[i]), target);
            }
            image.FindChild<Text>("Text").text = target.Num.ToString();
            title.text = info.Name;
        }
        OnScoreChanged(Global.Score);
    }

    int GetRandomCount(GameScoreInfo info)
    {
        int count = info.MCountBase;
        // The int overload of Random.Range excludes its upper bound, so the count is MCountBase up
        // to MCountBase + MCountChange − 1, never below 1. With MCountChange 0 the count is the
        // base.
        count += UnityEngine.Random.Range(0, info.MCountChange);
        if (count < 1) count = 1;
        return count;
    }

    /// <summary>
    /// 界面关闭时调用
    /// </summary>
    ///<param name="pushSelf">传入pushSelf参数</param>
    protected override void OnClose(bool pushSelf)
    {
        // Unsubscribes, stores the current level for OnInit's restart check, saves the grid and
        // the new-game flag, and stops the "EmergeStuff" timer.
        Global.scoreChange -= OnScoreChanged;
        PlayerPrefs.SetInt("gameLevel", LevelPanel.level);
        Grid.SaveAll();
        SaveAll();
        TimerManager.Destroy("EmergeStuff");

    }
    /// <summary>
    /// 回到主界面
    /// </summary>
    public void Back()
    {
        // Opens the main panel, turns input off and fades out over one second before hiding this
        // panel.
        UIManager.CreatePanel<MainPanel>(true, true);
        var gr = GetComponent<GraphicRaycaster>();
        gr.enabled = false;
        var cg = GetComponent<CanvasGroup>();
        cg.DOFade(0, 1).OnComplete(delegate { HideSelf(); });
    }
    /// <summary>
    /// 更改材料的图片
    /// </summary>
    public void SetStuffImg()
    {
        stuff = gameObject.FindChild("Stuff");
        for (int i = 0; i < 3; i++)
        {
            string name = "stuff" + (i + 1);
          
            Image image = stuff.FindChild(name).GetComponent<Image>();
            // Slots whose sprite is null keep the image they already have.
            if (stuffSp[i] != null)
            {
   
                image.sprite = stuffSp[i];
            }
        }
    }
    public void GetStuffPosition()
    {
        stuff = gameObject.FindChild("Stuff");
        for (int i = 0; i < 3; i++)
        {
            string name = "stuff" + (i + 1);
            stuffTf[i] = stuff.FindChild(name).transform.position;
          
        }
        // Also caches the super material icon's world position.
        superStuffTf = superStuff.FindChild("icon").transform.position;
    }
    /// <summary>
    /// 根据传入的Sprite获取在数组中的序列
    /// </summary>
    /// <param name="sp"></param>
    /// <returns></returns>
    public int FindIndex(Sprite sp)
    {
        for (int i = 0; i < 3; i++)
        {
            // Matches by reference; returns -1 when the sprite is none of the three.
            if (stuffSp[i] == sp)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 游戏保存
    /// </summary>
    public void SaveAll()
    {
        // Clears "newGame", so the new-game branch in OnOpen is skipped from then on.
        PlayerPrefs.SetInt("newGame", 0);
       
    }
    public void ChangeStuffCount()
    {
    }
    /// <summary>
    /// 打开结算界面
    /// </summary>
    public void Settlement()
    {
        UIManager.CreatePanel<SettlementPanel>(true);
    }
    /// <summary>
    /// 重置游戏界面数据
    /// </summary>
    public void Reset()
    {
        // Rebuilds the band as a first build, which reuses saved indexes, then refreshes positions
        // and zeroes all counts.
        ChangeStuffByScore(true);
        GetStuffPosition();
        for (int i = 0; i < 3; i++)
        {
            stuffCount[i] = 0;
        }
        superStuffCount = 0;
        ChangeStuffCount();
    }
    /// <summary>
    /// 设置神话材料的数量
    /// </summary>
    public void ChangeSuperStuffCount()
    {
        // Writes the count into the first Text found under the super material object.
        superStuff.GetComponentInChildren<Text>().text = superStuffCount.ToString();
    }
    /// <summary>
    /// 放弃材料碰撞，点击结算界面的对话框初始化
    /// </summary>
    public void InitDialogPanel()
    {
        // CloseBtn only hides the dialog. YesBtn saves and goes back. NoBtn ends the run: it hides
        // the plan and opens the settlement panel.
        BindButton(dialog.FindChild<Button>("CloseBtn"), delegate ()
        {
            dialog.SetActive(false);
            SoundManager.Play(SoundManager.SoundType.rotate);
        });
        BindButton(dialog.FindChild<Button>("YesBtn"), delegate ()
        {
            Ads.Event("back_save");
            global.Back();
            dialog.SetActive(false);
        });
        BindButton(dialog.FindChild<Button>("NoBtn"), delegate ()
        {
            Ads.Event("back_over");
            plan.SetActive(false);
            GamePanel.instance.Settlement();
            dialog.SetActive(false);
        });

    }
    public void ShowPlan()
    {
        plan.SetActive(true);
    }
    public void ShowTips(string id, int shortfall, int index)
    {
      // The tip shows the clothing selected in StuffHelper.clothID: its atlas icon, sized to fit,
      // and its name.
      ClothInfo cloth=  TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(StuffHelper.clothID);
        BindAtlasSpriteFitSize(Tip.FindChild<UGUISprite>("Image"), AtlasManager.instance.GetAtlas((Gender)cloth.Gender, (ClothType)cloth.Type), cloth.IconPath);
        Tip.FindChild<Text>("Text (1)").text = cloth.Name;
        // A positive shortfall names how many of the material are still missing. Otherwise it
        // reports the material complete and marks slot index as finished.
        if (shortfall > 0)
        {
            tipText.text = "还差" + shortfall.ToString() + "个" + TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(id).Name + "哦！";
        }
        else
        {
            tipText.text = TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(id).Name + "材料收集全了~";
            finishCollect[index] = true;
        }
        // The hidden Tip is cloned under Tips at its position, so several tips can be on screen at
        // once, each removed by its own HideTips.
        GameObject tipClone = GameObject.Instantiate(Tip);
        tipClone.transform.SetParent(Tips.transform);
        tipClone.transform.localPosition = Tip.transform.localPosition;
        tipClone.SetActive(true);

        StartCoroutine(HideTips(tipClone));
    }
    IEnumerator HideTips(GameObject tip)
    {
        // Keeps the tip up for 2.5 s, hides its text, plays the close animation, then destroys it
        // 0.5 s later.
        yield return new WaitForSeconds(2.5f);
        tip.FindChild("Text").SetActive(false);
        tip.GetComponentInChildren<Animator>().Play("TipAniClose");
        yield return new WaitForSeconds(0.5f);
        Destroy(tip);
    }
    /// <summary>
    /// One award slot: the material ID, the count to give, and the slot's parent object, which
    /// carries the animation and the got marks.
    /// </summary>
    class TargetStuff
    {
        public int ID;
        public int Num;
        public GameObject aniRoot;
        public TargetStuff(int _ID, int _Num, GameObject _aniRoot)
        {
            ID = _ID;
            Num = _Num;
            aniRoot = _aniRoot;
        }
    }
}
