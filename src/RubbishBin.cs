/*
 * Manages a persistent stock of bin uses, each of which discards the current piece for a new one.
 * The first Awake in each run raises the stock to at least 3 and resets the count of ad refills.
 * GetBin spends a use when one is left; otherwise it offers an ad refill (up to 6 per run, when
 * ads are allowed) or a paid refill of 10. The label follows the same branches.
 */
using UnityEngine;
using UnityEngine.UI;

public class RubbishBin : MonoBehaviour
{

    public static RubbishBin instance;
    /// <summary>
    /// Stored in PlayerPrefs, so the stock survives restarts.
    /// </summary>
    public static int BinCount
    {
        get
        {
            return PlayerPrefs.GetInt("BinCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("BinCount", value);
        }
    }
    /// <summary>
    /// Ad refills taken in this run; Awake resets it, so the limit of 6 applies per run.
    /// </summary>
    public static int GetTimes
    {
        get
        {
            return PlayerPrefs.GetInt("GetTimes", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GetTimes", value);
        }
    }
    public Button Get;
    public Text Number;
    public bool hasNum;

    private const int MaxGetRewardByADCount = 6;
    private const int FreeUseBinCount = 3;

    private void Awake()
    {
        instance = this;
        // ReEnterGame is static, so this block runs only for the first Awake in a process; a count
        // of 3 or less becomes 3, and a larger count is kept.
        if (!ReEnterGame)
        {
            if (BinCount <= FreeUseBinCount) {
                BinCount = FreeUseBinCount;
            }
            GetTimes = 0;
            ReEnterGame = true;
        }
    }

    private static bool ReEnterGame = false;

    void OnEnable()
    {
        RubbishBinUI();
    }
    void OnDisable()
    {

    }
    /// <summary>
    /// Mirrors GetBin's choices: the count while uses remain, otherwise the ad offer while ads are
    /// allowed and fewer than 6 ad refills were taken, else the paid offer.
    /// </summary>
    void RubbishBinUI()
    {
        if (BinCount > 0)
        {
            Number.text = "剩余：" + BinCount + "个";
        }
        else
        {
            if (TJCfgHelp.TJCfgCanShowAD()) {
                if (GetTimes < MaxGetRewardByADCount)
                {
                    Number.text = "看广告恢复1个";
                }
                else
                {
                    Number.text = "1元恢复10个";
                }
            } else {
                Number.text = "1元恢复10个";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The label is refreshed at once here, and the reward methods refresh it again, because on
    /// Android their callbacks may run after this method returns.
    /// </summary>
    public void GetBin()
    {
        if (BinCount > 0)
        {
            UseBin();
        }
        else
        {
            if (TJCfgHelp.TJCfgCanShowAD()) {
                if (GetTimes < MaxGetRewardByADCount)
                {
                    GetBinRewardByWatchAD();
                }
                else
                {
                    GetBinRewardByPay();
                }
            } else {
                GetBinRewardByPay();
            }
        }
        RubbishBinUI();
    }

    private void GetBinRewardByPay()
    {
        // On iPhone nothing happens. Android goes through TJIap.Purchase with GivePayReward as a
        // callback, and other platforms grant the reward directly.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
            {
                    TJIap.Param p = new TJIap.Param();
                    p.product.price = 1f;
                    p.product.name = "1元恢复10个垃圾桶";
                    p.product.description = "1元恢复10个垃圾桶";
                    p.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                    {
                        GivePayReward();
                    });
                    p.cbi.Add(TJ.DevKit.EventType.不发奖励, () =>
                    {
                    });
                    TJIap.Purchase(p);
                    break;
                }
            default:
                Debug.Log("------GetBinRewardByPay-----");
                GivePayReward();
                break;
        }
    }

    private void GetBinRewardByWatchAD()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
            {
                    TJAds.Param p = new TJAds.Param();
                    p.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                    {
                        GiveWatchAdReward();
                    });
                    p.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                    {
                        TJApp.ShowToast("暂无广告，请稍后尝试");
                    });
                    p.extraAd = true;
                    TJAds.ShowReward(p);
                    break;
                }
            default:
                Debug.Log("---GiveBinReWard----");
                GiveWatchAdReward();
                break;
        }
    }

    /// <summary>
    /// Sets the stock to 10 rather than adding to it, and also turns off ads and removes the
    /// banner.
    /// </summary>
    private void GivePayReward() {
        BinCount = 10;
        RubbishBinUI();
        Player.instance.NoAD = true;
        Global.HasRemoveAd = true;
        TJAds.freeAd = false;
        TJAds.RemoveBanner(new TJAds.Param());
    }

    private void GiveWatchAdReward()
    {
        BinCount++;
        GetTimes++;
        RubbishBinUI();
    }

    /// <summary>
    /// Spends one use: bursts only the blocks the current node shows, then rolls a fresh piece
    /// through Reflash on Plans[0].
    /// </summary>
    private void UseBin()
    {
        BinCount--;

        for (int i = 0; i < Plan.Plans[0].node.GetLength(0); ++i)
        {
            Effect.CreateBurst(Plan.Plans[0].blocks[i].blockType, Plan.Plans[0].blocks[i].transform.position);
        }

        SoundManager.Play(SoundManager.SoundType.bomb);
        Plan.Plans[0].Reflash();
        RubbishBinUI();
    }
}
