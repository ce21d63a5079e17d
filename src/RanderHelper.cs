/*
 * Shows a camera's output on a RawImage by handing the image the camera's render texture at start.
 */
using UnityEngine;
using UnityEngine.UI;
public class RanderHelper : MonoBehaviour
{
    public RawImage rawImage;
    public Camera camera;
	// Use this for initialization
	void Start ()
    {
        rawImage.texture = camera.targetTexture;
	}
}
