/*
 * Builds a one-line summary of the player's state (active character, formatted highscore, total
 * game time) and sends it to Google Analytics as an app-view hit over a plain GET request. Start
 * caches device and app details that LogScreen places into every request, so Start must have run
 * before Analyze or LogScreen.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class Analytics : MonoBehaviour
    {
        public static Analytics instance;
        private string screenRes;
        private string clientID;
        public string propertyID, bundleID, appName, appVersion;
        private string currentSceneName;
        private string trackingInfo;

        private void Start()
        {
            // Unity's bool conversion of an object is false for null or destroyed objects, so the
            // first instance to start becomes the shared one.
            if(instance == false)
            {
                instance = this;
            }
            screenRes = Screen.width + "x" + Screen.height;
            clientID = SystemInfo.deviceUniqueIdentifier;
            appName = Application.productName;
            bundleID = Application.identifier;
            appVersion = Application.version;
        }

        public void Analyze()
        {
            trackingInfo = GameManager.instance.dataManager.activeCharacterID;
            trackingInfo = trackingInfo + " | " + StringDataParsers.FormatByThousand(GameManager.instance.dataManager.scoreData.highscore);
            trackingInfo = trackingInfo + " | " + ParseToTime(GameManager.instance.dataManager.gameTime);
            LogScreen(trackingInfo);
        }
        public void LogScreen(string info)
        {
            // The text is URL-escaped because it is joined directly into the query string, where
            // its pipes and spaces would otherwise break the request.
            info = WWW.EscapeURL(info);
            string request = "http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview&sr=" + screenRes +
                        "&an=" + WWW.EscapeURL(appName) +
                        "&a=448166238" +
                        "&tid=" + propertyID +
                        "&aid=" + bundleID +
                        "&cid=" + WWW.EscapeURL(clientID) +
                        "&_u=.sB&av=" + appVersion +
                        "&_v=ma1b3&cd=" + info +
                        "&qt=2500&z=185";
            WWW webRequest = new WWW(request);
        }

        public static string ParseToTime(float value)
        {
            // Hours are computed apart from the TimeSpan so they keep counting past 24: 3725.9
            // seconds truncates to 3725, giving "02:05" and hour 1, so "1:02:05"; 90000 seconds
            // gives "25:00:00".
            TimeSpan t = TimeSpan.FromSeconds((int)value);

            string answer = string.Format("{0:D2}:{1:D2}",
                            t.Minutes,
                            t.Seconds);
            float hour = (long)(value/3600.00f);
            return "" + hour + ":" + answer;
        }
    }
}
