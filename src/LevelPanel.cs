/*
 * Lets the player pick the next round's level among the unlocked ones. Select stores the choice in
 * the static level and in PlayerPrefs, tells MainPanel through SetLevel and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择下一局的等级。
/// </summary>
public class LevelPanel : PanelLogic
{
    /// <summary>
    /// 本局等级，存于PlayerPrefs "level"
    /// </summary>
    public static int level = 1;

    public LevelPanel()
        : base("LevelPanel")
    { }

    protected override void OnInit()
    {
        BindButton("CloseBtn", HideSelf);
        for (int i = (int)Level.primary; i <= (int)Level.highClass; i++)
        {
            // Copied on each iteration so that each button's closure selects its own level rather
            // than the loop's final value.
            int lv = i;
            GameObject btn = gameObject.FindChild("Level" + lv);
            // Buttons above Player.instance.MaxLevel are hidden.
            btn.SetActive(lv <= Player.instance.MaxLevel);
            btn.FindChild<Text>("Name").text = TemplateManager.GetTemplateData<LevelInfoData>().GetTemplate(lv).Name;
            btn.FindChild("Selected").SetActive(lv == level);
            BindButton(btn.GetComponent<Button>(), () =>
            {
                Select(lv);
            }, UIBase.ButtonAniType.shake);
        }
    }

    private void Select(int lv)
    {
        SoundManager.Play(SoundManager.SoundType.rotate);
        level = lv;
        PlayerPrefs.SetInt("level", lv);
        MainPanel.instance.SendMessage("SetLevel");
        HideSelf();
    }
}
