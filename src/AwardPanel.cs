/*
 * Shows rewards in one of two modes, chosen by OnOpen's first argument: a single ClothInfo
 * picture, or a set of "id:count" strings that are credited to the player and laid out as flipping
 * gift cards. In the list mode, OnOpen fills the parallel ID and Count lists, notes which entry
 * has id "100" in superStuffIndex, and then ShowGift clones the GiftBG template once per entry
 * under GiftRoot. If the player's levelUp flag is set, Close shows a level-up notice through
 * DialogPanel before hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class AwardPanel : PanelLogic
{
    private GameObject Item;
    private GameObject GiftBG;
    private GameObject GiftRoot;
    private GameObject GiftCount;
    private GameObject Cloth;
    private GameObject SelectDialog;
    private GameObject GiftPanel;
    private GameObject ClothPanel;
    //order(prop::count)
    private List<string> ID;
    /// <summary>
    /// Filled in step with ID in OnOpen, so Count[k] is the amount for ID[k].
    /// </summary>
    private List<int> Count;

    private Animator anim;

    //是否有终极道具
    private int superStuffIndex;
    private UGUISprite cloth;
    public AwardPanel() : base("AwardPanel") { }

    protected override void OnInit()
    {
        // A value of -1 means no entry with id "100" has been seen.
        superStuffIndex = -1;
        Item = this.gameObject.FindChild("Item");
        GiftBG = this.gameObject.FindChild("GiftBG");
        GiftPanel = this.gameObject.FindChild("GiftPanel");
        GiftRoot = this.gameObject.FindChild("GiftRoot");
        GiftCount = this.gameObject.FindChild("GiftCount");
        Cloth = this.gameObject.FindChild("Cloth");
        ClothPanel = this.gameObject.FindChild("ClothPanel");
        SelectDialog = this.gameObject.FindChild("SelectDialog");
        anim = this.gameObject.GetComponent<Animator>();

        ID = new List<string>();
        Count = new List<int>();
    }

    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);

        // A ClothInfo as the first argument selects the single-garment view; anything else is read
        // as a list of "id:count" strings.
        if (showParams[0] is ClothInfo)
        {
            SoundManager.Play(SoundManager.SoundType.award);
            GiftRoot.SetActive(false);
            GiftPanel.SetActive(false);
            GiftBG.SetActive(false);
            ClothInfo clothInfo = (ClothInfo)showParams[0];
            cloth = this.gameObject.FindChild<UGUISprite>("Cloth");

            // With no Icon name, the sprite comes from the atlas for the garment's gender and type
            // via IconPath; otherwise it is loaded from the ICON/ folder.
            if (string.IsNullOrEmpty(clothInfo.Icon))
            {
                BindAtlasSpriteFitSize(cloth, AtlasManager.instance.GetAtlas((Gender)clothInfo.Gender, (ClothType)clothInfo.Type), clothInfo.IconPath);
            }
            else
            {
                BindImageFitSize(cloth.GetComponent<Image>(), "ICON/" + clothInfo.Icon);
            }
            // All three close controls go through Close, which may raise the level-up notice
            // first.
            BindButton(ClothPanel.FindChild<Button>("CloseBtn"), Close, UIBase.ButtonAniType.shake);
            BindButton(GiftPanel.FindChild<Button>("CloseBtn"), Close, UIBase.ButtonAniType.shake);
            BindButton("Close", Close, UIBase.ButtonAniType.shake);
        }
        else
        {
            ID.Clear();
            Count.Clear();
            for (int i = 0; i < showParams.Length; i++)
            {
                // Each parameter is split on ':', so "coin:50" gives id "coin" and count 50; a
                // parameter with an empty id part, such as ":5", is dropped.
                if (showParams[i].ToString().Split(':')[0] != string.Empty)
                {
                    // Empty ids are skipped, so n, not i, is the entry's place in the lists.
                    int n = ID.Count;
                    ID.Add(showParams[i].ToString().Split(':')[0]);
                    string[] info = showParams[i].ToString().Split(':');
                    // info[1] must exist and be an integer, or the index or int.Parse throws.
                    Count.Add(int.Parse(info[1]));
                    if (ID[n] == "100")
                    {
                        superStuffIndex = n;
                    }
                    // Rewards are granted here at open time, before any card is shown: "coin" goes
                    // to the coin balance and every other id goes to the item store.
                    if (ID[n] == "coin")
                    {
                        Player.instance.AddCoin(Count[n]);
                    }
                    else
                    {
                        Player.instance.AddItem(ID[n], Count[n]);
                    }
                }
            }
            // In this mode the close button hides directly and skips the level-up check in Close.
            BindButton("CloseBtn", HideSelf, UIBase.ButtonAniType.shake);
            ShowGift();
        }
    }

    protected override void OnClose(bool pushSelf)
    {
        
    }

    /// <summary>
    /// Takes the index of the card just closed: if entries remain, it hides the GiftBG template,
    /// otherwise it hides the panel; with three entries, index 2 becomes 3 and the panel closes.
    /// </summary>
    private void CloseGift(int index)
    {
        index++;
        if (index < ID.Count)
        {
            GiftBG.SetActive(false);
        }
        else
        {
            HideSelf();
        }
    }

    //显示或隐藏奖励道具
    private void ShowGift()
    {
        int i = 0;
        Cloth.SetActive(false);
        ClothPanel.SetActive(false);
        Item.SetActive(false);
        SoundManager.Play(SoundManager.SoundType.award);
        // Cards from an earlier open are destroyed first, so the grid holds only this call's
        // entries.
        foreach (Transform old in GiftRoot.transform)
        {
            Object.Destroy(old.gameObject);
        }
        for (; i < ID.Count; i++)
        {
            GameObject gift = Object.Instantiate(GiftBG);
            gift.transform.AttachTo(GiftRoot.transform);
            // Fewer cards are drawn larger: scale 2 for one, 1.5 with 70 px spacing for two, 1.3
            // with 50 px for three; four or more keep the template's scale and the grid's current
            // spacing.
            if (ID.Count == 1)
            {
                gift.transform.localScale = Vector3.one * 2.0f;
            }
            else if (ID.Count == 2)
            {
                gift.transform.localScale = Vector3.one * 1.5f;
                GiftRoot.GetComponent<GridLayoutGroup>().spacing = new Vector2(70, 20);
            }
            else if (ID.Count == 3)
            {
                gift.transform.localScale = Vector3.one * 1.3f;
                GiftRoot.GetComponent<GridLayoutGroup>().spacing = new Vector2(50, 20);
            }
            gift.SetActive(true);
            string iconName = string.Empty;
            
            if (ID[i] == "coin")
            {
                iconName = "coin";
            }
            else
            {
                // Item icons use the stuff template's IconPath cut at the first '.', so "gem.png"
                // loads Image/Stuff/gem.
                iconName = TemplateManager.GetTemplateData<StuffInfoData>().GetTemplate(ID[i]).IconPath.Split('.')[0];
            }
            gift.FindChild("Gift").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Stuff/" + iconName);
            gift.GetComponentInChildren<Text>().text = string.Empty + Count[i];
            // The card for the id "100" entry gets its icon narrowed to 90% width.
            if (superStuffIndex == i)
            {
                gift.FindChild("Gift").transform.localScale = new Vector3(0.9f, 1f, 1f);
            }

            // After a 0.3 s delay, each card turns 180° around Y over 0.4 s and then turns back to
            // 0 over another 0.4 s.
            var sequence = DOTween.Sequence();
            sequence.Insert(0.3f, gift.transform.DORotate(Vector3.up * 180, 0.4f).
            OnComplete(() => { gift.transform.DORotate(Vector3.zero, 0.4f); }));
        }
    }

    private void ShowGiftCount()
    {
        GiftCount.SetActive(true);
    }

    private void Close()
    {
        // levelUp is cleared before the notice opens, so the notice appears once per level-up.
        if (Player.instance.levelUp)
        {
            Player.instance.levelUp = false;
            DialogPanel.ShowDialog("NoticeDialog", "提示", "Level Up!");
        }

        HideSelf();
        
    }
}
