// Stand-in for the Google Play Games plugin (GooglePlayGames, .BasicApi, .BasicApi.SavedGame), used to
// run the game's scripts off the engine. Sign-in succeeds as the machine's user until SignOut;
// achievements, scores and saved games are kept in memory. Sign-in and achievements answer at once;
// the saved-games calls answer through their callbacks on the next frame, as the plugin hands them
// back to the game; each fails while nobody is signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork = 1 }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    // SocialLogros names the strategy as SavedGame.ConflictResolutionStrategy: a using directive does not
    // bring in the namespace GooglePlayGames.BasicApi.SavedGame itself, so that name needs this type,
    // which the directive does bring in.
    public static class SavedGame
    {
        public enum ConflictResolutionStrategy { UseLongestPlaytime }
    }

    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }

    public enum SelectUIStatus { SavedGameSelected = 1, AuthenticationError = -3 }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            SavedGame.ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    public struct SavedGameMetadataUpdate
    {
        internal bool descriptionUpdated;
        internal string description;
        internal TimeSpan? playedTime;

        // The cover image is taken and dropped: nothing shows it.
        public struct Builder
        {
            bool descriptionUpdated;
            string description;
            TimeSpan? playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                descriptionUpdated = true;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) => this;

            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate
            {
                descriptionUpdated = descriptionUpdated, description = description, playedTime = playedTime
            };
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        static PlayGamesPlatform()
        {
            EngineLoop.Resetting += () => { instance = null; DebugLogEnabled = false; };
        }

        public static bool DebugLogEnabled { get; set; }

        // As the plugin does, Instance made before InitializeInstance takes the default configuration.
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        // A second call keeps the instance already made, as the plugin does.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance ??= new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal bool signedIn;
        readonly PlayGamesLocalUser user;
        readonly SavedGameStore savedGames;
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        PlayGamesPlatform()
        {
            user = new PlayGamesLocalUser(this);
            savedGames = new SavedGameStore(this);
        }

        public ILocalUser localUser => user;
        public ISavedGameClient SavedGame => savedGames;

        public void SignOut() => signedIn = false;

        // Progress never goes down; 100 or more completes the achievement.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
                achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback?.Invoke(signedIn);
        }

        // There is no catalogue of each achievement's total steps: a step counts as one percent.
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (signedIn)
                achievements[achievementID] = Math.Min(100, achievements.GetValueOrDefault(achievementID) + steps);
            callback?.Invoke(signedIn);
        }

        // Each leaderboard keeps its best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
                scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            callback?.Invoke(signedIn);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(signedIn
                ? achievements.Select(a => (IAchievement)new PlayGamesAchievement { id = a.Key, percentCompleted = a.Value }).ToArray()
                : null);
        }

        public void ShowAchievementsUI() => Debug.Log("PlayGamesPlatform: ShowAchievementsUI");
        public void ShowLeaderboardUI() => Debug.Log("PlayGamesPlatform: ShowLeaderboardUI");
        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("PlayGamesPlatform: ShowLeaderboardUI " + leaderboardId);
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        public string id => platform.signedIn ? Environment.UserName : "";
        public string Email => platform.signedIn ? Environment.UserName + "@localhost" : "";
        public bool authenticated => platform.signedIn;

        public void Authenticate(Action<bool> callback)
        {
            platform.signedIn = true;
            callback?.Invoke(true);
        }
    }

    class PlayGamesAchievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed => percentCompleted >= 100;
    }

    // A save: its name, and what the last commit wrote (data stays null until one does).
    class StandInSavedGame : ISavedGameMetadata
    {
        public string Filename { get; }
        internal byte[] data;
        internal string description;
        internal TimeSpan playedTime;

        internal StandInSavedGame(string filename) { Filename = filename; }
    }

    class SavedGameStore : ISavedGameClient
    {
        readonly PlayGamesPlatform platform;
        readonly Dictionary<string, StandInSavedGame> saves = new Dictionary<string, StandInSavedGame>();

        internal SavedGameStore(PlayGamesPlatform platform) { this.platform = platform; }

        StandInSavedGame Find(string filename) => saves.TryGetValue(filename, out var save) ? save : new StandInSavedGame(filename);

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            SavedGame.ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Scheduler.AddAnswer(() =>
            {
                if (platform.signedIn) callback(SavedGameRequestStatus.Success, Find(filename));
                else callback(SavedGameRequestStatus.AuthenticationError, null);
            });
        }

        // Stands for the player picking "new save" in the dialog: a save with no name yet.
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Debug.Log("PlayGamesPlatform: ShowSelectSavedGameUI \"" + uiTitle + "\"");
            Scheduler.AddAnswer(() =>
            {
                if (platform.signedIn) callback(SelectUIStatus.SavedGameSelected, new StandInSavedGame(""));
                else callback(SelectUIStatus.AuthenticationError, null);
            });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            byte[] data = (byte[])updatedBinaryData?.Clone();
            Scheduler.AddAnswer(() =>
            {
                if (!platform.signedIn)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                StandInSavedGame save = Find(metadata.Filename);
                save.data = data;
                if (updateForMetadata.descriptionUpdated) save.description = updateForMetadata.description;
                if (updateForMetadata.playedTime.HasValue) save.playedTime = updateForMetadata.playedTime.Value;
                saves[save.Filename] = save;
                callback(SavedGameRequestStatus.Success, save);
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Scheduler.AddAnswer(() =>
            {
                if (platform.signedIn) completedCallback(SavedGameRequestStatus.Success, (byte[])Find(metadata.Filename).data?.Clone());
                else completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            });
        }
    }
}
