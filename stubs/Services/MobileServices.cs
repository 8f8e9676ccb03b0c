// Stand-ins for the mobile plug-ins the scripts call: the singleton pattern, game services (one local
// player signed in unless UM_PLAYER_ID is empty; scores, screens and achievements kept in memory),
// local notifications (recorded), the native dialog (answered by the host or a test) and the
// cross-promotion ads (logged). The Platform part stands in for the services behind the project's
// IAPManager, AdManager and Share: the app store, the ad network and the share sheet.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Models;
using UMP;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        /// <summary>The live T, or a new object holding one, kept across scene loads.</summary>
        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Error
    {
        public Error(int code, string description) { Code = code; Description = description; }
        public int Code { get; }
        public string Description { get; }
    }

    public class Result
    {
        public Result(Error error = null) { Error = error; }
        public Error Error { get; }
        public bool IsSucceeded => Error == null;
    }
}

namespace UMP
{
    public enum UM_TimeSpan { ALL_TIME, WEEK, TODAY }

    public enum UM_CollectionType { Global, Social }

    public class UM_Player
    {
        public UM_Player(string playerId, string name) { PlayerId = playerId; Name = name; }
        public string PlayerId { get; }
        public string Name { get; }
    }

    public class UM_Score
    {
        public UM_Player Player { get; set; }
        public long LongScore { get; set; }
        public DateTime Date { get; set; }
    }

    public class UM_Leaderboard
    {
        internal readonly List<UM_Score> scores = new List<UM_Score>();
        internal UM_Player localPlayer;

        /// <summary>The rank-th best score (from 0) of the span; Social holds only the local player.</summary>
        public UM_Score GetScore(int rank, UM_TimeSpan span, UM_CollectionType collection)
        {
            DateTime since = span == UM_TimeSpan.TODAY ? DateTime.Today : span == UM_TimeSpan.WEEK ? DateTime.Now.AddDays(-7) : DateTime.MinValue;
            List<UM_Score> best = scores
                .Where(s => s.Date >= since && (collection == UM_CollectionType.Global || s.Player.PlayerId == localPlayer?.PlayerId))
                .GroupBy(s => s.Player.PlayerId)
                .Select(g => g.OrderByDescending(s => s.LongScore).First())
                .OrderByDescending(s => s.LongScore).ToList();
            return rank >= 0 && rank < best.Count ? best[rank] : null;
        }
    }

    public class UM_LeaderboardResult : Result
    {
        public UM_LeaderboardResult(UM_Leaderboard leaderboard, Error error = null) : base(error) { Leaderboard = leaderboard; }
        public UM_Leaderboard Leaderboard { get; }
    }
}

/// <summary>Game services: a sign-in service is not rebuilt; one local player is signed in (UM_PLAYER_ID / UM_PLAYER_NAME), none when UM_PLAYER_ID is empty.</summary>
public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;
    public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;

    readonly Dictionary<string, UM_Leaderboard> leaderboards = new Dictionary<string, UM_Leaderboard>();
    public readonly List<string> shownScreens = new List<string>();
    public readonly HashSet<string> unlockedAchievements = new HashSet<string>();

    public UM_Player Player { get; set; } = Environment.GetEnvironmentVariable("UM_PLAYER_ID") == "" ? null : new UM_Player(
        Environment.GetEnvironmentVariable("UM_PLAYER_ID") ?? "local-player",
        Environment.GetEnvironmentVariable("UM_PLAYER_NAME") ?? "Player");

    UM_Leaderboard Board(string id)
    {
        if (!leaderboards.TryGetValue(id, out UM_Leaderboard board)) leaderboards[id] = board = new UM_Leaderboard();
        board.localPlayer = Player;
        return board;
    }

    Error SignedOut => Player == null ? new Error(1, "player is not signed in") : null;

    public void SubmitScore(string leaderboardId, long score)
    {
        if (Player != null) Board(leaderboardId).scores.Add(new UM_Score { Player = Player, LongScore = score, Date = DateTime.Now });
        Debug.Log("Game services: score " + score + " submitted to " + leaderboardId);
        ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult(Board(leaderboardId), SignedOut));
    }

    public void LoadTopScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection) =>
        ActionScoresListLoaded?.Invoke(new UM_LeaderboardResult(Board(leaderboardId), SignedOut));

    public void ShowLeaderBoardUI(string leaderboardId) => Show("leaderboard:" + leaderboardId);

    public void ShowAchievementsUI() => Show("achievements");

    void Show(string screen)
    {
        shownScreens.Add(screen);
        Debug.Log("Game services: showing " + screen);
    }

    public void UnlockAchievement(string achievementId)
    {
        if (unlockedAchievements.Add(achievementId)) Debug.Log("Game services: achievement " + achievementId + " unlocked");
    }

    public void SaveGame(string name, string data) => Debug.Log("Game services: game " + name + " saved (" + data.Length + " characters)");
}

