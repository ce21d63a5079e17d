/*
 * Hosts four dialog layouts in one panel and picks one by the name passed as the first open
 * argument. ShopDialog and CoinShopDialog wire their own buttons and return early. NoticeDialog
 * and any other name share one path: it fills the prompt and info text from arguments 1 and 2,
 * hides the close button when argument 4 is false, and runs the action in argument 3 after Yes.
 * ShowDialog packs its parameters in that order for UIManager.CreatePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPanel : PanelLogic
{
    GameObject NoticeDialog;
    GameObject SelectDialog;
    GameObject ShopDialog;
    GameObject CoinShopDialog;
    GameObject Dialog;

    GameObject CloseBtn;
    GameObject YesBtn;

    Text promptText;
    Text infoText;

    public DialogPanel() : base("DialogPanel") { }

    protected override void OnInit()
    {
        NoticeDialog = this.gameObject.FindChild("NoticeDialog");
        SelectDialog = this.gameObject.FindChild("SelectDialog");
        ShopDialog = this.gameObject.FindChild("ShopDialog");
        CoinShopDialog = this.gameObject.FindChild("CoinShopDialog");
    }

    protected override void OnOpen(params object[] showParams)
    {
        base.OnOpen(showParams);

        SoundManager.Play(SoundManager.SoundType.openWindow);

        // showParams[0] must be a string, and the meaning of the remaining slots depends on it.
        string name = (string) showParams[0];

        if(name == "ShopDialog")
        {
            SelectDialog.SetActive(false);
            NoticeDialog.SetActive(false);
            CoinShopDialog.SetActive(false);

            BindButton("LevelBtn", () =>
            {
                Ads.Event("entrance_game", string.Empty, string.Empty);
                MainPanel mainPanel = UIManager.GetPanelScript<MainPanel>();

                // If no MainPanel exists, the button does nothing and the dialog stays open.
                if(mainPanel != null)
                {
                    // For ShopDialog, showParams[1] must be a ClothInfo: it goes to
                    // StuffHelper.NeedStuff before the game restarts, or to MaterialShopPanel if
                    // the shop is chosen.
                    StuffHelper.NeedStuff((ClothInfo) showParams[1]);
                    Launch.restart = true;
                    HideSelf();
                    mainPanel.StartGame();
                }
            }, UIBase.ButtonAniType.shake);

            BindButton("ShopBtn", () =>
            {
                UIManager.CreatePanel<MaterialShopPanel>(true, showParams[1]);
                HideSelf();
            }, UIBase.ButtonAniType.shake);

            BindButton("CloseShopBtn", () =>
           {
               HideSelf();
           }, UIBase.ButtonAniType.shake);

            return;
        }

        if ( name == "CoinShopDialog")
        {
            SelectDialog.SetActive(false);
            NoticeDialog.SetActive(false);
            ShopDialog.SetActive(false);
            BindButton("CoinLevelBtn", () =>
            {
                MainPanel mainPanel = UIManager.GetPanelScript<MainPanel>();

                if (mainPanel != null)
                {
                    HideSelf();
                    mainPanel.StartGame();
                }
            }, UIBase.ButtonAniType.shake);

            BindButton("CoinShopBtn", () =>
            {
                UIManager.CreatePanel<ShopPanel>(true);
                HideSelf();
               
            }, UIBase.ButtonAniType.shake);

            BindButton("CloseCoinShopBtn", () =>
            {
                HideSelf();

            }, UIBase.ButtonAniType.shake);
            return;
        }

        // The notice layout wires no No button, and any name it does not recognise falls through
        // to the select layout.
        if (name == "NoticeDialog")
        {
            Dialog = NoticeDialog;
            SelectDialog.SetActive(false);
            ShopDialog.SetActive(false);
            CoinShopDialog.SetActive(false);
            
          }
        else
        {
            Dialog = SelectDialog;
            NoticeDialog.SetActive(false);
            ShopDialog.SetActive(false);
            CoinShopDialog.SetActive(false);

            BindButton("NoBtn", () =>
            {
                No();
            }, UIBase.ButtonAniType.shake);
        }
        // Child lookups run on each open because Dialog can switch between the notice and select
        // layouts.
        CloseBtn = Dialog.FindChild("CloseBtn");
        YesBtn = Dialog.FindChild("YesBtn");
        promptText = Dialog.FindChild("prompt").GetComponent<Text>();
        infoText = Dialog.FindChild("info").GetComponent<Text>();
        promptText.text = (string) showParams[1];
        infoText.text = (string) showParams[2];

        // Unboxing needs a bool in slot 4; ShowDialog supplies true by default.
        if(!(bool) showParams[4])
        {
            Debug.Log("-----CloseBtn.SetActive(false)-----------");
            CloseBtn.SetActive(false);
        }

        // showParams[3] may be null, which Yes handles by only hiding.
        BindButton(YesBtn.GetComponent<Button>(), () =>
        {
            Yes((System.Action)showParams[3]);
        }, UIBase.ButtonAniType.shake);

        BindButton(CloseBtn.GetComponent<Button>(), () =>
        {
            Close();
        }, UIBase.ButtonAniType.shake);
    }

    protected override void OnClose(bool pushSelf)
    {
        
    }

    public static void ShowDialog(string dialogName, string prompt, string info, System.Action OnYesCallBack = null, bool showCloseBtn = true)
    {
        UIManager.CreatePanel<DialogPanel>(true, dialogName, prompt, info, OnYesCallBack, showCloseBtn);
    }

    /// <summary>
    /// The panel is hidden before the callback is invoked, so a null callback just closes the
    /// dialog.
    /// </summary>
    void Yes(System.Action OnYesCallBack)
    {
        HideSelf();

        if(OnYesCallBack != null)
        {
            OnYesCallBack();
        }
    }

    void No()
    {
        HideSelf();
    }

    void Close()
    {
        HideSelf();
    }
}
