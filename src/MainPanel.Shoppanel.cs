/*
 * Drives the shop tab of the main panel: five level buttons each open that level's suits from
 * SuitInfoData, the arrows page through suits and across levels, and each suit's clothes appear as
 * cards. Selecting a card fills the cost rows from the cloth's NeedItems and price, and chooses
 * which of the make, watch-ad, go-to-coins or go-to-level buttons to show. Crafting progress
 * arrives through Player's time callback, which claims finished clothes and refreshes the cards.
 * Red dots are recomputed from all female clothes whenever coins, items or ownership change.
 * OnInitShoppanel must run after OnInitCloth, because the shop model reuses the wardrobe's
 * selection marker.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MainPanel : PanelLogic
{
    #region 商店界面

    /// <summary>
    /// 商店界面 判断是否可以点击去购买衣服
    /// </summary>
    private Button WatchADForCoinBtn;
    /// <summary>
    /// 节约时间的按钮
    /// </summary>
    private Text _levelText;

    /// <summary>
    /// Arrow buttons that page to the previous or next suit; SetSelectedCloth hides lBtn on the
    /// first suit of level 1 and rBtn on the last suit of level 5.
    /// </summary>
    private Button lBtn;
    private Button rBtn;
    /// <summary>
    /// Shows owned/total for the suit on screen, written by SetAllCloth.
    /// </summary>
    private Text suitCount;
    /// <summary>
    /// Popup opened by tapping a cloth card and closed whenever the suit or level changes.
    /// </summary>
    private GameObject costItemsRoot;

    /// <summary>
    /// True when the player holds every material in the current cloth's NeedItems, coins not
    /// counted; set in SelectCloth and read by GotoLevel.
    /// </summary>
    private bool curItemEnough = false;

    /// <summary>
    /// Suits of the level on screen, from GetSelectedSuit; null if SuitInfoData has no female suits
    /// for that level.
    /// </summary>
    private List<SuitInfo> selectedSuits;

    private bool s_tweening;

    /// <summary>
    /// Level whose button is open; -1 means none, so ShowSelectedClothes skips closing a button and
    /// never treats its first call as a repeat.
    /// </summary>
    private int s_lastLevel;

    /// <summary>
    /// Level last opened through ShowSelectedClothes; level 1 is the only one that offers the
    /// watch-ad buttons.
    /// </summary>
    private int CurrentSelectedlevel = 1;

    /// <summary>
    /// Per-level red-dot flags written by CheckAllClothRedPoint; only the female dictionary is
    /// filled, through CheckClothByGender.
    /// </summary>
    private Dictionary<int, bool> redpointStatemale;
    private Dictionary<int, bool> redpointStatefemale;

    /// <summary>
    /// Finds every shop widget, binds the buttons and opens the first level. It uses the shopPanel
    /// field and selectedClothImage, so OnInit must have set shopPanel and run OnInitCloth before
    /// calling it.
    /// </summary>
    protected void OnInitShoppanel(GameObject shoppanel)
    {
        WatchADForCoinBtn = shoppanel.FindChild<Button>("WatchADForCoinBtn");
        _levelText = shoppanel.FindChild<Text>("_LevelText");
        lBtn = shoppanel.FindChild<Button>("LBtn");
        rBtn = shoppanel.FindChild<Button>("RBtn");
        suitCount = shoppanel.FindChild<Text>("SuitCount");
        costItemsRoot = shoppanel.FindChild("CostItemsRoot");
        s_femaleCloth = new Dictionary<ClothType, UGUISprite>();
        s_female1Cloth = new Dictionary<ClothType, UGUISprite>();
        curItemEnough = false;
        gotoLevelBtn = shoppanel.FindChild<Button>("GotoLevelBtn");
        watchAdColletBtn = shoppanel.FindChild<Button>("WatchAdColletBtn");
        typeTitle = shoppanel.FindChild<Transform>("TypeTitle");
        coinCost = shoppanel.FindChild<Text>("CoinCost");

        coinCost1 = shoppanel.FindChild<Text>("CoinCost1");

        MaGoTo = this.gameObject.FindChild("MaGoTo");
        s_lastLevel = -1;
        s_tweening = false;
        selectedLevel = 1;
        items = new GameObject[6];
        clothRedPointState = new Dictionary<int, bool>();
        activeClothRedPoint = new Dictionary<int, GameObject>();
        levelTypeBtns = new Dictionary<int, Button>();
        showTypeRoot = this.gameObject.FindChild("ShowTypeRoot");
        clothName = this.gameObject.FindChild<Text>("ClothName2");
        lable1 = this.gameObject.FindChild<Text>("Lable1");
        lable2 = this.gameObject.FindChild<Text>("Lable2");
        doingTime = this.gameObject.FindChild<Text>("DoingTime");
        box = this.gameObject.FindChild<Button>("Box");
        shopRedPoint = this.gameObject.FindChild("ShopRedPoint");
        getBtn = this.gameObject.FindChild<Button>("GetBtn");
        levelRedPoints = new Dictionary<int, GameObject>();
        specialItemNum = this.gameObject.FindChild<Text>("SpecialItemNum");
        s_unLockText = this.gameObject.FindChild<Text>("UnLockText");
        redpointStatemale = new Dictionary<int, bool>();
        redpointStatefemale = new Dictionary<int, bool>();

        s_clothes = new List<GameObject>();
        s_items = new List<GameObject>();

        // The button is hidden first and then shown only when TJCfgCanShowAD allows it.
        WatchADForCoinBtn.gameObject.SetActive(false);
        WatchADForCoinBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());

        // levelTypeBtns gets keys 1 to 5, and each button's RedPoint child is stored under the
        // same key for CheckAllClothRedPoint.
        BindLevelBtns(levelTypeBtns, shoppanel.FindChild("LevelBtns"));
        foreach (var item in levelTypeBtns)
        {
            if (item.Value != null)
            {
                levelRedPoints[item.Key] = item.Value.gameObject.FindChild("RedPoint");
            }
        }
        // data is declared inside the loop, so each lambda captures its own key and opens its own
        // level; a variable shared across iterations would make every button open the last level.
        using (var enumerator = levelTypeBtns.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var data = enumerator.Current;
                if (data.Value != null)
                {
                    BindButton(data.Value, () =>
                    {
                        ShowSelectedClothes(data.Key);
                    }, UIBase.ButtonAniType.none, true);
                }
            }
        }
        s_hasOwned = shoppanel.FindChild("hasOwned");
        creatBtn = shoppanel.FindChild<UnityEngine.UI.Button>("CreatBtn");
        watchAdCreatBtn = shoppanel.FindChild<UnityEngine.UI.Button>("WatchAdCreatBtn");
        coinGotoBtn = shoppanel.FindChild<UnityEngine.UI.Button>("CoinGotoBtn");
        selectedImage = shoppanel.FindChild("SelectedImage");
        collectSlider = shoppanel.FindChild<Slider>("Slider");
        percent = shoppanel.FindChild<Text>("LevelProgress");
        s_selectedGender = Gender.FEMALE;
        s_maleBtn = shoppanel.FindChild<UnityEngine.UI.Button>("Malebtn");
        s_femaleBtn = shoppanel.FindChild<UnityEngine.UI.Button>("Femalebtn");
        s_itemRoot = shoppanel.FindChild("CostItems");
        s_itemPrefab = shoppanel.FindChild("ItemPrefab");
        s_clothPrefab = shoppanel.FindChild("ClothPrefab");
        // Back returns the scroll view to the centre page (0.5).
        BindButton(shoppanel.FindChild<UnityEngine.UI.Button>("ShopBackBtn"), () =>
        {

            SoundManager.Play(SoundManager.SoundType.rotate);
            SetTargetValue(0.5f);
        }, UIBase.ButtonAniType.none);
        // Opens the wardrobe page (0) with the current cloth's slot forced open for the female
        // model.
        BindButton(shoppanel.FindChild<UnityEngine.UI.Button>("GotoClothPanel"), () =>
        {
            SoundManager.Play(SoundManager.SoundType.rotate);
            SelectClothType((ClothType)curInfo.Type, Gender.FEMALE, true);
            SetTargetValue(0);
        }, UIBase.ButtonAniType.none);
        (coinGotoBtn.transform as RectTransform).DOShakeScale(2, 0.08f, 4, 90).SetLoops(-1);

        (gotoLevelBtn.transform as RectTransform).DOShakeScale(2, 0.08f, 4, 90).SetLoops(-1);

        (this.creatBtn.transform as RectTransform).DOShakeScale(2, 0.08f, 4, 90).SetLoops(-1);


        frontLevel = shoppanel.FindChild<UnityEngine.UI.Button>("FrontLevel");
        nextLevel = shoppanel.FindChild<UnityEngine.UI.Button>("NextLevel");
        s_selectedCloth = shoppanel.FindChild("SelectedCloth");
        // levels holds the Level1 to Level5 badges; SelectCloth shows only the one at index
        // info.Level - 1.
        levels = new GameObject[5];
        // Item1 to Item6 fill items[0] to items[5], the material counters that RefreshStuffs
        // writes.
        for (int i = 1; i <= 6; i++)
        {
            items[i - 1] = this.gameObject.FindChild("Item" + i);
        }
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = shoppanel.FindChild("Level" + (i + 1));
        }
        BindButton(s_maleBtn, ChangeSelected, UIBase.ButtonAniType.none);
        BindButton(s_femaleBtn, ChangeSelected, UIBase.ButtonAniType.none);
        BindCloth(s_femaleCloth, shoppanel.FindChild("FemaleRoot"));
        // shopPanel is the field set in OnInit to the same object passed in as shoppanel.
        BindCloth1(s_female1Cloth, shopPanel.FindChild("FemaleRoot"));
        BindButton(box, CheckBox);
        // Red dots are computed before any cards exist, so only the level and shop dots change
        // here.
        CheckClothByGender();
        SelectedLevel(Player.instance.MaxLevel);

        this.BindButton("CoinGotoBtn", this.GotoLevel, UIBase.ButtonAniType.none);
        this.BindButton("GotoLevelBtn", this.MaGotoLevel, UIBase.ButtonAniType.none);
        this.BindButton("GotoShopBtn", this.MaGotoShop, UIBase.ButtonAniType.none);

        // With s_lastLevel at -1 and no level flip running, this opens level 1 and builds its
        // cards; RefreshStuffs then loads the material icons and reselects the current cloth.
        ShowSelectedClothes(1);
        RefreshStuffs(true);

        this.BindButton("Item1", MsgBox);
        this.BindButton("Item2", MsgBox);
        this.BindButton("Item3", MsgBox);
        this.BindButton("Item4", MsgBox);
        this.BindButton("Item5", MsgBox);
        this.BindButton("Item6", MsgBox);
        this.BindButton("SpecialItem", MsgBox);

        // Crafting countdowns arrive through this handler; OnClose removes it again.
        Player.instance._timeCallBack += OnDoingClothCallback;

        BindButton(lBtn, SetPreCloths, UIBase.ButtonAniType.shake, true);
        BindButton(rBtn, SetNextCloths, UIBase.ButtonAniType.shake, true);

        BindButton("CloseCostItemsRoot", () =>
        {
            costItemsRoot.SetActive(false);
        });
    }
    /// <summary>
    /// Dresses the shop's female model one slot at a time, in the same way as OnFeMaleClothChanged,
    /// but sets UIImage.isEnabled from ownership. id 0 hides both layers of the slot and parks the
    /// wardrobe selection marker. Any other id positions, sorts and sprites the base layer and,
    /// when IconPath2 is set, the second layer.
    /// </summary>
    private void OnShopFeMaleClothChanged(ClothType type, int id)
    {
        // Hair with id 0 is drawn as cloth 10002 instead, so the hair slot is never emptied here.
        if (type == ClothType.Hair && id == 0)
        {
            id = 10002;
        }
        if (id == 0)
        {
            s_femaleCloth[type].gameObject.SetActive(false);
            s_female1Cloth[type].gameObject.SetActive(false);
            selectedClothImage.SetParent(this.transform);
            selectedClothImage.gameObject.SetActive(false);
        }
        else
        {
            GameObject item = null;
            s_femaleCloth[type].gameObject.SetActive(true);
            var cloth = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(id);
            if (cloth != null)
            {
                s_femaleCloth[type].GetComponent<RectTransform>().anchoredPosition3D = UtilTools.ParseVector3(cloth.Position);
                s_femaleCloth[type].GetComponent<Canvas>().sortingOrder = cloth.Sort1;
                BindAtlasSprite(s_femaleCloth[type], AtlasManager.instance.GetAtlas(selectedGender, type), cloth.IconPath, true);
                // Cloth 10002 is enabled even when unowned; every other cloth is enabled only when
                // it is in allClothes.
                if (id == 10002)
                {
                    s_femaleCloth[type].GetComponent<UIImage>().isEnabled = true;
                }
                else
                {
                    s_femaleCloth[type].GetComponent<UIImage>().isEnabled = Player.instance.allClothes.Contains(id);
                }
                if (!string.IsNullOrEmpty(cloth.IconPath2))
                {
                    s_female1Cloth[type].gameObject.SetActive(true);
                    s_female1Cloth[type].GetComponent<UIImage>().isEnabled = Player.instance.allClothes.Contains(id);
                    s_female1Cloth[type].GetComponent<RectTransform>().anchoredPosition3D = UtilTools.ParseVector3(cloth.Position2);
                    s_female1Cloth[type].GetComponent<Canvas>().sortingOrder = cloth.Sort2;
                    BindAtlasSprite(s_female1Cloth[type], AtlasManager.instance.GetAtlas(selectedGender, type), cloth.IconPath2, true);
                }
                else
                {
                    s_female1Cloth[type].gameObject.SetActive(false);
                }
            }
            else
            {
                if (id == 11101)
                {
                    OnFeMaleClothChanged(ClothType.Hair, 10002);
                }
                Debug.LogError("ID is Null:" + id);
            }
        }
    }


    /// <summary>
    /// Base and second sprite layers of the shop model, keyed by slot and filled by BindCloth and
    /// BindCloth1.
    /// </summary>
    private Dictionary<ClothType, UGUISprite> s_femaleCloth;
    private Dictionary<ClothType, UGUISprite> s_female1Cloth;
    /// <summary>
    /// Last red-dot result for every female cloth id, rewritten by CheckAllClothRedPoint.
    /// </summary>
    private Dictionary<int, bool> clothRedPointState;
    /// <summary>
    /// Maps a cloth id to the ClothRedPoint child of its card in the suit on screen.
    /// SetSelectedCloth clears and refills it, and OnDoingClothCallback uses it to find a card.
    /// </summary>
    private Dictionary<int, GameObject> activeClothRedPoint;


    private Transform typeTitle;

    /// <summary>
    /// Material rows built by SelectCloth, destroyed and cleared on every call.
    /// </summary>
    private List<GameObject> s_items;

    /// <summary>
    /// Level buttons keyed 1 to 5 by BindLevelBtns.
    /// </summary>
    private Dictionary<int, Button> levelTypeBtns;

    private Text lable1;
    private Text lable2;

    private Text doingTime;

    private Text specialItemNum;

    private Button getBtn;

    private Text coinCost;
    private Text coinCost1;
    private Button gotoLevelBtn;
    private Button watchAdColletBtn;

    /// <summary>
    /// 选择关卡的按钮唯一ID
    /// </summary>
    private int selectedLevel;

    /// <summary>
    /// Parent of the material rows; hidden while the current cloth is being made.
    /// </summary>
    private GameObject s_itemRoot;

    //关卡切换按钮
    private GameObject[] levels;
    private Button frontLevel;
    private Button nextLevel;
    private Button creatBtn;
    private Button watchAdCreatBtn;
    private Button coinGotoBtn;
    private Text clothName;
    private GameObject showTypeRoot;
    /// <summary>
    /// Go-to-level prompt, shown by SelectCloth when materials are short.
    /// </summary>
    private GameObject MaGoTo;

    private GameObject s_hasOwned;
    private Text s_unLockText;

    private GameObject selectedImage;
    /// <summary>
    /// Animator on the selected card's Image; SelectCloth disables it and zeroes the Image's
    /// position and rotation before enabling the next one.
    /// </summary>
    private Animator lastSelectedAni;

    /// <summary>
    /// 加载的进度条
    /// </summary>
    private Slider collectSlider;

    /// <summary>
    /// 进度条的值
    /// </summary>
    private float collectRate;

    /// <summary>
    /// 进度条的进度
    /// </summary>
    private Text percent;

    private GameObject[] items;


    #region 新按钮组逻辑

    /// <summary>
    /// True during the first half of a level-button flip; ShowSelectedClothes, SetPreCloths and
    /// SetNextCloths ignore input while it is set.
    /// </summary>
    private bool levelBtnTween;
    #endregion

    private Button s_maleBtn;

    private Button s_femaleBtn;

    private GameObject s_itemPrefab;

    private GameObject s_clothPrefab;

    private Button box;

    /// <summary>
    /// Gender toggled by ChangeSelected; this is separate from the wardrobe's selectedGender, which
    /// picks the atlases.
    /// </summary>
    private Gender s_selectedGender;

    private GameObject s_selectedCloth;

    /// <summary>
    /// Cloth cards of the suit on screen, destroyed by SetSelectedCloth before each rebuild.
    /// </summary>
    private List<GameObject> s_clothes;

    /// <summary>
    /// Shared by Item1 to Item6 and SpecialItem: a notice telling the player where clothing
    /// materials come from.
    /// </summary>
    private void MsgBox()
    {
        DialogPanel.ShowDialog("NoticeDialog", "提示", "六角纽扣消除游戏内会随机产出服装兑换材料！");
    }


    /// <summary>
    /// Cloth shown in the detail area; set only by SelectCloth, and null when the suit has no
    /// clothes.
    /// </summary>
    private ClothInfo curInfo;

    /// <summary>
    /// Card of curInfo, whose Owned, Cost and HasOwnd children are updated after a claim.
    /// </summary>
    private GameObject curClothRoot;

    /// <summary>
    /// Handles Player's crafting tick for one cloth. For the cloth on screen it shows the countdown
    /// while time is positive; at zero or below it claims the cloth and refreshes the card, badge,
    /// slider, red dots and model. For any other cloth it only claims the cloth at zero, and
    /// updates the card if that card is on screen. Red dots are rechecked after every tick.
    /// </summary>
    private void OnDoingClothCallback(int clothID, long time)
    {
        if (curInfo.ID == clothID)
        {
            s_itemRoot.SetActive(false);
            if (time > 0)
            {
                doingTime.gameObject.SetActive(true);
                doingTime.text = UtilTools.TimeFormatWithoutHour((int)time) + "\n制作中……";
            }
            else if (!Player.instance.allClothes.Contains(curInfo.ID))
            {
                Player.instance.GetCloth(curInfo, () =>
                {
                    curClothRoot.FindChild("Owned").SetActive(true);
                    curClothRoot.FindChild("Cost").SetActive(false);
                    UIManager.CreatePanel<AwardPanel>(true, curInfo);

                    doingTime.gameObject.SetActive(false);
                    s_hasOwned.gameObject.SetActive(true);
                    curClothRoot.FindChild("HasOwnd").SetActive(false);
                    SelectCloth(curInfo, curClothRoot, false);
                    SetSlider(selectedLevel);
                    CheckClothByGender();
                    SelectClothType((ClothType)curInfo.Type, Gender.FEMALE, true);
                    SetAllCloth();
                });
            }
        }
        else
        {
            if (time <= 0)
            {
                var info = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(clothID);
                GameObject curClothRoot = null;
                // activeClothRedPoint stores the card's ClothRedPoint child, so the card itself is
                // reached through transform.parent below.
                activeClothRedPoint.TryGetValue(clothID, out curClothRoot);
                if (!Player.instance.allClothes.Contains(info.ID))
                {
                    Player.instance.GetCloth(info, () =>
                    {
                        UIManager.CreatePanel<AwardPanel>(true, info);
                        SetSlider(selectedLevel);
                        if (curClothRoot != null)
                        {
                            curClothRoot.transform.parent.FindChild("Owned").SetActive(true);
                            curClothRoot.transform.parent.FindChild("Cost").SetActive(false);
                            curClothRoot.transform.parent.FindChild("HasOwnd").SetActive(false);
                        }
                    });
                }
            }
        }
        CheckClothByGender();
    }


    /// <summary>
    /// 去商店
    /// </summary>
    private void MaGotoShop()
    {
        // For clothes whose NeedItems contain "100", a confirm dialog offers to start a game
        // instead of opening MaterialShopPanel.
        if (curInfo.NeedItems.Contains("100"))
        {
            DialogPanel.ShowDialog("SelectDialog", "提示", "饰品所需要的特殊材料只能从关卡中获取哦！是否前往关卡？前往关卡会丢失当前进度。"
                , () =>
                {
                    StartGame();
                });
        }
        else
        {
            UIManager.CreatePanel<MaterialShopPanel>(true, curInfo);
        }
    }


    //去通关
    private void MaGotoLevel()
    {
        _goTo();
    }


    /// <summary>
    /// Picks the dialog for the coin button. If the materials are in hand but coins are short, it
    /// opens the coin shop; if item "100" is needed, it offers to start a game; otherwise it opens
    /// ShopDialog for curInfo. Example: curItemEnough true, 300 coins and price 500 gives the coin
    /// shop dialog.
    /// </summary>
    private void GotoLevel()
    {
        if (curItemEnough && Player.instance.GetCoinInt() < curInfo.Price)
        {
            DialogPanel.ShowDialog("CoinShopDialog", "提示", "金币不够是否前往关卡获取金币？");
        }
        else if (curInfo.NeedItems.Contains("100"))
        {
            DialogPanel.ShowDialog("SelectDialog", "提示", "饰品所需要的特殊材料只能从关卡中获取哦！是否前往关卡？"
                , () =>
                {
                    StartGame();
                });
        }
        else
        {
            UIManager.CreatePanel<DialogPanel>(true, "ShopDialog", curInfo);
        }
    }

    private void SelectedLevel(int level)
    {
    }

    /// <summary>
    /// Writes the player's count for each of the six materials into items, and the count of item
    /// "100" into specialItemNum. It then rechecks red dots and reselects the current cloth so the
    /// cost rows match. Pass false to keep the icons already loaded, as the make and watch-ad
    /// callbacks do.
    /// </summary>
    private void RefreshStuffs(bool refreshimage)
    {
        for (int i = (int)Level.primary; i <= 6; i++)
        {
            // The material key is built from Level.primary, 0 and the slot number, and items[i -
            // 1] is the matching counter.
            var item = UtilTools.StringBuilder((int)Level.primary, 0, i);
            StuffInfo stuff = TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(item);
            if (refreshimage)
            {
                BindImage(items[i - 1].FindChild<UnityEngine.UI.Image>("ItemImage"),
                    "Image/Stuff/" + stuff.IconPath.Split('.')[0]);
            }
            var num = 0;
            // A missing key leaves num at 0.
            Player.instance.items.TryGetValue(item, out num);
            items[i - 1].FindChild<Text>("Num").text = num.ToString();
        }
        int specialItem = 0;
        Player.instance.items.TryGetValue("100", out specialItem);
        specialItemNum.text = UtilTools.StringBuilder(specialItem);
        CheckClothByGender();
        SelectCloth(curInfo, curClothRoot);
    }

    /// <summary>
    /// Female suits of a level, or null when SuitInfoData has none for it.
    /// </summary>
    private List<SuitInfo> GetSelectedSuit(int level)
    {
        var datas = TemplateManager.GetTemplateData<SuitInfoData>();
        if (datas.femaleSuit.ContainsKey(level))
        {
            return datas.femaleSuit[level];
        }
        return null;
    }

    /// <summary>
    /// Resolves the cloth ids of suit suitIndex in selectedSuits to ClothInfo entries; an index
    /// outside the list returns null. selectedSuits must be non-null.
    /// </summary>
    private List<ClothInfo> GetSelected(int suitIndex)
    {
        if (suitIndex < 0 || suitIndex >= selectedSuits.Count)
        {
            return null;
        }
        var datas = TemplateManager.GetTemplateData<ClothInfoData>();
        List<ClothInfo> clothes = new List<ClothInfo>();
        for (int i = 0; i < selectedSuits[suitIndex].clothes.Length; i++)
        {
            clothes.Add(datas.GetTemplate(selectedSuits[suitIndex].clothes[i]));
        }
        return clothes;
    }

    /// <summary>
    /// All female clothes of a level, read with the dictionary indexer, which throws if the level
    /// is not a key.
    /// </summary>
    private List<ClothInfo> GetSelectedByLevel(int level)
    {
        var datas = TemplateManager.GetTemplateData<ClothInfoData>();
        return datas.femaleCloth[level];
    }

    /// <summary>
    /// Flips s_selectedGender, shows only the button of the new gender, then calls
    /// ShowSelectedClothes with the current level.
    /// </summary>
    private void ChangeSelected()
    {
        if (s_selectedGender == Gender.FEMALE)
        {
            s_selectedGender = Gender.MALE;
        }
        else
        {
            s_selectedGender = Gender.FEMALE;
        }
        s_maleBtn.gameObject.SetActive(s_selectedGender == Gender.MALE);
        s_femaleBtn.gameObject.SetActive(s_selectedGender == Gender.FEMALE);
        ShowSelectedClothes(s_lastLevel);
        refeshLRBtnState();
    }

    #region 新按钮组逻辑
    /// <summary>
    /// Only keys 1 to 5 exist, so ShowSelectedClothes, SetPreCloths and SetNextCloths must stay in
    /// that range.
    /// </summary>
    private void BindLevelBtns(Dictionary<int, Button> btns, GameObject root)
    {
        btns[1] = root.FindChild<Button>("Level1");
        btns[2] = root.FindChild<Button>("Level2");
        btns[3] = root.FindChild<Button>("Level3");
        btns[4] = root.FindChild<Button>("Level4");
        btns[5] = root.FindChild<Button>("Level5");
    }


    /// <summary>
    /// Orders cards with clothes unlocked by MaxLevel first, then by level, then by ID. Example
    /// with MaxLevel 3: A (level 2, ID 900) has weight 1 and B (level 4, ID 100) has weight 2, so A
    /// comes first despite its larger ID. Two level-2 clothes fall back to ID.
    /// </summary>
    private int Sort(ClothInfo info1, ClothInfo info2)
    {
        int weight1 = GetWeight(info1);
        int weight2 = GetWeight(info2);
        if (weight1 < weight2)
        {
            return -1;
        }
        else if (weight1 > weight2)
        {
            return 1;
        }
        else
        {
            if (info1.Level < info2.Level)
            {
                return -1;
            }
            else if (info1.Level > info2.Level)
            {
                return 1;
            }
            else
            {
                if (info1.ID < info2.ID)
                {
                    return -1;
                }
                else if (info1.ID > info2.ID)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }

    /// <summary>
    /// 1 for clothes at or below MaxLevel, 2 for locked ones.
    /// </summary>
    private int GetWeight(ClothInfo info)
    {
        if (info.Level <= Player.instance.MaxLevel)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Flips a level button open: it rotates to 90° on Y in 0.1 s, swaps UnSelected for Selected
    /// while edge-on, then rotates back. levelBtnTween is cleared at the midpoint, and the button
    /// stays non-interactable until RevertLevelBtnOpen.
    /// </summary>
    private void SetLevelBtnOpenState(Button btn)
    {
        if (btn == null)
        {
            return;
        }
        btn.interactable = false;
        levelBtnTween = true;
        btn.transform.DORotate(new Vector3(0, 90, 0), 0.1F).OnComplete(() =>
        {
            btn.gameObject.FindChild("UnSelected").SetActive(false);
            btn.gameObject.FindChild("Selected").SetActive(true);
            btn.transform.DORotate(new Vector3(0, 0, 0), 0.1F);
            levelBtnTween = false;
        });
    }

    /// <summary>
    /// Closes a level button at once: kills its tweens and restores the UnSelected look, zero
    /// rotation and interactivity.
    /// </summary>
    private void RevertLevelBtnOpen(Button btn)
    {
        if (btn == null)
        {
            return;
        }
        btn.transform.DOKill();
        btn.interactable = true;
        btn.gameObject.FindChild("UnSelected").SetActive(true);
        btn.gameObject.FindChild("Selected").SetActive(false);
        btn.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Index of the suit on screen within selectedSuits.
    /// </summary>
    private int s_suitIndex;
    /// <summary>
    /// Clothes of that suit, sorted by Sort in SetSelectedCloth and read by SetAllCloth.
    /// </summary>
    private List<ClothInfo> s_underSelectedClothes;

    /// <summary>
    /// Opens a level. It sets the header text, flips the old button shut and the new one open,
    /// loads the level's suits and collection slider, and shows its first suit, or its last when
    /// last is true, as SetPreCloths asks when stepping back. Calls during a level flip, or for the
    /// level already open, are ignored. level must be 1 to 5, the only keys in levelTypeBtns.
    /// </summary>
    private void ShowSelectedClothes(int level, bool last = false)
    {
        if (levelBtnTween)
        {
            return;
        }
        if (s_lastLevel == level)
        {
            return;
        }
        switch (level)
        {
            case 1:
                _levelText.text = "学徒收集度";
                this.CurrentSelectedlevel = 1;
                Debug.Log("学徒收集度");
                break;
            case 2:
                _levelText.text = "助理收集度";
                this.CurrentSelectedlevel = 2;
                Debug.Log("助理收集度");
                break;
            case 3:

                _levelText.text = "初级收集度";
                this.CurrentSelectedlevel = 3;
                Debug.Log("初级收集度");
                break;
            case 4:

                _levelText.text = "中级收集度";
                this.CurrentSelectedlevel = 4;
                Debug.Log("中级收集度");
                break;
            case 5:

                _levelText.text = "高级收集度";
                this.CurrentSelectedlevel = 5;
                Debug.Log("高级收集度");
                break;
            default:
                break;
        }
        // -1 means no button has been opened yet, so there is nothing to close.
        if (s_lastLevel != -1)
        {
            RevertLevelBtnOpen(levelTypeBtns[s_lastLevel]);
        }
        SetLevelBtnOpenState(levelTypeBtns[level]);
        SoundManager.Play(SoundManager.SoundType.rotate);
        selectedSuits = GetSelectedSuit(level);
        SetSlider(level);
        s_lastLevel = level;
        costItemsRoot.SetActive(false);
        // Stepping back from the first suit of a level lands on the previous level's last suit.
        if (last)
        {
            SetSelectedCloth(selectedSuits.Count - 1);
        }
        else
        {
            SetSelectedCloth(0);
        }

        // The watch-ad collect and make buttons appear only on level 1, when ads are open and not
        // removed by purchase.
        if (this.CurrentSelectedlevel == 1 && Global.HasRemoveAd == false)
        {
            if (TJCfg.adOpen)
            {
                this.watchAdColletBtn.transform.gameObject.SetActive(true);
                this.watchAdCreatBtn.transform.gameObject.SetActive(true);
            }
            else
            {
                this.watchAdColletBtn.transform.gameObject.SetActive(false);
                this.watchAdCreatBtn.transform.gameObject.SetActive(false);
            }
        }
        else
        {
            this.watchAdColletBtn.transform.gameObject.SetActive(false);
            this.watchAdCreatBtn.transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears slots 0 to 7 of the shop model, then dresses it in every cloth of the suit and writes
    /// owned/total. Example: a five-piece suit with two pieces owned shows 套装拥有2/5.
    /// s_underSelectedClothes must be set.
    /// </summary>
    private void SetAllCloth()
    {
        // Each value 0 to 7 is cast to ClothType and must be a key bound by BindCloth and
        // BindCloth1.
        for (int i = 0; i <= 7; i++)
        {
            OnShopFeMaleClothChanged((ClothType)i, 0);
        }
        int active = 0;
        foreach (var item in s_underSelectedClothes)
        {
            if (Player.instance.allClothes.Contains(item.ID))
            {
                active++;
            }
            OnShopFeMaleClothChanged((ClothType)item.Type, item.ID);
        }
        suitCount.text = UtilTools.StringBuilder("套装拥有", active, "/", s_underSelectedClothes.Count);
    }

    /// <summary>
    /// From the first suit this moves to the previous level and opens its last suit; otherwise it
    /// goes back one suit. lBtn is hidden on the first suit of level 1, so the button does not lead
    /// below level 1.
    /// </summary>
    private void SetPreCloths()
    {
        if (levelBtnTween)
        {
            return;
        }
        costItemsRoot.SetActive(false);
        if (s_suitIndex == 0)
        {
            ShowSelectedClothes(s_lastLevel - 1, true);
        }
        else
        {
            SetSelectedCloth(s_suitIndex - 1);
        }
    }

    /// <summary>
    /// From the last suit this opens the next level; otherwise it goes forward one suit. rBtn is
    /// hidden on the last suit of level 5.
    /// </summary>
    private void SetNextCloths()
    {
        if (levelBtnTween)
        {
            return;
        }
        costItemsRoot.SetActive(false);
        if (s_suitIndex == selectedSuits.Count - 1)
        {
            ShowSelectedClothes(s_lastLevel + 1);
        }
        else
        {
            SetSelectedCloth(s_suitIndex + 1);
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the card list for suit suitIndex of selectedSuits and selects its first card after
    /// sorting.
    /// </summary>
    private void SetSelectedCloth(int suitIndex)
    {
        s_suitIndex = suitIndex;
        // The selection marker is moved out of the old cards first, so destroying them does not
        // destroy it.
        selectedImage.transform.SetParent(this.transform);
        selectedImage.SetActive(false);
        // Only this suit's red-dot children are tracked from here on, so CheckAllClothRedPoint
        // toggles only visible cards.
        activeClothRedPoint.Clear();
        foreach (var con in s_clothes)
        {
            UnityEngine.Object.Destroy(con);
        }
        s_clothes.Clear();
        s_underSelectedClothes = GetSelected(suitIndex);
        SetAllCloth();
        GameObject firstObj = null;
        if (s_underSelectedClothes != null)
        {
            if (s_suitIndex == 0 && s_lastLevel == 1)
            {
                lBtn.gameObject.SetActive(false);
            }
            else
            {
                lBtn.gameObject.SetActive(true);
            }
            if (s_suitIndex == selectedSuits.Count - 1 && s_lastLevel == 5)
            {
                rBtn.gameObject.SetActive(false);
            }
            else
            {
                rBtn.gameObject.SetActive(true);
            }
            // The list is sorted before the cards are built, so card order and the first selection
            // both follow Sort.
            s_underSelectedClothes.Sort(Sort);

            s_selectedCloth.GetComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
            // Cancels pending flip timers from the previous build; the image null check covers
            // cards that were already destroyed.
            TimerManager.ClearTimerWithPrefix("WaitAniS");

            int index = 0;
            foreach (var data in s_underSelectedClothes)
            {
                index++;
                var con = UnityEngine.Object.Instantiate(s_clothPrefab);
                con.FindChild<UnityEngine.UI.Text>("Name").text = data.Name;
                if (firstObj == null)
                {
                    firstObj = con;
                }
                con.SetActive(true);

                con.transform.AttachTo(s_selectedCloth.transform);
                s_clothes.Add(con);
                Transform image = con.FindChild<Transform>("Image");
                image.eulerAngles = new Vector3(0, 90, 0);
                // Each card's image starts edge-on and flips in after 0.2 + 0.05 × index seconds.
                // index starts at 1, so the first card flips at 0.25 s and the second at 0.30 s.
                TimerManager.AddDelayTimer("WaitAniS" + index, 0.2f + 0.05f * index, (args2) =>
                 {
                     if (image != null)
                     {
                         image.transform.DORotate(Vector3.zero, 0.2F);
                     }
                 });
                activeClothRedPoint.Add(data.ID, con.FindChild("ClothRedPoint"));
                if (string.IsNullOrEmpty(data.Icon))
                {
                    BindAtlasSpriteFitSize(con.FindChild<UGUISprite>("Image"), AtlasManager.instance.GetAtlas(s_selectedGender, (ClothType)data.Type), data.IconPath);
                }
                else
                {
                    BindImageFitSize(con.FindChild<UnityEngine.UI.Image>("Image"), "ICON/" + data.Icon);
                }
                con.FindChild("Owned").SetActive(Player.instance.allClothes.Contains(data.ID));
                var level = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(data.Level);
                con.FindChild<Text>("UNLockLevel").text = level.Name;
                con.FindChild("Locked").SetActive(Player.instance.MaxLevel < data.Level);

                // HasOwnd marks a cloth that is unlocked, not yet owned and free (Price 0).
                if (Player.instance.MaxLevel >= data.Level && !Player.instance.allClothes.Contains(data.ID) && data.Price == 0)
                {
                    con.FindChild("HasOwnd").SetActive(true);
                }
                else
                {
                    con.FindChild("HasOwnd").SetActive(false);
                }
                Text cost = con.FindChild<Text>("Cost");

                // Cost shows only for unowned clothes with a nonzero price.
                if (!Player.instance.allClothes.Contains(data.ID))
                {
                    cost.gameObject.SetActive((data.Price != 0));
                    cost.text = data.Price.ToString();
                }
                else
                {
                    cost.gameObject.SetActive(false);
                }
                // data and con are declared per iteration, so each card's handler opens the cost
                // popup for its own cloth.
                BindButton(con.FindChild<Button>("ClothBtn"), () =>
                {
                    costItemsRoot.SetActive(true);
                    SelectCloth(data, con);
                }, UIBase.ButtonAniType.shake, true);
            }
        }
        // With no suit data nothing is selected, and SelectCloth hides the action buttons.
        if (s_underSelectedClothes == null)
        {
            SelectCloth(null, null);
        }
        else
        {
            SelectCloth(s_underSelectedClothes[0], firstObj);
        }
    }




    /// <summary>
    /// Shows the details of a cloth and decides its actions. It moves the selection marker to the
    /// card, shows the label icons and level badge, and rebuilds the material rows. It then takes
    /// one of three paths: a cloth locked by level shows the unlock text, an owned cloth shows the
    /// owned badge, and any other cloth enters the make state. Only the make state reaches the
    /// button bindings at the end, each of which captures this info and clothRoot.
    /// </summary>
    private void SelectCloth(ClothInfo info, GameObject clothRoot, bool playSound = true)
    {
        if (playSound)
        {
            SoundManager.Play(SoundManager.SoundType.rotate);
        }

        curInfo = info;
        curClothRoot = clothRoot;
        if (lastSelectedAni != null)
        {
            lastSelectedAni.enabled = false;
            (lastSelectedAni.transform as RectTransform).anchoredPosition = Vector3.zero;
            lastSelectedAni.transform.eulerAngles = Vector3.zero;
        }
        if (clothRoot != null)
        {
            lastSelectedAni = clothRoot.FindChild<Animator>("Image");
            lastSelectedAni.enabled = true;
            selectedImage.transform.AttachTo(clothRoot.transform);
            selectedImage.transform.SetAsFirstSibling();
            selectedImage.SetActive(true);
        }

        if (info != null)
        {
            clothName.text = info.Name;
            // A label such as Label_3:x gives index 2, so child 2 of showTypeRoot is shown;
            // children matching neither label are hidden.
            var showLay1 = UtilTools.IntParse(info.Label1.Split(':')[0].Replace("Label_", string.Empty), 0) - 1;
            var showLay2 = UtilTools.IntParse(info.Label2.Split(':')[0].Replace("Label_", string.Empty), 0) - 1;
            for (int i = 0; i < showTypeRoot.transform.childCount; i++)
            {
                showTypeRoot.transform.GetChild(i).gameObject.SetActive(i == showLay1 || i == showLay2);
            }
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i].SetActive(i == info.Level - 1);
            }
        }


        s_unLockText.gameObject.SetActive(false);
        s_hasOwned.gameObject.SetActive(false);
        foreach (var item in s_items)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        s_items.Clear();
        if (info == null)
        {

            creatBtn.gameObject.SetActive(false);
            watchAdCreatBtn.gameObject.SetActive(false);
            coinGotoBtn.gameObject.SetActive(false);
            MaGoTo.gameObject.SetActive(false);
            return;
        }
        if (info.Level > Player.instance.MaxLevel)
        {
            doingTime.gameObject.SetActive(false);
            watchAdCreatBtn.gameObject.SetActive(false);
            creatBtn.gameObject.SetActive(false);
            coinGotoBtn.gameObject.SetActive(false);
            MaGoTo.gameObject.SetActive(false);
            var data = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(info.Level);
            s_unLockText.text = data.Name + "解锁";
            s_unLockText.gameObject.SetActive(true);
            return;
        }
        else if (Player.instance.allClothes.Contains(info.ID))
        {
            creatBtn.gameObject.SetActive(false);
            coinGotoBtn.gameObject.SetActive(false);
            watchAdCreatBtn.gameObject.SetActive(false);
            MaGoTo.gameObject.SetActive(false);
            s_hasOwned.gameObject.SetActive(true);
            doingTime.gameObject.SetActive(false);
            getBtn.gameObject.SetActive(false);
            s_itemRoot.SetActive(true);
            return;
        }
        else
        {
            // itemEnough counts coins and materials, while curItemEnough counts materials only.
            // Both true shows creatBtn, materials without enough coins shows coinGotoBtn, and
            // short materials shows MaGoTo.
            bool itemEnough = true;
            if (info.Price != 0)
            {
                coinCost.text = info.Price.ToString();
                coinCost1.text = info.Price.ToString();
                itemEnough = Player.instance.GetCoinInt() >= info.Price;
            }
            curItemEnough = true;
            if (!string.IsNullOrEmpty(info.NeedItems))
            {
                // NeedItems is a ;-separated list of id:count pairs, so a:5;b:3 gives two rows.
                // Each row is coloured by whether the held count reaches the required one.
                string[] items = info.NeedItems.Split(';');
                for (int i = 0; i < items.Length; i++)
                {
                    string[] item = items[i].Split(':');
                    var con = UnityEngine.Object.Instantiate(s_itemPrefab);
                    s_items.Add(con);
                    StuffInfo stuff = TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(item[0]);
                    if (stuff != null)
                    {
                        BindImage(con.FindChild<UnityEngine.UI.Image>("ItemImage"),
                            "Image/Stuff/" + stuff.IconPath.Split('.')[0]);
                    }
                    else
                    {
                        Debug.Log("NoStuff:" + item[0]);
                    }
               
                    var num = 0;
                    Player.instance.items.TryGetValue(item[0], out num);
                    bool enough = num >= UtilTools.IntParse(item[1], 0);
                    curItemEnough &= enough;
                    itemEnough &= enough;
                    if (enough)
                    {
                        BindText(con.FindChild<Text>("Num"), UtilTools.StringBuilder("<color=#3DEECAFF>", num, "/", item[1], "</color>"));
                    }
                    else
                    {
                        BindText(con.FindChild<Text>("Num"), UtilTools.StringBuilder("<color=#B83DEEFF>", num, "/", item[1], "</color>"));
                    }
                    con.transform.AttachTo(s_itemRoot.transform);
                    con.SetActive(true);
                }
            }
            // An entry in doingClothes means crafting has started. A time of zero or more shows
            // the countdown, and a negative time claims the cloth now. The action buttons are
            // hidden either way.
            if (Player.instance.doingClothes.ContainsKey(curInfo.ID))
            {
                long time = Player.instance.GetTime(curInfo.ID);
                s_itemRoot.SetActive(false);
                doingTime.gameObject.SetActive(true);
                if (time >= 0)
                {
                    doingTime.text = UtilTools.TimeFormatWithoutHour((int)time) + "\n制作中……";
                    getBtn.gameObject.SetActive(false);
                }
                else
                {
                    if (!Player.instance.allClothes.Contains(curInfo.ID))
                    {
                        Player.instance.GetCloth(curInfo, () =>
                        {
                            curClothRoot.FindChild("Owned").SetActive(true);
                            curClothRoot.FindChild("Cost").SetActive(false);
                            UIManager.CreatePanel<AwardPanel>(true, curInfo);
                            getBtn.gameObject.SetActive(false);
                            doingTime.gameObject.SetActive(false);
                            s_hasOwned.gameObject.SetActive(true);
                            curClothRoot.FindChild("HasOwnd").SetActive(false);
                            SelectCloth(curInfo, curClothRoot, false);
                            SetSlider(selectedLevel);
                            CheckClothByGender();
                            SelectClothType((ClothType)curInfo.Type, Gender.FEMALE, true);
                            SetAllCloth();
                        });
                    }
                }
                creatBtn.gameObject.SetActive(false);
                watchAdCreatBtn.gameObject.SetActive(false);
                coinGotoBtn.gameObject.SetActive(false);
                MaGoTo.gameObject.SetActive(false);
            }
            else
            {
                doingTime.gameObject.SetActive(false);
                getBtn.gameObject.SetActive(false);
                s_itemRoot.SetActive(true);

                if (itemEnough)
                {
                    creatBtn.gameObject.SetActive(true);
                    // The ad make button is only turned on here for level 1, with ads open and not
                    // removed; otherwise it keeps the state ShowSelectedClothes gave it.
                    if (this.CurrentSelectedlevel == 1 && Global.HasRemoveAd == false)
                    {
                        if (TJCfg.adOpen)
                        {
                            this.watchAdCreatBtn.transform.gameObject.SetActive(true);
                        }
                        else
                        {
                            this.watchAdCreatBtn.transform.gameObject.SetActive(false);
                        }
                    }
                    coinGotoBtn.gameObject.SetActive(false);
                    MaGoTo.gameObject.SetActive(false);
                }
                else
                {
                    creatBtn.gameObject.SetActive(false);
                    watchAdCreatBtn.gameObject.SetActive(false);
                    if (curItemEnough)
                    {
                        coinGotoBtn.gameObject.SetActive(true);
                        MaGoTo.gameObject.SetActive(false);
                    }
                    else
                    {
                        MaGoTo.gameObject.SetActive(true);
                        coinGotoBtn.gameObject.SetActive(false);
                    }
                }
            }
        }
        // getBtn claims the cloth and refreshes the card, badge, slider, red dots and wardrobe
        // slot.
        BindButton(getBtn, () =>
        {
            Player.instance.GetCloth(info, () =>
            {
                clothRoot.FindChild("Owned").SetActive(true);
                clothRoot.FindChild("Cost").SetActive(false);
                UIManager.CreatePanel<AwardPanel>(true, info);
                getBtn.gameObject.SetActive(false);
                doingTime.gameObject.SetActive(false);
                s_hasOwned.gameObject.SetActive(true);
                clothRoot.FindChild("HasOwnd").SetActive(false);
                SelectCloth(info, clothRoot, false);
                SetSlider(selectedLevel);
                CheckClothByGender();
                SelectClothType((ClothType)curInfo.Type, Gender.FEMALE, true);
            });
        }, UIBase.ButtonAniType.none);
        // creatBtn spends the cost through CostItem; on success the countdown replaces the
        // material rows.
        BindButton(creatBtn, () =>
        {
            Player.instance.CostItem(info, () =>
             {
                 creatBtn.gameObject.SetActive(false);
                 CheckClothByGender();
                 RefreshStuffs(false);
                 long time = Player.instance.GetTime(curInfo.ID);
                 doingTime.gameObject.SetActive(true);
                 doingTime.text = UtilTools.TimeFormatWithoutHour((int)time) + "\n制作中……";
                 s_itemRoot.SetActive(false);
             });
        }, UIBase.ButtonAniType.none);
        // The ad path works like creatBtn, but goes through WatchAdGetItem.
        BindButton(watchAdCreatBtn, () =>
        {
            Player.instance.WatchAdGetItem(info, () =>
            {
                watchAdCreatBtn.gameObject.SetActive(false);
                CheckClothByGender();
                RefreshStuffs(false);
                long time = Player.instance.GetTime(curInfo.ID);
                doingTime.gameObject.SetActive(true);
                doingTime.text = UtilTools.TimeFormatWithoutHour((int)time) + "\n制作中……";
                s_itemRoot.SetActive(false);
            });
        }, UIBase.ButtonAniType.none);
        BindButton(watchAdColletBtn, () =>
        {
            Player.instance.WatchAdCollet(info, () =>
            {
                CheckClothByGender();
                RefreshStuffs(false);
                long time = Player.instance.GetTime(curInfo.ID);
                doingTime.gameObject.SetActive(true);
                doingTime.text = UtilTools.TimeFormatWithoutHour((int)time) + "\n制作中……";
                s_itemRoot.SetActive(false);
            });
        }, UIBase.ButtonAniType.none);
    }

    /// <summary>
    /// Tweens the collection slider over 0.5 s to the owned share of a level's female clothes, and
    /// updates the percent text as it moves. Example: 3 of 9 owned gives 0.333, shown as 33%
    /// because the value is truncated. A null or empty list tweens to 0. collectRate keeps the
    /// target for CheckBox.
    /// </summary>
    protected void SetSlider(int level)
    {
        var data = GetSelectedByLevel(level);

        collectRate = 0;
        if (data == null || data.Count == 0)
        {
            collectSlider.DOValue(0, 0.5F, false).OnUpdate(() =>
            {
                percent.text = (int)(collectSlider.value * 100) + "%";
            });
            return;
        }
        int ownCount = 0;
        foreach (var item in data)
        {
            if (Player.instance.allClothes.Contains(item.ID))
            {
                ownCount++;
            }
        }

        collectRate = ownCount / (float)data.Count;
        collectSlider.DOValue(collectRate, 0.5F, false).OnUpdate(() =>
        {
            percent.text = (int)(collectSlider.value * 100) + "%";
        });
    }

    /// <summary>
    /// Computes red dots for every level in allData. A cloth gets a dot when its crafting has
    /// finished. It also gets one when it is neither owned nor in progress and either has no
    /// NeedItems, or is unlocked with every material and its price covered. Each cloth's state goes
    /// to clothRedPointState and to its card if shown. Each level's OR goes to _redpointState and
    /// the level button, and the OR over all levels is returned. Every key of allData must exist in
    /// levelRedPoints.
    /// </summary>
    private bool CheckAllClothRedPoint(Dictionary<int, List<ClothInfo>> allData, ref Dictionary<int, bool> _redpointState)
    {
        bool redPoint = false;
        using (var enumerator = allData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                bool levelPoint = false;
                var clothInfos = enumerator.Current.Value;
                foreach (var item in clothInfos)
                {
                    bool canDo = true;
                    if (Player.instance.doingClothes.ContainsKey(item.ID))
                    {
                        long time = Player.instance.GetTime(item.ID);
                        if (time <= 0)
                        {
                            canDo = true;
                        }
                        else
                        {
                            canDo = false;
                        }
                    }
                    else if (Player.instance.allClothes.Contains(item.ID))
                    {
                        canDo = false;
                    }
                    else if (!string.IsNullOrEmpty(item.NeedItems))
                    {
                        if (item.Level > Player.instance.MaxLevel)
                        {
                            canDo = false;
                        }
                        else
                        {
                            string[] items = item.NeedItems.Split(';');
                            for (int i = 0; i < items.Length; i++)
                            {
                                string[] itemData = items[i].Split(':');
                                var num = 0;
                                Player.instance.items.TryGetValue(itemData[0], out num);
                                // Entries without exactly one ':' are skipped in the count check.
                                if (itemData.Length == 2)
                                {
                                    bool enough = num >= UtilTools.IntParse(itemData[1], 0);
                                    canDo &= enough;
                                }
                            }
                        }
                        // Coins are checked even after the level lock has cleared canDo; &= keeps
                        // it false.
                        canDo &= Player.instance.GetCoinInt() >= item.Price;
                    }
                    if (activeClothRedPoint.ContainsKey(item.ID))
                    {
                        activeClothRedPoint[item.ID].SetActive(canDo);
                    }
                    clothRedPointState[item.ID] = canDo;
                    levelPoint |= canDo;
                }

                _redpointState[enumerator.Current.Key] = levelPoint;
                levelRedPoints[enumerator.Current.Key].gameObject.SetActive(levelPoint);
                redPoint |= _redpointState[enumerator.Current.Key];
            }
        }
        refeshLRBtnState();
        return redPoint;
    }



    private void refeshLRBtnState()
    {
    }

    /// <summary>
    /// Recomputes red dots from the female cloth table and shows the shop-tab dot when any level
    /// has one.
    /// </summary>
    public void CheckClothByGender()
    {
        bool redPoint = false;
        bool redpointMale = false;
        bool redpointFemale = false;
        redpointFemale = CheckAllClothRedPoint(TemplateManager.GetTemplateData<ClothInfoData>().femaleCloth, ref redpointStatefemale);
        redPoint = redpointMale || redpointFemale;
        shopRedPoint.SetActive(redPoint);
        refeshLRBtnState();
    }

    private void CheckBoxState()
    {
    }

    /// <summary>
    /// Box only reacts below a full collection, with a notice that 100% is needed.
    /// </summary>
    private void CheckBox()
    {
        if (collectRate != 1)
        {
            DialogPanel.ShowDialog("NoticeDialog", "提示", "搜集度达到100%才可以领取哦！");
        }
    }
    #endregion
}
