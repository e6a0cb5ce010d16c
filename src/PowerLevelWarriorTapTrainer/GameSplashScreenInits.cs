using UnityEngine;
using Facebook.Unity;

namespace PowerLevelWarriorTapTrainer
{
    public class GameSplashScreenInits : MonoBehaviour
    {
        private void Awake()
        {
            // Platform services and ads are started before anything else on the splash screen.
            GooglePlay.GPGActivate();
            AdsController.Initialize("YOUR_ADS_APP_KEY");

            // Setting the framerate to a most optimized reader
            Application.targetFrameRate = 60;

            TelviRio.Settings.Resoulution.InitializeByWidth();

            TelviRio.Settings.Quality.Initialize();

            // Setting the targeted framerate based on the cache saved
            TelviRio.Settings.FrameRate.Initialize();

            // FB.Init runs only once per app session; re-entering this scene just logs an app
            // activation.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }

        void InitCallback()
        {
            if (FB.IsInitialized)
            {
                // Signal an app activation App Event
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        void OnHideUnity(bool isGameShown)
        {
            // Freezes game time while the Facebook overlay hides the game and resumes it at normal
            // speed afterwards.
            if (!isGameShown)
            {
                // Pause the game - we will need to hide
                Time.timeScale = 0;
            }
            else
            {
                // Resume the game - we're getting focus again
                Time.timeScale = 1;
            }
        }
    }
}
