/*
 * Copies the rendered screen into a new texture and shows it as a sprite on the given Image,
 * running as a coroutine so that the read can wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 截屏放到分享图片上。
/// </summary>
public class ShareForm : MonoBehaviour
{
    public void ScreenShot(Image image)
    {
        StartCoroutine(Capture(image));
    }

    IEnumerator Capture(Image image)
    {
        // ReadPixels needs the frame to be fully rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        image.sprite = Sprite.Create(tex, rect, Vector2.zero);
    }
}
