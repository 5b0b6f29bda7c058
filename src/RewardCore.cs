/*
 * Tracks how many coin and cash reward videos the player has watched and keeps each count in
 * PlayerPrefs. The reward entry shows only while a video is available and at least one limit is
 * unmet. Both button callbacks use ShowVideo, which checks the cooldown and the count and then
 * shows an ad. Its callback pays out, raises the matching count through its property and starts
 * that kind's cooldown.
 */
using DG.Tweening;
using UnityEngine;

public class RewardCore : MonoBehaviour
{
    public static RewardCore share;
    public CDManager coinCD;
    public CDManager cashCD;

    public GameObject rewardEntry;
    public LevelScene levelScene;

    public int coinVideoMaxTimes = 3;
    public int cashVideoMaxTimes = 1;

    private int _coinVideoTimes;
    private int _cashVideoTimes;
    public int CoinVideoTimes { 
        get { return _coinVideoTimes; }
        set { 
            _coinVideoTimes = value;
            PlayerPrefs.SetInt("CoinVideoTimes", value);
        }
    }

    public int CashVideoTimes { 
        get { return _cashVideoTimes; }
        set { 
            _cashVideoTimes = value;
            PlayerPrefs.SetInt("CashVideoTimes", value);
        }
    }


    void Awake()
    {
        share = this;

        // A missing key reads as 0, so a first launch starts with both counts unused.
        _coinVideoTimes = PlayerPrefs.GetInt("CoinVideoTimes");
        _cashVideoTimes = PlayerPrefs.GetInt("CashVideoTimes");
    }

    private void Start() {
        // 游戏开始时检查并缓存广告
        GameSDKManager.share.CheckHasVideo();
    }

    public bool isGetAllTodayReward() {
        return CashVideoTimes >= cashVideoMaxTimes && CoinVideoTimes >= coinVideoMaxTimes;
    }

    /// <summary>
    /// The reward center's coin video and cash video. Nothing shows while that kind's cooldown runs
    /// or today's count of it is used up; a watched video pays through LevelScene, counts once and
    /// starts the cooldown.
    /// </summary>
    public void CoinVideoBtnCallback() {
        // The increment goes through the property so the new count is saved as well; the times
        // argument is a snapshot taken now, before the ad plays.
        ShowVideo(coinCD, CoinVideoTimes, coinVideoMaxTimes, () => CoinVideoTimes += 1);
    }

    public void CashVideoBtnCallback() {
        ShowVideo(cashCD, CashVideoTimes, cashVideoMaxTimes, () => CashVideoTimes += 1);
    }

    void ShowVideo(CDManager cd, int times, int maxTimes, System.Action count) {
        if (cd.CheckCD() || times >= maxTimes) {
            return;
        }
        Adunion4Unity.Instance.ShowVideoAd("20");
        // The callback is set after the ad call, and count and cd are captured per call, so each
        // kind changes only its own count and cooldown.
        AdVedioCallBack.Instance.SetCallback(() => {
            levelScene.VideoCallback_First();
            count();
            cd.StartCD();
        });
    }

    private void Update() {
        // 广告没个隐藏的话就不显示
        if (isGetAllTodayReward() || !GameSDKManager.share.HasVideo()) {
            rewardEntry.SetActive(false);
        } else {
            // 有广告显示
            rewardEntry.SetActive(true);
        }
    }
}
