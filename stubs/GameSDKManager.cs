// Stand-in for GameSDKManager, the game's bridge to Google Play Games, Facebook, Umeng analytics and
// the interstitial/banner/video ads. Nothing leaves the machine: each call prints a line, the banner
// and the cached video are state, and the Facebook friends' scores are whatever the host gives.
using System.Collections;
using UnityEngine;

public class GameSDKManager : MonoBehaviour
{
    public static GameSDKManager share;

    /// <summary>Whether the ad network has a video to give (on by default; host and tests may turn it off).</summary>
    public static bool AdFill = true;

    /// <summary>The friends' scores the Facebook sign-in holds: FacebookUserInfo objects the host may add.</summary>
    public static ArrayList FacebookFriends = new ArrayList();

    bool videoCached;

    public bool BannerShown { get; private set; }

    static GameSDKManager()
    {
        Engine.OnReset += () =>
        {
            share = null;
            AdFill = true;
            FacebookFriends = new ArrayList();
        };
    }

    void Awake() { share = this; }

    static void Say(string line) { Debug.Log("[GameSDK] " + line); }

    // Ads
    /// <summary>Loads a video into the cache when the ad network has one.</summary>
    public void CheckHasVideo()
    {
        if (videoCached || !AdFill) return;
        videoCached = true;
        Say("video cached");
    }

    public bool HasVideo() { return videoCached && AdFill; }

    /// <summary>Shows the cached video (it is used up); the game's reward comes through AdVedioCallBack.</summary>
    public void ShowVideo(int place, int value)
    {
        Say("video shown: place " + place + ", value " + value);
        videoCached = false;
    }

    public void ShowBanner(bool show)
    {
        BannerShown = show;
        Say(show ? "banner shown" : "banner hidden");
    }

    public void ShowPauseInterstitial(int place) { Say("interstitial: place " + place); }
    public void ShowMore() { Say("more games"); }

    // Umeng analytics
    public void UmengOnEventValue(string eventId, string key, string value, int count) { Say("event " + eventId + " " + key + "=" + value + " x" + count); }
    public void UmengBuy(string item, int amount, double price) { Say("buy " + item + " x" + amount + " for " + price); }
    public void UmengStartLv(string level) { Say("level start " + level); }
    public void UmengFinishLv(string level) { Say("level finish " + level); }
    public void UmengFailLv(string level, string reason) { Say("level fail " + level + " " + reason); }

    // Facebook
    public void FacebookGetFriendsScore() { Say("facebook friends' scores asked (" + FacebookFriends.Count + " held)"); }
    public void FacebookLike() { Say("facebook like"); }
    public void FacebookShare() { Say("facebook share"); }

    /// <summary>A copy of the friends' scores held, so the caller may sort it.</summary>
    public ArrayList GetFacebookRankList() { return new ArrayList(FacebookFriends); }

    // Google Play Games
    public void GoogleLike() { Say("google like"); }
    public void GoogleShare() { Say("google share"); }
    public void GoogleLB() { Say("google leaderboard shown"); }
    public void googleUploadLB(int score, int board) { Say("google leaderboard " + board + " upload " + score); }

    public void ExitGame()
    {
        Say("exit game");
        Application.Quit();
    }
}
