// Stand-ins for the Android native plug-in (Google analytics, Google Play sign-in and leaderboards, AdMob):
// nothing reaches Google here. Each call prints one short line; sign-in succeeds a frame after Connect, and
// submitted scores are kept and shown by ShowLeaderBoardsUI.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : class, new()
{
    static T instance;
    public static T Instance { get { return instance ?? (instance = new T()); } }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking() { Console.WriteLine("Analytics: tracking"); }
    public void SetTrackerID(string id) { Console.WriteLine("Analytics: tracker " + id); }
    public void SendView(string view) { Console.WriteLine("Analytics: view " + view); }
    public void SendEvent(string category, string action, string label, long value)
    {
        Console.WriteLine("Analytics: event " + category + " " + action + " " + label);
    }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnectionResult
{
    public bool IsSuccess;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static GPConnectionState State;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    /// <summary>Signs in; the result is raised a frame later.</summary>
    public void Connect()
    {
        Console.WriteLine("Google Play: connecting");
        State = GPConnectionState.STATE_CONNECTING;
        Engine.NextFrame(() =>
        {
            State = GPConnectionState.STATE_CONNECTED;
            Console.WriteLine("Google Play: signed in");
            if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true });
        });
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    Dictionary<string, long> scores = new Dictionary<string, long>();

    public void SubmitScoreById(string leaderboardId, long score)
    {
        // Each submission overwrites the kept score for that leaderboard, so a lower later score
        // replaces a higher one; Google Play leaderboards keep the player's best score.
        scores[leaderboardId] = score;
        Console.WriteLine("Google Play: score " + score + " to " + leaderboardId);
    }

    public void ShowLeaderBoardsUI()
    {
        Console.WriteLine("Google Play: leaderboards");
        foreach (KeyValuePair<string, long> s in scores) Console.WriteLine("  " + s.Key + ": " + s.Value);
    }
}

public enum GADBannerSize { SMART_BANNER }

public class AndroidAdMobController
{
    public static AndroidAdMobController instance = new AndroidAdMobController();

    public void Init(string bannerUnitId) { Console.WriteLine("AdMob: init " + bannerUnitId); }
    public void SetInterstisialsUnitID(string unitId) { Console.WriteLine("AdMob: interstitial unit " + unitId); }
    public void CreateAdBanner(TextAnchor anchor, GADBannerSize size) { Console.WriteLine("AdMob: banner " + size + " at " + anchor); }
    public void LoadInterstitialAd() { Console.WriteLine("AdMob: interstitial requested"); }
    public void ShowInterstitialAd() { Console.WriteLine("AdMob: interstitial shown"); }
}
