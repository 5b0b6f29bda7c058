// Stand-in for the Adunion ad and billing SDK (Adunion4Unity, AdVedioCallBack, AdPayCallback and the
// namespaces Adunion, AdUnion, AdUnion.Data that the game imports). No ads are shown and nothing is
// bought: banners and the video icon are state, a shown video counts as watched, and a payment is
// never answered unless a test completes it.
using System;
using UnityEngine;

/// <summary>The SDK's main object: banners, the video icon, videos, toasts, payments.</summary>
public class Adunion4Unity
{
    static Adunion4Unity instance;
    public static Adunion4Unity Instance { get { return instance ?? (instance = new Adunion4Unity()); } }

    /// <summary>The extra reward multiple that RandomReward picked (1 to 3).</summary>
    public static int gameReward = 1;
    /// <summary>The name of the video icon now showing; "" when none.</summary>
    public static string currentIcon = "";

    // The host's tap on the video icon, valid for the next frame only.
    static bool tapPending;
    static int tapFrame;

    static Adunion4Unity()
    {
        Engine.OnReset += () =>
        {
            instance = null;
            gameReward = 1;
            currentIcon = "";
            tapPending = false;
        };
    }

    public bool BannerShown { get; private set; }
    public bool VideoIconShown { get; private set; }
    public string LastToast { get; private set; }
    /// <summary>The product last asked for with Pay and not paid yet; null when none.</summary>
    public string PendingPayment { get; internal set; }

    /// <summary>Host: the player taps the video icon. Counts only while an icon shows; false otherwise.</summary>
    public static bool TapVideoIcon()
    {
        if (!Instance.VideoIconShown) return false;
        Debug.Log("[Adunion] video icon tapped: " + currentIcon);
        tapPending = true;
        tapFrame = Time.frameCount;
        return true;
    }

    /// <summary>Takes the host's tap once, if it was made for this frame and the icon still shows.</summary>
    internal static bool TakeTap()
    {
        bool fresh = tapPending && Time.frameCount <= tapFrame + 1 && Instance.VideoIconShown;
        tapPending = false;
        return fresh;
    }

    public void ShowBanner(string placement)
    {
        BannerShown = true;
        Debug.Log("[Adunion] banner shown: " + placement);
    }

    public void CloseBanner()
    {
        BannerShown = false;
        Debug.Log("[Adunion] banner closed");
    }

    public void ShowVideoIcon(string icon)
    {
        VideoIconShown = true;
        currentIcon = icon ?? "";
        tapPending = false;
        Debug.Log("[Adunion] video icon shown: " + currentIcon);
    }

    public void HiddenVideoIcon()
    {
        VideoIconShown = false;
        currentIcon = "";
        tapPending = false;
        Debug.Log("[Adunion] video icon hidden");
    }

    /// <summary>
    /// Shows the icon of the next first-video reward, read from the same PlayerPrefs the game's
    /// callbacks count down: the sun ball, then the fire ball, then a plain reward.
    /// </summary>
    public void ShowFirstIcon()
    {
        if (PlayerPrefs.GetInt("sun", 1) > 0) ShowVideoIcon("sun_icon");
        else if (PlayerPrefs.GetInt("fire", 3) > 0) ShowVideoIcon("fire_icon");
        else ShowVideoIcon("reward_icon");
    }

    /// <summary>True once after the host tapped the video icon.</summary>
    public bool CheckInVideoIconArea() { return TakeTap(); }

    /// <summary>Shows a rewarded video; it counts as watched, so the callback set for it runs.</summary>
    public void ShowVideoAd(string placement)
    {
        Debug.Log("[Adunion] video shown: " + placement);
        AdVedioCallBack.Instance.VideoWatched();
    }

    public void Toast(string message)
    {
        LastToast = message;
        Debug.Log("[Toast] " + message);
    }

    /// <summary>The game paused: the SDK's video side pauses too (AdVedioCallBack.pause).</summary>
    public void SetPause()
    {
        AdVedioCallBack.pause = true;
        Debug.Log("[Adunion] pause");
    }

