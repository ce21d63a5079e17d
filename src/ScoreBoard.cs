/*
 * Copies Global.MaxScore into the Info text every frame and exposes the last awakened board as
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreBoard : MonoBehaviour
{
    public static ScoreBoard instance = null;

    public Text Info;

    void Awake()
    {
        instance = this;

    }

    void Update()
    {
        Info.text = "" + Global.MaxScore;
    }
    public void ShowBoard()
    {

    }
}
