/*
 * Shows load progress. SetPercent tweens the slider to value over the given seconds, and each
 * tween step writes the slider value as a truncated percentage, e.g. 0.456 as 45%.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载界面。
/// </summary>
public class LoadingPanel : PanelLogic
{
    private Slider slider;
    private Text percent;

    public LoadingPanel()
        : base("LoadingPanel")
    { }

    protected override void OnInit()
    {
        slider = gameObject.FindChild<Slider>("Slider");
        percent = gameObject.FindChild<Text>("Percent");
    }

    public void SetPercent(float value, float seconds)
    {
        slider.DOValue(value, seconds, false).OnUpdate(() =>
        {
            percent.text = (int)(slider.value * 100) + "%";
        });
    }
}
