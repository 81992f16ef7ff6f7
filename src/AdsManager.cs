using AdNetwork;
using UnityEngine;

/// <summary>
/// Loads and plays the rewarded video; when the ad network reports the reward, hands the reward id
/// on: 1 unlocks the chosen skin, 2 opens the hints.
/// </summary>
public class AdsManager : MonoBehaviour {
    public static AdsManager Instance;

    private RewardVideoAd rewardVideoAd = new RewardVideoAd();

    void Awake()
    {
        Instance = this;
    }

    //加载广告
    public void Ready()
    {
        rewardVideoAd.Load();
    }

    //播放广告, 播完再加载下一个
    public void PalyAds(AdsType type, int rewardId)
    {
        rewardVideoAd.Show(() => RewardEvent(rewardId));
        Ready();
    }

    //看广告完成奖励
    private void RewardEvent(int rewardId)
    {
        if (rewardId == 1)
        {
            Game.Instance.BgHandelUI.UnLockBgIcon();
        }
        else if (rewardId == 2)
        {
            Game.Instance.FinishRewardShow();
        }
    }
}
