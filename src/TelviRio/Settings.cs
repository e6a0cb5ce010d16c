using System.Collections.Generic;
using UnityEngine;

namespace TelviRio
{
    public static class Settings
    {
        /* Audio Settings
         * 
         * Controls general volume levels of the audio settings. Can be applied throughout the whole project.
         */
        public static class Audio
        {
            private static string _dataIDMusicVolume = "Music Volume";
            public static float musicVolume
            {
                get
                {
                    // Falls back to full volume when no value has been saved yet, so a fresh
                    // install starts at 1.0.
                    float volume;
                    if (PlayerPrefs.HasKey(_dataIDMusicVolume))
                    {
                        volume = PlayerPrefs.GetFloat(_dataIDMusicVolume);
                    }
                    else
                    {
                        volume = 1.0f;
                    }
                    return volume;
                }
                set
                {
                    // Only writes the value; nothing here clamps it or calls PlayerPrefs.Save, so
                    // range checks and flushing are up to the caller.
                    PlayerPrefs.SetFloat(_dataIDMusicVolume, value);
                }
            }

            private static string _dataIDSfxVolume = "SFX Volume";
            public static float sfxVolume
            {
                get
                {
                    // Same rule as music volume: a missing key reads as 1.0 rather than the
                    // PlayerPrefs default of 0.
                    float volume;
                    if (PlayerPrefs.HasKey(_dataIDSfxVolume))
                    {
                        volume = PlayerPrefs.GetFloat(_dataIDSfxVolume);
                    }
                    else
                    {
                        volume = 1.0f;
                    }
                    return volume;
                }
                set
                {
                    PlayerPrefs.SetFloat(_dataIDSfxVolume, value);
                }
            }
        }

        /* Frame Rate Settings
         * 
         * This static class controls the FPS of the game and saves it in the player preferences.
         */
        public static class FrameRate
        {
            /// <summary>
            /// Holds the last applied target; it only matches Application.targetFrameRate after
            /// Initialize or TargetFPS has run.
            /// </summary>
            public static int currenFrameRate;
            private static string _dataID = "Target FPS";

            /* Sets the target FPS */
            public static void TargetFPS(int newTargetFPS)
            {
                // Applies the rate right away and then persists it, so the next Initialize
                // restores the same value.
                currenFrameRate = newTargetFPS;
                Application.targetFrameRate = currenFrameRate;

                Save();
            }

            /* Initializes the stored FPS from the player preferences if it does not exist then it will 
             * set the FPS to a 30 frame default.
             */
            public static void Initialize()
            {
                if (PlayerPrefs.HasKey(_dataID))
                {
                    currenFrameRate = PlayerPrefs.GetInt(_dataID);                
                }
                else
                {
                    // With no saved value the game runs at 30 FPS.
                    currenFrameRate = 30;
                }

                Application.targetFrameRate = currenFrameRate;
            }

            /* Saves the current FPS to the player preferences */
            public static void Save()
            {
                PlayerPrefs.SetInt(_dataID, currenFrameRate);
            }
        }

        /* Resolution Settings
         * 
         * Uses player preference to load and save screen resolution.
         */
        public static class Resoulution
        {
            public static List<ResolutionOption> resolutionOptions = new List<ResolutionOption>();
            public static float deviceScreenWidth;
            public static float deviceScreenHeight;

            public static float currentScreenWidth;
            public static float currentScreenHeight;

            /// <summary>
            /// Width over height of the current size, e.g. 1920 by 1080 gives about 1.78; this
            /// divides by zero if the height is still 0.
            /// </summary>
            public static float screenRatio { get{ return currentScreenWidth/currentScreenHeight; } }

            private static string _dataIDScreenWidth = "Screen Width";
            private static string _dataIDScreenHeight = "Screen Height";

