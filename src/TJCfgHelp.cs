/*
 * Decides whether ads may be shown from the ad SDK's tag set. The channel tag means yes. Any other
 * non-empty set of tags defers to TJCfg.adOpen, and an empty set means no.
 */
using UnityEngine;

public class TJCfgHelp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static bool TJCfgCanShowAD()
    {
        if (TJAds.tags.Contains(TJAds.Tag.channel))
        {
            Debug.Log("-----------------Tag.channel----------------------");
            return true;
        }
        else
        {

            if (TJAds.tags.Count >= 1 && !TJAds.tags.Contains(TJAds.Tag.channel))
            {
                Debug.Log("------Tag.no.channel-tags.Count >= 1---------------");
                // Only this flag decides when tags exist but none is the channel tag.
                if (TJCfg.adOpen)
                {
                    return true;
                }
                return false;
            }
            else if (TJAds.tags.Count <= 0)
            {
                Debug.Log("------------------tags.Count<=0-------------------");
                return false;
            }
        }

        return false;
    }
}