/// <summary>Local notifications: recorded with their due time.</summary>
public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    public readonly List<(int id, string title, string message, DateTime due)> scheduled = new List<(int, string, string, DateTime)>();
    int lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        scheduled.Add((++lastId, title, message, DateTime.Now.AddSeconds(seconds)));
        return lastId;
    }

    public void CancelAllLocalNotifications() => scheduled.Clear();
}

public enum MNDialogResult { RESULT_POSITIVE, RESULT_NEGATIVE }

/// <summary>The native two-button dialog: the open one waits for the host's or a test's answer.</summary>
public class MobileNativeDialog
{
    public static MobileNativeDialog Current { get; private set; }
    public event Action<MNDialogResult> OnComplete;
    public string Title { get; }
    public string Message { get; }

    public MobileNativeDialog(string title, string message, string yes, string no)
    {
        Title = title;
        Message = message;
        Current = this;
        Debug.Log("Dialog: " + title + " - " + message + " [" + yes + "/" + no + "]");
    }

    public void Answer(bool yes)
    {
        Current = null;
        OnComplete?.Invoke(yes ? MNDialogResult.RESULT_POSITIVE : MNDialogResult.RESULT_NEGATIVE);
    }
}

namespace CYVEVIOEntertainment.API
{
    /// <summary>Cross-promotion "more games" stand-in: logs what it is asked.</summary>
    public class MoreGames : MonoBehaviour
    {
        public static MoreGames instance;
        void Awake() => instance = this;
        public bool IsReady() { Record("IsReady"); return true; }
        public void ShowMoreGames() => Record("ShowMoreGames");
        void Record(string call) => Debug.Log("MoreGames: " + call);
    }

    /// <summary>In-house ads stand-in: records and logs what it is asked.</summary>
    public class InHomeGameAds : MonoBehaviour
    {
        public static InHomeGameAds instance;
        public readonly List<string> calls = new List<string>();
        void Awake() => instance = this;
        public void ShowGameAds() => Record("ShowGameAds");
        public void Destroy() { Record("Destroy"); Destroy(gameObject); }
        void Record(string call) { calls.Add(call); Debug.Log("InHomeGameAds: " + call); }
    }
}

namespace Platform
{
    public sealed class StoreProduct
    {
        public string id { get; set; }
        public string LocalizedPrice { get; set; }
        public bool consumable { get; set; }
    }

    /// <summary>The app store: a catalogue from products.json; every purchase answers unpaid unless a test marked it paid.</summary>
    public static class AppStore
    {
        static Dictionary<string, StoreProduct> catalogue;
        static readonly HashSet<string> paid = new HashSet<string>(), owned = new HashSet<string>();

        static Dictionary<string, StoreProduct> Catalogue => catalogue ??= System.Text.Json.JsonSerializer
            .Deserialize<List<StoreProduct>>(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "products.json")))
            .ToDictionary(p => p.id);

        public static StoreProduct GetProduct(string id) => Catalogue.TryGetValue(id, out StoreProduct p) ? p : null;

        public static bool IsOwned(string id) => owned.Contains(id);

        public static void Purchase(string id, Action<string, bool> onResult)
        {
            bool isPaid = paid.Remove(id);
            if (isPaid && !GetProduct(id).consumable) owned.Add(id);
            Debug.Log("Store: purchase of " + id + (isPaid ? " paid" : " not paid"));
            onResult(id, isPaid);
        }

        public static void Restore(Action<string> onRestored)
        {
            Debug.Log("Store: restoring " + owned.Count + " purchases");
            foreach (string id in owned.ToList()) onRestored(id);
        }

        /// <summary>A test's own call: the next purchase of this product answers paid.</summary>
        public static void MarkPaid(string id) => paid.Add(id);

        /// <summary>A test's own call: a new store account, with nothing paid or owned.</summary>
        public static void Reset()
        {
            paid.Clear();
            owned.Clear();
        }
    }

    /// <summary>The ad network: banner and interstitial calls are recorded; a reward video is always ready and watched to the end.</summary>
    public static class AdNetwork
    {
        public static readonly List<string> calls = new List<string>();
        public static bool bannerShown;

        public static void ShowBanner() { bannerShown = true; Record("ShowBanner"); }
        public static void HideBanner() { bannerShown = false; Record("HideBanner"); }
        public static void ShowInterstitial() => Record("ShowInterstitial");
        public static bool IsRewardedVideoReady() => true;

        public static void ShowRewardedVideo(Action<bool> onFinished)
        {
            Record("ShowRewardedVideo");
            onFinished(true);
        }

        static void Record(string call) { calls.Add(call); Debug.Log("Ads: " + call); }
    }

    /// <summary>The native share sheet: records the shared text.</summary>
    public static class ShareSheet
    {
        public static readonly List<string> shared = new List<string>();

        public static void Share(string text)
        {
            shared.Add(text);
            Debug.Log("Share: " + text);
        }
    }
}
