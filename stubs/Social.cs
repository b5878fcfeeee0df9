// Stand-in for Unity's Social API and the Google Play Games plug-in: a local player signs in;
// scores, achievement progress and saved games are kept in local files beside PlayerPrefs; the
// leaderboard and achievements "UIs" print what is stored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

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
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static ISocialPlatform active;
        static Social() { Engine.StaticResets.Add(() => active = null); }

        /// <summary>Until a platform is activated, nobody can sign in.</summary>
        class NoPlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
            public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
            public void ShowLeaderboardUI() { }
            public void ShowAchievementsUI() { }
        }

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new NoPlatform()); }
            set { active = value; }
        }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }
    public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }

    public interface ISavedGameMetadata { string Filename { get; } }

    public struct SavedGameMetadataUpdate
    {
        public class Builder { public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); } }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    using UnityEngine;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser, ISavedGameClient
    {
        public static bool DebugLogEnabled;
        static PlayGamesPlatform instance;
        static PlayGamesPlatform() { Engine.StaticResets.Add(() => instance = null); }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        bool signedIn;

        /// <summary>
        /// The configuration is ignored here; the real plug-in keeps it for sign-in.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        static string Store(string what)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath));
            return Path.Combine(dir, Path.GetFileNameWithoutExtension(PlayerPrefs.FilePath) + ".playgames." + what);
        }

        static Dictionary<string, string> Read(string what)
        {
            string file = Store(what);
            var d = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) d[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return d;
        }

        static void Write(string what, string key, string value)
        {
            Dictionary<string, string> d = Read(what);
            d[key] = value;
            File.WriteAllLines(Store(what), d.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "\t" + p.Value));
        }

        public ILocalUser localUser => this;
        public bool authenticated => signedIn;
        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once in this stub, whereas the real plug-in can show a
            // sign-in flow and report failure.
            signedIn = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The newest score replaces the stored one even when it is lower, whereas Play Games
            // leaderboards keep the player's best.
            if (signedIn) Write("scores", board, score.ToString());
            callback(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn) Write("achievements", achievementID, progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[Leaderboards]");
            foreach (var p in Read("scores")) Console.WriteLine("  " + p.Key + " " + p.Value);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[Achievements]");
            foreach (var p in Read("achievements")) Console.WriteLine("  " + p.Key + " " + p.Value + "%");
        }

        // ---- saved games ----

        public ISavedGameClient SavedGame => this;

        class Metadata : ISavedGameMetadata { public string Filename { get; set; } }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and conflict strategy are ignored and no file is touched; only the
            // sign-in state decides the status.
            callback(signedIn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError, new Metadata { Filename = filename });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn) { callback(SavedGameRequestStatus.AuthenticationError, metadata); return; }
            File.WriteAllBytes(Store("save." + metadata.Filename), updatedBinaryData);
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string file = Store("save." + metadata.Filename);
            if (!signedIn) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            else completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
        }
    }
}