    public void RandomReward()
    {
        gameReward = UnityEngine.Random.Range(1, 4);
        Debug.Log("[Adunion] reward multiple: " + gameReward);
    }

    /// <summary>Asks the store for a product. Nothing is bought here: no answer comes.</summary>
    public void Pay(string productId)
    {
        PendingPayment = productId;
        Debug.Log("[Adunion] pay asked: " + productId + " (not paid)");
    }

    /// <summary>Prints the names of a transform's children, one a line, indented by depth.</summary>
    public void PrintChild(Transform root)
    {
        if (root == null) return;
        Print(root, "");
    }

    static void Print(Transform t, string indent)
    {
        foreach (Transform child in t)
        {
            Debug.Log("[Adunion] " + indent + child.name);
            Print(child, indent + "  ");
        }
    }

    public void ExitGame()
    {
        Debug.Log("[Adunion] exit game");
        Application.Quit();
    }
}

/// <summary>The SDK's video answers: which video the icon stands for, and the callback of a watched video.</summary>
public class AdVedioCallBack
{
    public enum Video { END, Energy }

    static AdVedioCallBack instance;
    public static AdVedioCallBack Instance { get { return instance ?? (instance = new AdVedioCallBack()); } }

    /// <summary>Which video the icon now stands for.</summary>
    public static Video type = Video.END;
    public static bool pause;

    Action callback;
    bool watched;

    static AdVedioCallBack()
    {
        Engine.OnReset += () =>
        {
            instance = null;
            type = Video.END;
            pause = false;
        };
    }

    /// <summary>Asks the SDK for its delayed ad at a placement; nothing shows here.</summary>
    public void DoDelay(string placement)
    {
        Debug.Log("[Adunion] delayed ad: " + placement);
    }

    /// <summary>True once when the host tapped the video icon while it stood for this video.</summary>
    public bool CheckVideo(Video video)
    {
        return video == type && Adunion4Unity.TakeTap();
    }

    /// <summary>The callback for the video just shown (or the next one); it runs once the video is watched.</summary>
    public void SetCallback(Action onWatched)
    {
        callback = onWatched;
        Finish();
    }

    internal void VideoWatched()
    {
        watched = true;
        Finish();
    }

    void Finish()
    {
        if (!watched || callback == null) return;
        Action run = callback;
        callback = null;
        watched = false;
        Debug.Log("[Adunion] video watched");
        try { run(); }
        catch (Exception e) { Debug.LogException(e); }
    }
}

/// <summary>The SDK's payment answers.</summary>
public class AdPayCallback
{
    static AdPayCallback instance;
    public static AdPayCallback Instance { get { return instance ?? (instance = new AdPayCallback()); } }

    Action<string> callback;

    static AdPayCallback()
    {
        Engine.OnReset += () => instance = null;
    }

    /// <summary>The callback that gets the product id of a completed payment.</summary>
    public void SetCallback(Action<string> onPaid) { callback = onPaid; }

    /// <summary>
    /// Tests only: completes a payment of productId, as the store would, by calling the callback
    /// set with SetCallback (once). False when no callback is set.
    /// </summary>
    public bool CompletePaymentForTest(string productId)
    {
        if (callback == null) return false;
        Action<string> run = callback;
        callback = null;
        if (Adunion4Unity.Instance.PendingPayment == productId) Adunion4Unity.Instance.PendingPayment = null;
        Debug.Log("[Adunion] paid (test): " + productId);
        try { run(productId); }
        catch (Exception e) { Debug.LogException(e); }
        return true;
    }
}

namespace Adunion
{
    /// <summary>An order asked of the store.</summary>
    public class PayOrder { }
}

namespace AdUnion
{
    /// <summary>The kinds of ad the SDK shows.</summary>
    public enum AdKind { }
}

namespace AdUnion.Data
{
    /// <summary>One ad placement.</summary>
    public class AdPlacement { }
}
