/*
 * Shows frames per second on the attached Text by counting frames until a one-second timer runs
 * out, then printing the count and restarting the timer.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPS : MonoBehaviour
{
    private Text fpsShow;
    private int fps;
    private float t = 1;
    // Use this for initialization
    void Awake()
    {
        fpsShow = GetComponent<Text>();
    }


    // Update is called once per frame
    void Update()
    {
        // Moving the label to the last sibling every frame keeps it drawn above the other UI under
        // the same parent.
        transform.SetAsLastSibling();
        if ((t -= Time.deltaTime) > 0)
        {
            fps++;
        }
        else
        {
            fpsShow.text = fps + " fps";
            fps = 0;
            // Adding rather than setting carries leftover time into the next period;
            // Time.timeScale is 1 at normal speed.
            t += Time.timeScale;
        }
    }
}
