/*
 * Connects to Google Play Games, submits the highscore to a leaderboard and moves the save file
 * between local storage and the cloud. GPGActivate must run first, then GPGAuthenticate, whose
 * result in isConnected gates the later leaderboard and cloud calls. Saving and loading share one
 * open step: each sets isSaving and opens the file named by the data manager, and
 * OnSavedGameOpened reads isSaving to hand the opened file to the commit or the read path.
 * Progress is reported only through the shared statusText string.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using TelviRio;



namespace PowerLevelWarriorTapTrainer
{
    public class GooglePlay
    {
        public delegate void GPGDelegate();

        //Variables for GPG
        public static bool isConnected = false;
        /// <summary>
        /// Chooses the branch in OnSavedGameOpened: true sends the opened file to the commit path,
        /// false to the read path; it is set before each open call and not reset afterwards.
        /// </summary>
        public static bool isSaving = false;
        /// <summary>
        /// Holds only the most recent message, since each step overwrites it, including with empty
        /// text after leaderboard calls.
        /// </summary>
        public static string statusText = string.Empty;

        // Cloud storage
        static Action<bool> ProcessCloudDataAction;
        static Action<bool> saveGameTransfer;
        static Action<SelectUIStatus, ISavedGameMetadata> conflictResolution;
        static Action<SavedGameRequestStatus, ISavedGameMetadata> resolveConflict;
        static Action<SavedGameRequestStatus, ISavedGameMetadata> savedGameClicked = null;
        static Action<SavedGameRequestStatus, ISavedGameMetadata> savedGameOpened = null;
        static Action<SavedGameRequestStatus, byte[]> savedGameLoaded = null;

        // Initialize Google Play Game Services
        public static void GPGActivate()
        {
            // Saved games are enabled here because the cloud methods go through the SavedGame
            // client of this platform.
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
             .EnableSavedGames()
             .Build();

            // The configuration is installed before Activate makes Play Games the active Social
            // platform, which the casts of Social.Active to PlayGamesPlatform in the cloud methods
            // rely on.
            PlayGamesPlatform.InitializeInstance(config);
            // Start
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        // Google Play Connection START-------------------------------------------------------------------
        public static void GPGAuthenticate()
        {
            statusText = "Please Wait...";
            // The callback runs when sign-in finishes, so until then isConnected keeps its
            // previous value and statusText shows the wait message.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    isConnected = true;
                    statusText = "Login Success";
                }
                else
                {
                    isConnected = false;
                    statusText = "ERROR: Login Failed";
                }
            });
        }

        // Display Leader Board
        public static void ShowLeaderboard()
        {   if(isConnected)
            {
                // The current highscore is reported before the board opens so the shown ranking
                // includes it; UpdateScore checks isConnected again.
                UpdateScore("YOUR_LEADERBOARD_ID", GameManager.instance.dataManager.scoreData.highscore);
                PlayGamesPlatform.Instance.ShowLeaderboardUI();
            }  
            else
            {
                statusText = "";
            }         
        }

        // Submit scores to leaderboard
        public static void UpdateScore(string leaderboardID , long value)
        {
            if(isConnected)
            {
                // Both outcomes clear statusText, so a failed report shows no message.
                Social.ReportScore(value, leaderboardID, (bool success) =>
                {
                    if (success)
                    {
                        statusText = "";
                    }
                    else
                    {
                        statusText = "";
                    }
                });
            }
        }
        // Google Play Connectivity Stop--------------------------------------------------------------------


        // Google Play Cloud Saving

        // Bring up saved game selector functionality
        // Problem: there is only 1 save file regardless of the number of character player have
        // Which causes conflict if transfered
       
        public static void ShowCloudSavedGames()
        {
            // Lists at most five saves, hides the create-new option and lets the player delete
            // entries.
            uint maxShowGame = 5;
            bool allowAdd = false;
            bool allowDelete = true;
            PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI("Select saved game",
                    maxShowGame,
                    allowAdd,
                    allowDelete,
                    OnSavedGameSelected);
        }
        public static void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
        {
            if (status == SelectUIStatus.SavedGameSelected)
            {
            }
        }

        // Get local data, save game data to the cloud
        public static void SaveToCloud()
        {
            statusText = "Please wait...";
            if (isConnected)
            {
                // Marks save mode before opening, because the shared open callback has no other
                // way to tell a save from a load.
                isSaving = true;
                // Get filename
                string fileID = GameManager.instance.dataManager.saveFileName;
                // Open cloud data (file)
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(fileID, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
            }
            else
            {
                statusText = "GPG not connected. Failed to load from Cloud.";
            }
        }
        /// <summary>
        /// Runs from OnSavedGameOpened with the opened file: reads the local DataCollection,
        /// serializes it to bytes and commits it with a metadata update built with no fields set.
        /// </summary>
        public static void SaveToCloud(ISavedGameMetadata game)
        {
            // Convert local data to bytes
            DataCollection MainData = GameManager.instance.dataManager.dataSystem.LoadData();
            byte[] savedData = GameManager.instance.dataManager.dataSystem.GamedataToByte(MainData);

            // Push data to the cloud
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameDataWritten);
        }

        // Load data from the cloud
        public static void LoadFromCloud()
        {
            statusText = "Please wait...";
            if (isConnected)
            {
                // Marks load mode so OnSavedGameOpened reads the file instead of committing local
                // data over it.
                isSaving = false;
                // Get filename
                string fileID = GameManager.instance.dataManager.saveFileName;
                // Open cloud data (file)
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(fileID, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
            }
            else
            {
                statusText = "ERROR: Login required";
            }
        }
        /// <summary>
        /// Takes the file opened by OnSavedGameOpened; the bytes arrive in OnSavedGameDataRead.
        /// </summary>
        public static void LoadFromCloud(ISavedGameMetadata game)
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
        }

        // Gpg file open callback
        public static void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            statusText = "Please wait...";
            // On failure neither a read nor a commit starts, so the operation ends here with the
            // error status.
            if (status == SavedGameRequestStatus.Success)
            {
                if (isSaving == false)
                { // Load Mode
                    LoadFromCloud(game);
                }
                else
                { // Save Mode
                    SaveToCloud(game);
                }
                statusText = "Cloud save data located";
            }
            else
            {
                statusText = "ERROR: Failed to locate cloud save data";
            }
        }

        // Gpg data read callback
        public static void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] savedData)
        {
            statusText = "Please wait...";
            if (status == SavedGameRequestStatus.Success)
            {
                // A zero-length file is treated like a missing save, so local data is not
                // replaced.
                if (savedData.Length > 0)
                {
                    // Convert byte array to data
                    DataCollection cloudData = new DataCollection();
                    // The cloud copy is written to local storage first and then reloaded into
                    // the game.
                    cloudData = GameManager.instance.dataManager.dataSystem.GamedataFromByte(savedData);

                    // Write data to local applications
                    GameManager.instance.dataManager.dataSystem.SaveData(cloudData);
                    // Reload from local
                    GameManager.instance.dataManager.LoadData();
                    // Finish up
                    statusText = "Save data restored";
                }
                else
                {
                    statusText = "ERROR: No save data on the cloud found.";
                }
            }
            else
            {
                statusText = "ERROR: No save data on the cloud found.";
            }
        }

        // Gpg callback on data written
        public static void OnSavedGameDataWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            statusText = "Please wait...";
            // Success means the commit finished; local data is not changed on either branch.
            if (status == SavedGameRequestStatus.Success)
            {
                statusText = "Game data transfered to cloud.";
            }
            else
            {
                statusText = "ERROR: Failed to transfer save data to cloud!";
            }
        }
        // Cloud save stop-------------------------------------------------------------------------

    }
}