            /** Initializes the device resolution settings and resizes the screen by set width 
            * if there is no saved data.
            */
            public static void InitializeByWidth()
            {
                // The device size has to be read before the options are filtered, because the
                // filter compares each option against deviceScreenWidth.
                GetDeviceResolution();

                SetupResolutionOptions();

                if (PlayerPrefs.HasKey(_dataIDScreenWidth) == true)
                {
                    float settingsResolutionWidth = PlayerPrefs.GetInt(_dataIDScreenWidth);

                    // If the saved width matches no remaining option, nothing is resized and the
                    // screen keeps its device size.
                    foreach(ResolutionOption resolution in resolutionOptions)
                    {
                        if(settingsResolutionWidth == resolution.resolutionValue)
                        {
                            ResizeByWidth((int)resolution.resolutionValue);
                            break;
                        }
                    }
                }
                else
                {
                    // The last entry is the largest option that still fits the device width; this
                    // throws if the device is narrower than 480, since the list is then empty.
                    ResizeByWidth((int)resolutionOptions[resolutionOptions.Count -1].resolutionValue);
                }
            }

            /** Initializes the device resolution settings and resizes the screen by set height 
            * if there is no saved data.
            */
            public static void InitializeByHeight()
            {
                GetDeviceResolution();

                SetupResolutionOptions();
                resolutionOptions.RemoveAll(option => option.resolutionValue > deviceScreenHeight);

                if (PlayerPrefs.HasKey(_dataIDScreenHeight) == true)
                {
                    // Read into a float so it compares directly with resolutionValue.
                    float resolutionHeight = PlayerPrefs.GetInt(_dataIDScreenHeight);

                    foreach(ResolutionOption resolution in resolutionOptions)
                    {
                        if(resolutionHeight == resolution.resolutionValue)
                        {
                            ResizeByHeight((int)resolution.resolutionValue);
                            break;
                        }
                    }
                }
                else
                {
                    // Uses the largest remaining option, which fits both the device width and
                    // height.
                    ResizeByHeight((int)resolutionOptions[resolutionOptions.Count - 1].resolutionValue);
                }
            }

            /** Gets the width and height of the device and sets it as the device resolution
            * as well as the current resolution.
            */
            private static void GetDeviceResolution()
            {
                deviceScreenWidth = Screen.width;
                deviceScreenHeight = Screen.height;

                currentScreenWidth = deviceScreenWidth;
                currentScreenHeight = deviceScreenHeight;
            }

            /// <summary>
            /// Rebuilds the list on every call and keeps only options no wider than the device,
            /// e.g. a 1280-wide device keeps 480p and 720p.
            /// </summary>
            private static void SetupResolutionOptions()
            {
                resolutionOptions = new List<ResolutionOption>();

                resolutionOptions.Add(new ResolutionOption("480p", 480));
                resolutionOptions.Add(new ResolutionOption("720p", 720));
                resolutionOptions.Add(new ResolutionOption("1080p", 1080));
                resolutionOptions.Add(new ResolutionOption("1440p", 1440));
                resolutionOptions.Add(new ResolutionOption("4K", 2160));

                List<ResolutionOption> options = new List<ResolutionOption>();

                foreach(ResolutionOption option in resolutionOptions)
                {
                    if(option.resolutionValue <= deviceScreenWidth)
                    {
                        options.Add(option);
                    }
                }

                resolutionOptions = options;
            }

            /// <summary>
            /// resolutionValue is a single pixel count, read as a width or a height depending on
            /// which initializer uses it.
            /// </summary>
            public class ResolutionOption
            {
                public string ID;
                public float resolutionValue;

                public ResolutionOption(string newID, float newResolutionValue)
                {
                    ID = newID;
                    resolutionValue = newResolutionValue;
                }
            }

            /** Resizes the device resolution by a set Screen Height while 
             * maintaining the ratio.
            */
            public static void ResizeByHeight(int newScreenHeight)
            {
                Debug.Log("OldScreenWidth: " + (int)deviceScreenWidth +
                              "\nOldScreenHeight: " + (int)deviceScreenHeight);

                // Keeps the device aspect ratio, e.g. a 1920 by 1080 device resized to height 720
                // gives a width of 1280.
                float widthRatio = deviceScreenWidth / deviceScreenHeight;
                float screenHeight = newScreenHeight;
                float newScreenWidth = screenHeight * widthRatio;

                Debug.Log("NewScreenWidth: " + (int)newScreenWidth +
                              "\nNewScreenHeight: " + (int)screenHeight);

                currentScreenWidth = newScreenWidth;
                currentScreenHeight = screenHeight; 

                // Casting to int truncates, so an odd ratio can lose up to one pixel; the last
                // argument requests fullscreen.
                Screen.SetResolution((int)currentScreenWidth, (int)currentScreenHeight, true);
            }

