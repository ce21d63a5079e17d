/*
 * Runs the wardrobe page: a male and a female model with each slot drawn by a base and a second
 * sprite layer, a column of slot buttons per gender, and cards for the chosen slot. Tapping a
 * model selects that pet through Player, whose onSelectedCallBack slides the models and swaps the
 * button columns. Tapping a card changes the active pet's cloth, and Player's onClothChanged
 * redraws that slot. tweening locks input while the models move and btnTween while a slot button
 * flips; SelectClothType ignores calls under either lock.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面。
/// </summary>
public partial class MainPanel : PanelLogic
{
    #region 穿衣界面
    /// <summary>
    /// 男孩选中盒子位置
    /// </summary>
    private Transform maleSelectedPos;
    /// <summary>
    /// 男孩非选中盒子位置
    /// </summary>
    private Transform maleUnselectedPos;

    /// <summary>
    /// 女孩选中盒子位置
    /// </summary>
    private Transform femaleSelectedPos;

    /// <summary>
    /// 女孩非选中盒子位置
    /// </summary>
    private Transform femaleUnselectedPos;

    private GameObject maleRoot;

    private GameObject maleBtnRoot;

    /// <summary>
    /// 没有衣服的文根
    /// </summary>
    private GameObject noItem;

    /// <summary>
    /// 男孩要显示的衣服
    /// </summary>
    private Dictionary<ClothType, UGUISprite> maleCloth;
    /// <summary>
    /// Second sprite layer per slot, used when a cloth has IconPath2.
    /// </summary>
    private Dictionary<ClothType, UGUISprite> male1Cloth;
    private Dictionary<ClothType, UnityEngine.UI.Button> maleClothBtn;

    private GameObject femaleRoot;
    private GameObject femaleBtnRoot;
    /// <summary>
    /// 女孩要显示的衣服
    /// </summary>
    private Dictionary<ClothType, UGUISprite> femaleCloth;
    private Dictionary<ClothType, UGUISprite> female1Cloth;
    private Dictionary<ClothType, UnityEngine.UI.Button> femaleClothBtn;

    /// <summary>
    /// Positions the button columns slide to when shown or hidden.
    /// </summary>
    private Transform btnsOpen;
    private Transform btnsClose;

    /// <summary>
    /// True while OnSelectedChanged moves the models; it blocks SelectClothType and the reset
    /// buttons.
    /// </summary>
    private bool tweening;
    private GameObject clothPrefab;
    /// <summary>
    /// Gender whose page is shown; it picks the atlases and decides whether SelectClothType
    /// rebuilds the card list.
    /// </summary>
    private Gender selectedGender;
    /// <summary>
    /// Cards for the chosen slot, destroyed on each rebuild.
    /// </summary>
    private List<GameObject> clothPrefabs;
    private GameObject selectedCloth;
    private GameObject BG;
    private GameObject BGLeft;
    private GameObject BGRight;

    private UnityEngine.UI.Button resetFeamleBtn;
    private UnityEngine.UI.Button resetMaleBtn;

    /// <summary>
    /// Marker attached to the worn cloth's card; it is moved back to the panel before any cards are
    /// destroyed.
    /// </summary>
    private Transform selectedClothImage;

    /// <summary>
    /// Taps on MarkingBtn1. Every second tap shows an ad when ads are not removed (except on one
    /// channel), then the count restarts from 0.
    /// </summary>
    private int markingClickCount;

    /// <summary>
    /// Open slot per gender; None until the first SelectClothType.
    /// </summary>
    private ClothType maleLast;
    private ClothType femaleLast;
    /// <summary>
    /// 服饰按钮开启关闭状态锁
    /// </summary>
    private bool btnTween;

    /// <summary>
    /// Finds the wardrobe widgets, binds its buttons and Player callbacks, opens the Hair slot for
    /// both genders and dresses the female model. The Player callbacks are assigned, not added, so
    /// this panel replaces any earlier handler.
    /// </summary>
    protected void OnInitCloth(GameObject clothPanel)
    {
        // Music plays only when SoundOpen is 0.
        if (Player.instance.SoundOpen == 0)
        {
            SoundManager.ChangeBGSound(SoundManager.BGType.outBG);
        }
        maleLast = ClothType.None;
        femaleLast = ClothType.None;
        selectedGender = Gender.FEMALE;
        clothPrefabs = new List<GameObject>();
        selectedClothImage = clothPanel.FindChild<Transform>("SelectedClothImage");
        resetFeamleBtn = clothPanel.FindChild<UnityEngine.UI.Button>("ResetFeamleBtn");
        resetMaleBtn = clothPanel.FindChild<UnityEngine.UI.Button>("ResetMaleBtn");
        BindButton("GotoShop", () =>
        {

            SoundManager.Play(SoundManager.SoundType.rotate);
            SetTargetValue(1);
            Debug.Log("-----GotoShop-------");
            TJAds.RemoveBanner(new TJAds.Param());
        });
        BindButton("GotoShop2", () =>
        {
            SoundManager.Play(SoundManager.SoundType.rotate);
            SetTargetValue(1);
            Debug.Log("-----GotoShop2-------");
            TJAds.RemoveBanner(new TJAds.Param());
        });
        BindButton(resetFeamleBtn, () =>
        {
            if (tweening)
            {
                return;
            }
            Player.instance.female.ResetCloth();
        });
        BindButton("PhotoBtn1", () =>
        {
            StartCoroutine(ScreenShot());
        });
        BindButton("PhotoBtn2", () =>
        {
            StartCoroutine(ScreenShot());
        });
        BindButton("MarkingBtn1", () =>
        {
            // Counts 1, then 2, then goes back to 0 after the ad check.
            if (markingClickCount < 2)
            {
                markingClickCount++;
            }
            if (markingClickCount == 2)
            {
                if (Global.HasRemoveAd == false)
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

                markingClickCount = 0;
            }
            Ads.Event("score", string.Empty, string.Empty);
            UIManager.CreatePanel<MarkingPanel>();
        });
        BindButton("MarkingBtn2", () =>
        {
            UIManager.CreatePanel<MarkingPanel>();
        });
        BindButton(resetMaleBtn, () =>
        {
            if (tweening)
            {
                return;
            }
            Player.instance.male.ResetCloth();
        });
        BindButton(clothPanel.FindChild<UnityEngine.UI.Button>("ShopBackBtn"), () =>
        {
            scrollView.SetTargetValue(0.5f);
            SoundManager.Play(SoundManager.SoundType.rotate);
        });

        BindButton(clothPanel.FindChild<UnityEngine.UI.Button>("CoinAddBtn"), () =>
        {
            SelectPanel(Panel.ShopPanel);
        });
        selectedCloth = clothPanel.FindChild("SelectedCloth");
        maleSelectedPos = clothPanel.FindChild<Transform>("MaleSelectedPos");
        maleUnselectedPos = clothPanel.FindChild<Transform>("MaleUnselectedPos");
        BG = clothPanel.FindChild("ClothPanelBG");
        BGLeft = clothPanel.FindChild("BGLeft");
        BGRight = clothPanel.FindChild("BGRight");
        femaleSelectedPos = clothPanel.FindChild<Transform>("FemaleSelectedPos");
        femaleUnselectedPos = clothPanel.FindChild<Transform>("FemaleUnselectedPos");
        btnsOpen = clothPanel.FindChild<Transform>("BtnsOpen");
        btnsClose = clothPanel.FindChild<Transform>("BtnsClose");
        noItem = clothPanel.FindChild("NoItem");
        clothPrefab = clothPanel.FindChild("ClothPrefab");
        maleCloth = new Dictionary<ClothType, UGUISprite>();
        male1Cloth = new Dictionary<ClothType, UGUISprite>();
        femaleCloth = new Dictionary<ClothType, UGUISprite>();
        female1Cloth = new Dictionary<ClothType, UGUISprite>();
        maleClothBtn = new Dictionary<ClothType, UnityEngine.UI.Button>();
        femaleClothBtn = new Dictionary<ClothType, UnityEngine.UI.Button>();
        maleRoot = clothPanel.FindChild("MaleRoot");
        femaleRoot = clothPanel.FindChild("FemaleRoot");
        maleBtnRoot = clothPanel.FindChild("MaleBtns");
        femaleBtnRoot = clothPanel.FindChild("FemaleBtns");
        BindButton(maleRoot.GetComponent<UnityEngine.UI.Button>(), () =>
        {
            Player.instance.SelectActivePet(Gender.MALE);
        }, UIBase.ButtonAniType.none, true);
        BindButton(femaleRoot.GetComponent<UnityEngine.UI.Button>(), () =>
        {
            Player.instance.SelectActivePet(Gender.FEMALE);
        }, UIBase.ButtonAniType.none, true);

        BindCloth(maleCloth, maleRoot);
        BindCloth(femaleCloth, femaleRoot);
        BindCloth1(female1Cloth, femaleRoot);
        BindCloth1(male1Cloth, maleRoot);

        BindClothBtns(maleClothBtn, maleBtnRoot);
        BindClothBtns(femaleClothBtn, femaleBtnRoot);

        Player.instance.onSelectedCallBack = OnSelectedChanged;
        Player.instance.male.onClothChanged = OnMaleClothChanged;
        Player.instance.female.onClothChanged = OnFeMaleClothChanged;

        BindMaleBtns();
        BindFemaleBtns();
        SelectClothType(ClothType.Hair, Gender.FEMALE, false);
        // SetBtnOpenState keeps btnTween set until its flip ends, so it is cleared here; otherwise
        // the male call would be ignored.
        btnTween = false;
        // The female page is selected, so this call only flips the male Hair button and builds no
        // cards.
        SelectClothType(ClothType.Hair, Gender.MALE, false);

        InitFemaleCloth();

        btnTween = false;
        levelBtnTween = false;
    }

    /// <summary>
    /// Applies every worn female cloth to the wardrobe model, then hides both the wardrobe and the
    /// shop female models for 0.1 s before showing them again.
    /// </summary>
    private void InitFemaleCloth()
    {
        foreach (var item in Player.instance.female.wearing)
        {
            OnFeMaleClothChanged((ClothType)item.Key, item.Value);
        }
        femaleRoot.SetActive(false);
        shopPanel.FindChild("FemaleRoot").SetActive(false);
        TimerManager.AddDelayTimer("InitFemaleCloth", 0.1f, (args) =>
        {
            femaleRoot.SetActive(true);
            shopPanel.FindChild("FemaleRoot").SetActive(true);
        });
    }

    private void InitMaleCloth()
    {
        foreach (var item in Player.instance.male.wearing)
        {
            OnFeMaleClothChanged((ClothType)item.Key, item.Value);
        }
        maleRoot.SetActive(false);
        TimerManager.AddDelayTimer("InitMaleCloth", 0.1f, (args) =>
        {

        });
    }

    /// <summary>
    /// Player's selection callback. It locks input, slides the background and models over 0.5 s,
    /// and closes one button column before opening the other (0.25 s each). When the male model's
    /// tween ends, the lock lifts and the new gender's last slot is reopened with forcechange,
    /// which rebuilds the list. Each OnComplete snaps to the exact target position.
    /// </summary>
    private void OnSelectedChanged(Gender gender)
    {
        SoundManager.Play(SoundManager.SoundType.rotate);
        tweening = true;
        maleRoot.GetComponent<UnityEngine.UI.Button>().interactable = false;
        femaleRoot.GetComponent<UnityEngine.UI.Button>().interactable = false;
        if (gender == Gender.MALE)
        {
            selectedGender = Gender.MALE;
            BG.transform.DOMove(BGRight.transform.position, 0.5f).OnComplete(() =>
            {
                BG.transform.position = BGRight.transform.position;
            });
            femaleBtnRoot.transform.DOMove(btnsClose.transform.position, 0.25f).OnComplete(() =>
            {
                maleBtnRoot.transform.DOMove(btnsOpen.transform.position, 0.25f);
            });
            maleRoot.transform.DOMove(maleSelectedPos.transform.position, 0.5f).OnComplete(() =>
            {
                maleRoot.GetComponent<UnityEngine.UI.Button>().interactable = true;
                femaleRoot.GetComponent<UnityEngine.UI.Button>().interactable = true;
                maleRoot.transform.position = maleSelectedPos.transform.position;
                tweening = false;
                SelectClothType(maleLast, Gender.MALE, true);
            });
            femaleRoot.transform.DOMove(femaleUnselectedPos.transform.position, 0.5f).OnComplete(() =>
            {
                femaleRoot.transform.position = femaleUnselectedPos.transform.position;
            });
        }
        else
        {
            selectedGender = Gender.FEMALE;
            BG.transform.DOMove(BGLeft.transform.position, 0.5f).OnComplete(() =>
            {
                BG.transform.position = BGLeft.transform.position;
            });
            maleBtnRoot.transform.DOMove(btnsClose.transform.position, 0.25f).OnComplete(() =>
            {
                femaleBtnRoot.transform.DOMove(btnsOpen.transform.position, 0.25f);
            });
            maleRoot.transform.DOMove(maleUnselectedPos.transform.position, 0.5f).OnComplete(() =>
            {
                maleRoot.GetComponent<UnityEngine.UI.Button>().interactable = true;
                femaleRoot.GetComponent<UnityEngine.UI.Button>().interactable = true;
                maleRoot.transform.position = maleUnselectedPos.transform.position;
                tweening = false;
                SelectClothType(femaleLast, Gender.FEMALE, true);
            });
            femaleRoot.transform.DOMove(femaleSelectedPos.transform.position, 0.5f).OnComplete(() =>
            {
                femaleRoot.transform.position = femaleSelectedPos.transform.position;
            });
        }
    }

    private void OnMaleClothChanged(ClothType type, int id)
    {

    }

    /// <summary>
    /// Player's cloth callback for the female model. id 0 hides both layers and parks the marker.
    /// Any other id moves the marker to that cloth's card if it is listed, then positions, sorts
    /// and sprites the base layer, plus the second layer when IconPath2 is set, from the atlas of
    /// selectedGender.
    /// </summary>
    private void OnFeMaleClothChanged(ClothType type, int id)
    {
        if (id == 0)
        {
            femaleCloth[type].gameObject.SetActive(false);
            female1Cloth[type].gameObject.SetActive(false);
            selectedClothImage.SetParent(this.transform);
            selectedClothImage.gameObject.SetActive(false);
        }
        else
        {
            GameObject item = null;
            if (selectedObj.TryGetValue(id, out item))
            {
                selectedClothImage.AttachTo(item.transform);
                selectedClothImage.SetAsFirstSibling();
                selectedClothImage.gameObject.SetActive(true);
            }
            femaleCloth[type].gameObject.SetActive(true);
            var cloth = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(id);
            if (cloth != null)
            {
                femaleCloth[type].GetComponent<RectTransform>().anchoredPosition3D = UtilTools.ParseVector3(cloth.Position);
                femaleCloth[type].GetComponent<Canvas>().sortingOrder = cloth.Sort1;
                BindAtlasSprite(femaleCloth[type], AtlasManager.instance.GetAtlas(selectedGender, type), cloth.IconPath, true);
                if (!string.IsNullOrEmpty(cloth.IconPath2))
                {
                    female1Cloth[type].gameObject.SetActive(true);
                    female1Cloth[type].GetComponent<RectTransform>().anchoredPosition3D = UtilTools.ParseVector3(cloth.Position2);
                    female1Cloth[type].GetComponent<Canvas>().sortingOrder = cloth.Sort2;
                    BindAtlasSprite(female1Cloth[type], AtlasManager.instance.GetAtlas(selectedGender, type), cloth.IconPath2, true);

                }
                else
                {
                    female1Cloth[type].gameObject.SetActive(false);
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
    /// btn is declared per iteration, so each handler keeps its own slot.
    /// </summary>
    private void BindMaleBtns()
    {
        using (var enumerator = maleClothBtn.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var btn = enumerator.Current;
                BindButton(btn.Value, () =>
                {
                    SelectClothType(btn.Key, Gender.MALE);
                }, UIBase.ButtonAniType.none, true);
            }
        }
    }

    private void BindFemaleBtns()
    {
        using (var enumerator = femaleClothBtn.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var btn = enumerator.Current;
                BindButton(btn.Value, () =>
                {
                    SelectClothType(btn.Key, Gender.FEMALE);
                }, UIBase.ButtonAniType.none, true);
            }
        }
    }

    /// <summary>
    /// Maps a cloth id to its card for the slot on screen, so OnFeMaleClothChanged can find the
    /// worn card; it is filled only for non-suit slots.
    /// </summary>
    private Dictionary<int, GameObject> selectedObj = new Dictionary<int, GameObject>();

    /// <summary>
    /// Opens a slot for a gender. It flips the old slot button shut and the new one open, then
    /// rebuilds the card list if that gender's page is shown. Reopening the slot that is already
    /// open does nothing unless forcechange is set.
    /// </summary>
    private void SelectClothType(ClothType type, Gender gender, bool forcechange = false)
    {
        if (tweening)
        {
            return;
        }
        if (btnTween)
        {
            return;
        }
        SoundManager.Play(SoundManager.SoundType.rotate);
        if (gender == Gender.MALE)
        {
            if (type == maleLast && !forcechange)
            {
                return;
            }
            // maleLast is None before the first call, so there is no button to close.
            if (maleLast != ClothType.None && maleLast != type)
            {
                RevertBtnOpen(maleClothBtn[maleLast]);
            }
            SetBtnOpenState(maleClothBtn[type]);
            maleLast = type;
        }
        if (gender == Gender.FEMALE)
        {
            if (type == femaleLast && !forcechange)
            {
                return;
            }
            if (femaleLast != ClothType.None && femaleLast != type)
            {
                RevertBtnOpen(femaleClothBtn[femaleLast]);
            }
            SetBtnOpenState(femaleClothBtn[type]);
            femaleLast = type;
        }
        if (gender == selectedGender)
        {
            selectedClothImage.SetParent(this.transform);
            selectedClothImage.gameObject.SetActive(false);
            foreach (var con in clothPrefabs)
            {
                UnityEngine.Object.Destroy(con);
            }
            selectedObj.Clear();
            clothPrefabs.Clear();
            // Suit cards list every suit with its owned count. Tapping a suit with no pieces owned
            // offers to start a game; otherwise it resets the active pet and puts on each owned
            // piece.
            if (type == ClothType.Suit)
            {
                SuitInfo[] datas = TemplateManager.GetTemplateData<SuitInfoData>().data;
                TimerManager.ClearTimerWithPrefix("WaitAni");
                for (int i = 0; i < datas.Length; i++)
                {
                    var con = UnityEngine.Object.Instantiate(clothPrefab);
                    con.SetActive(true);
                    con.transform.AttachTo(selectedCloth.transform);
                    clothPrefabs.Add(con);
                    Transform image = con.FindChild<Transform>("Image");
                    image.eulerAngles = new Vector3(0, 90, 0);
                    // The delay is 0.2 + 0.05 × i with i from 0, so the first suit flips at 0.2 s
                    // and the next at 0.25 s.
                    TimerManager.AddDelayTimer("WaitAni" + i, 0.2f + 0.05f * i, (args2) =>
                     {
                         if (image != null)
                         {
                             image.transform.DORotate(Vector3.zero, 0.2F);
                         }
                     });
                    BindImageFitSize(con.FindChild<UnityEngine.UI.Image>("Image"), "ICON/" + datas[i].SuitIcon);
                    int ownCount = 0;
                    for (int j = 0; j < datas[i].clothes.Length; j++)
                    {
                        if (Player.instance.allClothes.Contains(datas[i].clothes[j]))
                        {
                            ownCount++;
                        }
                    }
                    con.FindChild<UnityEngine.UI.Text>("ClothName").text = datas[i].SuitName + "(" + ownCount + "/" + datas[i].clothes.Length + ")";

                    // i is shared by every iteration of the for loop, so index copies it and each
                    // handler reads its own suit.
                    int index = i;
                    BindButton(con.GetComponent<UnityEngine.UI.Button>(), () =>
                    {
                        if (ownCount == 0)
                        {
                            DialogPanel.ShowDialog("SelectDialog", "提示", "这个套装一件还没有呢，是否前往关卡收集更多材料兑换衣服？", () =>
                            {
                                StartGame();
                            });
                        }
                        else
                        {
                            Player.instance.activePet.ResetCloth();
                            for (int j = 0; j < datas[index].clothes.Length; j++)
                            {
                                if (Player.instance.allClothes.Contains(datas[index].clothes[j]))
                                {
                                    var clothinfo = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(datas[index].clothes[j]);
                                    SoundManager.Play(SoundManager.SoundType.rotate);
                                    Player.instance.activePet.ChangeCloth((ClothType)clothinfo.Type, clothinfo.ID);
                                }
                            }
                        }
                    }, UIBase.ButtonAniType.shake);
                }
                noItem.SetActive(false);
            }
            else
            {
                // Other slots list the cloth ids that GetClothByPart returns; the ids must be
                // distinct, because selectedObj.Add throws on a repeat.
                var datas = Player.instance.activePet.GetClothByPart(type);
                if (datas != null)
                {
                    selectedCloth.GetComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                    TimerManager.ClearTimerWithPrefix("WaitAni");
                    int index = 0;
                    int wornClothId = 0;
                    // A slot with nothing worn leaves wornClothId at 0, so no card is marked.
                    Player.instance.activePet.wearing.TryGetValue((int)type, out wornClothId);
                    foreach (var data in datas)
                    {
                        index++;
                        var con = UnityEngine.Object.Instantiate(clothPrefab);
                        con.SetActive(true);
                        con.transform.AttachTo(selectedCloth.transform);
                        clothPrefabs.Add(con);
                        Transform image = con.FindChild<Transform>("Image");
                        image.eulerAngles = new Vector3(0, 90, 0);
                        selectedObj.Add(data, con);
                        if (wornClothId == data)
                        {
                            selectedClothImage.AttachTo(con.transform);
                            selectedClothImage.SetAsFirstSibling();
                            selectedClothImage.gameObject.SetActive(true);
                        }
                        TimerManager.AddDelayTimer("WaitAni" + index, 0.2f + 0.05f * index, (args2) =>
                        {
                            if (image != null)
                            {
                                image.transform.DORotate(Vector3.zero, 0.2F);
                            }
                        });
                        var singleData = TemplateManager.GetTemplateData<ClothInfoData>().GetTemplate(data);
                        con.FindChild<UnityEngine.UI.Text>("ClothName").text = singleData.Name;
                        if (string.IsNullOrEmpty(singleData.Icon))
                        {
                            BindAtlasSpriteFitSize(con.FindChild<UGUISprite>("Image"), AtlasManager.instance.GetAtlas(gender, type), singleData.IconPath);
                        }
                        else
                        {
                            BindImageFitSize(con.FindChild<UnityEngine.UI.Image>("Image"), "ICON/" + singleData.Icon);
                        }
                        BindButton(con.GetComponent<UnityEngine.UI.Button>(), () =>
                        {
                            SoundManager.Play(SoundManager.SoundType.rotate);
                            Player.instance.activePet.ChangeCloth(type, singleData.ID);
                        }, UIBase.ButtonAniType.shake);
                    }
                }
                // noItem shows when the pet has no clothes for the slot.
                if (datas == null)
                {
                    noItem.SetActive(true);
                }
                else
                {
                    noItem.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Flips a slot button open like the level buttons and starts its Image animator; btnTween
    /// stays true until the midpoint of the flip.
    /// </summary>
    private void SetBtnOpenState(UnityEngine.UI.Button btn)
    {
        if (btn == null)
        {
            return;
        }
        btn.interactable = false;
        btnTween = true;
        btn.transform.DORotate(new Vector3(0, 90, 0), 0.1F).OnComplete(() =>
        {
            btn.gameObject.FindChild("UnSelected").SetActive(false);
            btn.gameObject.FindChild("Selected").SetActive(true);
            var imageAnimator = btn.gameObject.FindChild<Animator>("Image");
            imageAnimator.enabled = true;
            btn.transform.DORotate(new Vector3(0, 0, 0), 0.1F);
            btnTween = false;
        });
    }

    /// <summary>
    /// Closes a slot button at once: kills its tweens, stops the Image animator and puts the Image
    /// back at (40, 0) with no rotation.
    /// </summary>
    private void RevertBtnOpen(UnityEngine.UI.Button btn)
    {
        if (btn == null)
        {
            return;
        }
        btn.transform.DOKill();
        var rectImage = btn.gameObject.FindChild<RectTransform>("Image");
        rectImage.GetComponent<Animator>().enabled = false;
        rectImage.anchoredPosition = new Vector2(40, 0);
        rectImage.eulerAngles = Vector3.zero;
        btn.interactable = true;
        btn.gameObject.FindChild("UnSelected").SetActive(true);
        btn.gameObject.FindChild("Selected").SetActive(false);
        btn.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Maps the eight wearable slots to their base-layer sprites under root.
    /// </summary>
    private void BindCloth(Dictionary<ClothType, UGUISprite> cloth, GameObject root)
    {
        cloth[ClothType.Hair] = root.FindChild<UGUISprite>("Hair");
        cloth[ClothType.Dress] = root.FindChild<UGUISprite>("Dress");
        cloth[ClothType.Coat] = root.FindChild<UGUISprite>("Coat");
        cloth[ClothType.Shirt] = root.FindChild<UGUISprite>("Shirt");
        cloth[ClothType.Trousers] = root.FindChild<UGUISprite>("Trousers");
        cloth[ClothType.Socks] = root.FindChild<UGUISprite>("Socks");
        cloth[ClothType.Shose] = root.FindChild<UGUISprite>("Shose");
        cloth[ClothType.Ornament] = root.FindChild<UGUISprite>("Ornament");
    }
    /// <summary>
    /// Maps the same slots to the second-layer sprites, whose names end in 1.
    /// </summary>
    private void BindCloth1(Dictionary<ClothType, UGUISprite> cloth, GameObject root)
    {
        cloth[ClothType.Hair] = root.FindChild<UGUISprite>("Hair1");
        cloth[ClothType.Dress] = root.FindChild<UGUISprite>("Dress1");
        cloth[ClothType.Coat] = root.FindChild<UGUISprite>("Coat1");
        cloth[ClothType.Shirt] = root.FindChild<UGUISprite>("Shirt1");
        cloth[ClothType.Trousers] = root.FindChild<UGUISprite>("Trousers1");
        cloth[ClothType.Socks] = root.FindChild<UGUISprite>("Socks1");
        cloth[ClothType.Shose] = root.FindChild<UGUISprite>("Shose1");
        cloth[ClothType.Ornament] = root.FindChild<UGUISprite>("Ornament1");
    }
    /// <summary>
    /// Nine buttons: Suit plus the eight wearable slots.
    /// </summary>
    private void BindClothBtns(Dictionary<ClothType, UnityEngine.UI.Button> btns, GameObject root)
    {
        btns[ClothType.Suit] = root.FindChild<UnityEngine.UI.Button>("Suit");
        btns[ClothType.Hair] = root.FindChild<UnityEngine.UI.Button>("Hair");
        btns[ClothType.Dress] = root.FindChild<UnityEngine.UI.Button>("Dress");
        btns[ClothType.Coat] = root.FindChild<UnityEngine.UI.Button>("Coat");
        btns[ClothType.Shirt] = root.FindChild<UnityEngine.UI.Button>("Shirt");
        btns[ClothType.Trousers] = root.FindChild<UnityEngine.UI.Button>("Trousers");
        btns[ClothType.Socks] = root.FindChild<UnityEngine.UI.Button>("Socks");
        btns[ClothType.Shose] = root.FindChild<UnityEngine.UI.Button>("Shose");
        btns[ClothType.Ornament] = root.FindChild<UnityEngine.UI.Button>("Ornament");
    }

    protected void CloseCloth()
    {

    }
    #endregion
}
