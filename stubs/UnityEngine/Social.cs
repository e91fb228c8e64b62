// Stand-in for Unity's Social API (sign-in, leaderboards, achievements), written for this project
// from how src calls it; not Unity's code. The player signs in on this machine (signed out again
// at each launch, see PlayGamesPlatform), and what is reported is kept, logged and shown by the
// Show*UI calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        // Leaderboard id -> best score reported, achievement id -> highest progress reported.
        internal static readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();

        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ??= new LocalPlatform(); }
            set { active = value; }
        }

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) =>
            Active.ReportScore(score, board, callback);

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The one player of this machine; signing in always succeeds.
    public class LocalUser : ILocalUser
    {
        internal static bool SignedIn;

        public bool authenticated => SignedIn;

        public void Authenticate(Action<bool> callback)
        {
            SignedIn = true;
            Debug.Log("Social: signed in on this machine");
            if (callback != null)
                callback(true);
        }
    }

    // The sign-in stand-in: keeps reported scores and progress in Social's dictionaries.
    public class LocalPlatform : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        protected virtual string Name => "Social";

        public ILocalUser localUser => user;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Report(Social.AchievementProgress, achievementID, progress, "achievement " + achievementID + " progress " + progress, callback);

        public void ReportScore(long score, string board, Action<bool> callback) =>
            Report(Social.BestScores, board, score, "score " + score + " reported to " + board, callback);

        // Keeps the highest value reported for an id while signed in.
        void Report<T>(Dictionary<string, T> kept, string id, T value, string what, Action<bool> callback) where T : IComparable<T>
        {
            bool ok = user.authenticated;
            if (ok && (!kept.TryGetValue(id, out T old) || value.CompareTo(old) > 0))
                kept[id] = value;
            Debug.Log(Name + ": " + (ok ? what : "not signed in, not kept: " + what));
            callback?.Invoke(ok);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log(Name + ": would show achievements: " + Describe(Social.AchievementProgress));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log(Name + ": would show leaderboards: " + Describe(Social.BestScores));
        }

        static string Describe<T>(Dictionary<string, T> values)
        {
            if (values.Count == 0)
                return "(none)";
            return string.Join(", ", values.Select(kv => kv.Key + " = " + kv.Value));
        }
    }
}