            /** Resizes the device resolution by a set Screen Width while 
             * maintaining the ratio. 
            */
            public static void ResizeByWidth(int newScreenWidth)
            {
                Debug.Log("OldScreenWidth: " + (int)deviceScreenWidth +
                              "\nOldScreenHeight: " + (int)deviceScreenHeight);

                // Height per unit of width, e.g. a 2400 by 1080 device resized to width 720 gives
                // a height of 324.
                float heightRatio = deviceScreenHeight / deviceScreenWidth;
                float screenWidth = newScreenWidth;
                float newScreenHeight = screenWidth * heightRatio;

                Debug.Log("NewScreenWidth: " + (int)screenWidth +
                              "\nNewScreenHeight: " + (int)newScreenHeight);

                currentScreenWidth = screenWidth;
                currentScreenHeight = newScreenHeight; 

                Screen.SetResolution(
                    (int)currentScreenWidth, 
                    (int)currentScreenHeight, 
                    true);
            }

            /* Loads the screen resolution if it exist in the player preference, 
             * otherwise it sets the device resolution as the default.
            */
            public static void LoadResolutionData()
            {
                if (PlayerPrefs.HasKey(_dataIDScreenWidth) == true)
                {
                    currentScreenWidth = PlayerPrefs.GetInt(_dataIDScreenWidth);                    
                }
                else
                {
                    // Falls back to the monitor's current resolution, which can differ from the
                    // window size that GetDeviceResolution reads.
                    currentScreenWidth = Screen.currentResolution.width;
                }

                if (PlayerPrefs.HasKey(_dataIDScreenHeight) == true)
                {
                    currentScreenHeight = PlayerPrefs.GetInt(_dataIDScreenHeight);
                }
                else
                {
                    currentScreenHeight = Screen.currentResolution.height;
                }
            }

            /* Saves the current screen resolution to the player preference */
            public static void SaveResolutionData()
            {
                // Both values are truncated to int, which is the type the initializers read back.
                PlayerPrefs.SetInt(_dataIDScreenWidth, (int)currentScreenWidth);
                PlayerPrefs.SetInt(_dataIDScreenHeight, (int)currentScreenHeight);
            }
        }

        /* Quality Settings
         * 
         * Uses player preferences to save and load quality settings.
         */
        public static class Quality
        {
            public static List<QualityOption> qualityOptions;

            /// <summary>
            /// The indices are expected to line up with the project's quality levels in
            /// QualitySettings.
            /// </summary>
            private static void SetupQualityOptions()
            {
                qualityOptions = new List<QualityOption>();

                qualityOptions.Add(new QualityOption("Low", 0));
                qualityOptions.Add(new QualityOption("Normal", 1));
                qualityOptions.Add(new QualityOption("High", 2));
            }

            public class QualityOption
            {
                public string ID;
                public int levelIndex;

                public QualityOption(string newID, int newLevelIndex)
                {
                    ID = newID;
                    levelIndex = newLevelIndex;
                }
            }

            private static string _dataIDQualityLevel = "Quality Level";

            /// <summary>
            /// Applies the saved level, or keeps the current level when none has been saved.
            /// </summary>
            public static void Initialize()
            {
                QualitySettings.SetQualityLevel(GetLevel());
            }

            /* Sets the quality level of the game based on the index value. **/
            public static void SetLevel(int level)
            {
                // Persists the level before applying it; an index outside the configured levels is
                // passed through unchecked.
                PlayerPrefs.SetInt(_dataIDQualityLevel, level);
                QualitySettings.SetQualityLevel(level);
            }

            /* Gets the quality level from the player preferences whic the index 
             * value representing the quality level. Defaults to the current quality
             * level if there is no saved data.
             */
            public static int GetLevel()
            {
                int level = QualitySettings.GetQualityLevel(); // set default quality level

                if (PlayerPrefs.HasKey(_dataIDQualityLevel))
                {
                    level = PlayerPrefs.GetInt(_dataIDQualityLevel);
                }

                return level;
            }
        }
    }
}
