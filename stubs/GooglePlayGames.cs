// Stand-in for Google Play Games: the platform behind Social (sign-in that succeeds, best score per leaderboard, leaderboards printed on standard output) and a saved-game client keeping named saves in memory for the run.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        /// <summary>The platform, made with a default configuration if InitializeInstance was not called first.</summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) { instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build()); }
                return instance;
            }
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);
        readonly SavedGameStore savedGames;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            savedGames = new SavedGameStore(this, configuration.SavedGamesEnabled);
        }

        /// <summary>Sets the configuration; once the platform exists it keeps the one it was made with.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance != null)
            {
                Log("already initialized; the new configuration is ignored");
                return;
            }
            instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>Makes this platform the one Social answers with.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public ISavedGameClient SavedGame { get { return savedGames; } }

        internal bool SignedIn { get { return user.authenticated; } }

        /// <summary>Keeps the higher of the reported score and the board's best; needs a signed-in player.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!SignedIn || string.IsNullOrEmpty(board))
            {
                Log("ReportScore refused: " + (SignedIn ? "no leaderboard id" : "not signed in"));
                callback?.Invoke(false);
                return;
            }
            if (!bestScores.TryGetValue(board, out long best) || score > best) { bestScores[board] = score; }
            Log("score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        /// <summary>Prints every leaderboard with its best score on standard output.</summary>
        public void ShowLeaderboardUI()
        {
            if (!SignedIn)
            {
                Debug.LogError("ShowLeaderboardUI needs a signed-in player");
                return;
            }
            if (bestScores.Count == 0) { Console.WriteLine("Leaderboards: no scores yet"); }
            foreach (KeyValuePair<string, long> board in bestScores)
            {
                Console.WriteLine("Leaderboard " + board.Key + ": best score " + board.Value);
            }
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled) { Debug.Log("[Play Games] " + message); }
        }
    }

    /// <summary>The player on this device; signing in always succeeds.</summary>
    internal sealed class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            PlayGamesPlatform.Log("player signed in");
            callback?.Invoke(true);
        }
    }

    /// <summary>
    /// Saves by name, kept for the run; each request is answered on the next frame. Opening gives open
    /// metadata for the name (a new name has no data until committed); a commit or read needs open
    /// metadata and a commit closes it; the chooser lists committed saves in the order they were first written.
    /// </summary>
    internal sealed class SavedGameStore : ISavedGameClient
    {
        sealed class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public bool IsOpen;
            public SavedGameStore Store;
        }

        readonly PlayGamesPlatform platform;
        readonly bool enabled;
        readonly List<string> order = new List<string>();
        readonly Dictionary<string, byte[]> saves = new Dictionary<string, byte[]>();

        public SavedGameStore(PlayGamesPlatform platform, bool enabled)
        {
            this.platform = platform;
            this.enabled = enabled;
        }

        SavedGameRequestStatus Check()
        {
            if (!enabled)
            {
                Debug.LogError("Saved games were not enabled in the Play Games configuration");
                return SavedGameRequestStatus.InternalError;
            }
            return platform.SignedIn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;
        }

        /// <summary>The callback, answering on the next frame with the values it is called with now.</summary>
        static Action<TStatus, TResult> NextFrame<TStatus, TResult>(Action<TStatus, TResult> callback)
        {
            return (status, result) => Engine.NextFrame(() => callback(status, result));
        }

        Metadata OpenMetadata(ISavedGameMetadata metadata)
        {
            Metadata own = metadata as Metadata;
            return own != null && own.Store == this && own.IsOpen ? own : null;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback = NextFrame(callback);
            // One copy per name lives here, so there is never a conflict to resolve.
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success && string.IsNullOrEmpty(filename)) { status = SavedGameRequestStatus.BadInputError; }
            PlayGamesPlatform.Log("open " + filename + ": " + status);
            callback(status, status == SavedGameRequestStatus.Success ? new Metadata { Filename = filename, IsOpen = true, Store = this } : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback = NextFrame(callback);
            SavedGameRequestStatus status = Check();
            Metadata open = OpenMetadata(metadata);
            if (status == SavedGameRequestStatus.Success && (open == null || updatedBinaryData == null)) { status = SavedGameRequestStatus.BadInputError; }
            if (status != SavedGameRequestStatus.Success)
            {
                callback(status, null);
                return;
            }
            if (!saves.ContainsKey(open.Filename)) { order.Add(open.Filename); }
            saves[open.Filename] = (byte[])updatedBinaryData.Clone();
            open.IsOpen = false;
            PlayGamesPlatform.Log("committed " + updatedBinaryData.Length + " bytes to " + open.Filename);
            callback(status, new Metadata { Filename = open.Filename, Store = this });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback = NextFrame(completedCallback);
            SavedGameRequestStatus status = Check();
            Metadata open = OpenMetadata(metadata);
            if (status == SavedGameRequestStatus.Success && open == null) { status = SavedGameRequestStatus.BadInputError; }
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            byte[] data;
            completedCallback(status, saves.TryGetValue(open.Filename, out data) ? (byte[])data.Clone() : new byte[0]);
        }

        /// <summary>The player's choice is the first save listed; with none to list, the chooser is closed.</summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            callback = NextFrame(callback);
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.AuthenticationError) { callback(SelectUIStatus.AuthenticationError, null); }
            else if (status != SavedGameRequestStatus.Success) { callback(SelectUIStatus.InternalError, null); }
            else if (order.Count == 0 || maxDisplayedSavedGames == 0) { callback(SelectUIStatus.UserClosedUI, null); }
            else { callback(SelectUIStatus.SavedGameSelected, new Metadata { Filename = order[0], Store = this }); }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = savedGames };
            }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public interface ISavedGameMetadata
    {
    }

    /// <summary>Changes to a save's metadata made with a commit; the project builds it empty, which changes nothing.</summary>
    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError,
        InternalError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError,
        InternalError
    }
}
