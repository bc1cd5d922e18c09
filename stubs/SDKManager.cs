// Stand-in for the ad and analytics SDK: each call prints one line; a rewarded video
// is taken as watched, so its reward callback runs; analytics go to Facebook's app events.
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class SDKManager
{
    public static SDKManager instance { get; } = new SDKManager();

    public void ShowVideoAd(string placement, Action on_rewarded, Action on_failed = null)
    {
        Console.WriteLine("ad: rewarded video " + placement);
        on_rewarded?.Invoke();
    }

    public void ShowPage(string placement)
    {
        Console.WriteLine("ad: interstitial " + placement);
    }

    public void LoadPage()
    {
        Console.WriteLine("ad: interstitial loaded");
    }

    public void LevelStartAnalytics(int level, int item)
    {
        FB.LogAppEvent("level_start", null, new Dictionary<string, object> { { "level", level }, { "item", item } });
    }

    public void LevelSuccessAnalytics(int level, int item)
    {
        FB.LogAppEvent("level_success", null, new Dictionary<string, object> { { "level", level }, { "item", item } });
    }

    public void LevelFailAnalytics(int level, int item)
    {
        FB.LogAppEvent("level_fail", null, new Dictionary<string, object> { { "level", level }, { "item", item } });
    }
}
