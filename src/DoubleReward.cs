/*
 * Shows a reward picked by an id-named sprite; after a rewarded ad finishes, it hides itself and
 * calls GamePanel.GetReward.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleReward : MonoBehaviour
{
    public Image rewardImg;
    int ID;

    GamePanel gamePanel;

    public void Init(int id, GamePanel panel)
    {
        this.gamePanel = panel;
        ID = id;
        Debug.LogError(id);
        // The sprite is looked up as Image/Stuff/<id> and sized to its native pixels.
        rewardImg.sprite = Resources.Load<Sprite>("Image/Stuff/" + id);
        rewardImg.SetNativeSize();
    }

    public void OnCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    public void OnGetDoubleClick()
    {
        Ads.ins.ShowReward(() =>
        {
            this.gameObject.SetActive(false);
            gamePanel.GetReward();
        });
    }

}
