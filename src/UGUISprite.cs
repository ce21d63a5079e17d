/*
 * Sets the Image on this object to a sprite looked up by name in an atlas, or clears it when no
 * atlas is given.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// 在同一物体的Image上显示图集中的图片
/// </summary>
[RequireComponent(typeof(Image))]
public class UGUISprite : MonoBehaviour
{
    public void SetSprite(SpriteAtlas atlas, string spriteName)
    {
        GetComponent<Image>().sprite = atlas == null ? null : atlas.GetSprite(spriteName);
    }
}
