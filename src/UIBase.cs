/*
 * Base for panels, with helpers that bind buttons, images and text. Button binding wraps the
 * action in a click throttle and a scroll guard. Images gathered through FindMaterial are tracked
 * so that DestoryImageMaterial can free their grey materials when the panel closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 面板基类：按钮、图片、文字的绑定
/// </summary>
public class UIBase : MonoBehaviour
{
    public enum ButtonAniType
    {
        none,
        shake,
    }

    /// <summary>
    /// 面板中生成了灰色材质的UIImage
    /// </summary>
    private List<UIImage> materialImages = new List<UIImage>();

    /// <summary>
    /// 绑定按钮点击
    /// </summary>
    /// <param name="childName">面板下按钮的名字</param>
    /// <param name="inScroll">滑动界面上的按钮：界面滑动中不响应点击</param>
    /// <param name="shortcutTime">这段时间内的再次点击不响应</param>
    public void BindButton(string childName, Action action, ButtonAniType aniType = ButtonAniType.none, bool inScroll = false, float shortcutTime = 0.3f)
    {
        // Looks the button up by name anywhere below this panel, including inactive children.
        BindButton(gameObject.FindChild<Button>(childName), action, aniType, inScroll, shortcutTime);
    }

    public void BindButton(Button button, Action action, ButtonAniType aniType = ButtonAniType.none, bool inScroll = false, float shortcutTime = 0.3f)
    {
        // Each binding keeps its own last-click time in the closure; starting at MinValue lets the
        // first click through.
        float lastClick = float.MinValue;
        // Clearing the old listeners makes a second binding replace the action instead of stacking
        // it.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            // When inScroll is set, a SliderControl must sit among the parents; clicks are ignored
            // while the pages slide.
            if (inScroll && button.GetComponentInParent<SliderControl>().isMoving)
            {
                return;
            }
            // Unscaled time keeps the throttle working while timeScale pauses the game. With 0.3
            // s, clicks at 1.0 and 1.2 run the action once.
            if (Time.unscaledTime - lastClick < shortcutTime)
            {
                return;
            }
            // Only accepted clicks restart the window, so ignored clicks do not extend it.
            lastClick = Time.unscaledTime;
            if (aniType == ButtonAniType.shake)
            {
                button.transform.DOShakeScale(0.2f, 0.1f, 10, 90);
            }
            action();
        });
    }

    public void BindImage(Image image, string path)
    {
        image.sprite = Resources.Load<Sprite>(path);
    }

    public void BindImageFitSize(Image image, string path)
    {
        BindImage(image, path);
        image.SetNativeSize();
    }

    public void BindAtlasSprite(UGUISprite sprite, SpriteAtlas atlas, string spriteName, bool nativeSize)
    {
        sprite.SetSprite(atlas, spriteName);
        if (nativeSize)
        {
            // Native size is taken from the sprite that was just set.
            sprite.GetComponent<Image>().SetNativeSize();
        }
    }

    public void BindAtlasSpriteFitSize(UGUISprite sprite, SpriteAtlas atlas, string spriteName)
    {
        BindAtlasSprite(sprite, atlas, spriteName, true);
    }

    public void BindText(Text text, string str)
    {
        text.text = str;
    }

    /// <summary>
    /// 收集root下的UIImage，关闭面板时销毁它们生成的材质
    /// </summary>
    public void FindMaterial(Transform root)
    {
        // Includes inactive children; adding the same root twice lists images twice, which the
        // cleanup tolerates because DestroyMaterial clears its own reference.
        materialImages.AddRange(root.GetComponentsInChildren<UIImage>(true));
    }

    public void DestoryImageMaterial()
    {
        foreach (UIImage image in materialImages)
        {
            if (image != null)
            {
                image.DestroyMaterial();
            }
        }
        materialImages.Clear();
    }
}
