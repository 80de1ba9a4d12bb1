// Stand-ins for the Android Native plug-in: sign-in, achievements, analytics, native dialogs and
// billing are not rebuilt. They log what they are asked; achievements unlocked are recorded;
// sign-in stays disconnected; billing answers unpaid.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : new()
    {
        static T instance;
        public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
    }
}

namespace SA.Analytics.Google
{
    public class Manager
    {
        public static readonly Manager Client = new Manager();
        public void SendEventHit(string category, string action) { Debug.Log("Analytics event " + category + " " + action); }
    }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static GPConnectionState State { get { return GPConnectionState.STATE_DISCONNECTED; } }
    public void Connect() { Debug.Log("GooglePlayConnection.Connect: sign-in is not available here"); }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public readonly List<string> unlockedAchievements = new List<string>();

    public void UnlockAchievementById(string id)
    {
        unlockedAchievements.Add(id);
        Debug.Log("Achievement unlocked " + id);
    }

    public void SubmitScoreById(string leaderboardId, long score) { Debug.Log("Leaderboard score " + leaderboardId + " " + score); }
    public void ShowLeaderBoardById(string leaderboardId) { Debug.Log("Show leaderboard " + leaderboardId); }
    public void ShowAchievementsUI() { Debug.Log("Show achievements " + unlockedAchievements.Count); }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Debug.Log("AndroidMessage " + title + " " + message);
        return new AndroidMessage();
    }
}

// Billing: connecting is logged and nothing is ever paid.
public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager>
{
    public static AndroidInAppPurchaseManager Client { get { return Instance; } }
    public void Connect() { Debug.Log("Billing connect: the store is not available here"); }
}
