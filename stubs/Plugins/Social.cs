// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), used to run the
// game's scripts off the engine. Every call is handed to Social.Active; until a platform is activated
// that is Unity's local platform, on which sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    // The platform active before any other is: nobody can sign in, so every call fails.
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser => user;
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(null);
        public void ShowAchievementsUI() => Debug.Log("Social: ShowAchievementsUI (local platform, nobody signed in)");
        public void ShowLeaderboardUI() => Debug.Log("Social: ShowLeaderboardUI (local platform, nobody signed in)");

        class LocalUser : ILocalUser
        {
            public string id => "";
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Every engine reset puts a fresh local platform back, so a platform set during one run
        /// does not carry into the next. Unity's Social has no such reset and keeps whatever Active
        /// was last given.
        /// </summary>
        static Social() { EngineLoop.Resetting += () => Active = new Local(); }

        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
