/// <summary>
/// Kind of ad that AdsManager plays.
/// </summary>
public enum AdsType {
    AdsType_csj_RewardVideo
}
