/*
 * Keeps one analytics object alive across scene loads and sends screen-view hits by building a
 * query URL for the Google Analytics collect endpoint and requesting it. Start fills in screen
 * size, device identifier and build details, and Update tracks the active scene name. Analyze, or
 * a direct call to LogScreen, sends a hit.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TelviRio
{
    public class GoogleAnalytics : MonoBehaviour
    {
        public static GoogleAnalytics instance;

        string screenRes;
        string clientID;

        public string propertyID;

        public string bundleID;
        public string appName;
        public string appVersion;

        string currentSceneName;
        string trackingInfo;

        private void Awake()
        {
            // Any later copy, such as one in a reloaded scene, is destroyed at once, so instance
            // keeps pointing at the first.
            if (instance)
            {
                DestroyImmediate(gameObject);

            }
            else
            {
                DontDestroyOnLoad(gameObject);
                instance = this;
            }

        }

        // Use this for initialization
        void Start()
        {
            // Until Start runs, screenRes is null and a LogScreen call would send an empty sr
            // value. The build fields below replace any values set in the inspector.
            screenRes = Screen.width + "x" + Screen.height;
            clientID = SystemInfo.deviceUniqueIdentifier;

            //build info
            appName = Application.productName;
            bundleID = Application.identifier;
            appVersion = Application.version;

        }

        // Update is called once per frame
        void Update()
        {
            AnalyticsUpdate();

        }

        public virtual void AnalyticsUpdate()
        {
          // Only records the scene name when it changes; nothing is sent from here.
          if(currentSceneName != SceneManager.GetActiveScene().name)
          {
                currentSceneName = SceneManager.GetActiveScene().name;
          }
        }

        /// <summary>
        /// Override this fucntion for the analytic tracking system
        /// </summary>
        public virtual void Analyze()
        {
            trackingInfo = "Insert Tracking information";
            LogScreen(trackingInfo);
        }

        public void LogScreen(string info)
        {
            // info, appName and clientID are URL-escaped; propertyID, bundleID, appVersion and
            // screenRes go into the query as they are.
            info = WWW.EscapeURL(info);

            string url =
                "http://www.google-analytics.com/collect?v=1" + "&" +
                "ul=en-us" + "&" +  // language
                "t=appview" + "&" +  // hit type
                "sr=" + screenRes + "&" +
                "an=" + WWW.EscapeURL(appName) + "&" +
                "a=448166238" + "&" +
                "tid=" + propertyID + "&" + // Tracking id / Property id.
                "aid=" + bundleID + "&" + // App id, The package name or bundle id of the iOS or Android app.
                "cid=" + WWW.EscapeURL(clientID) + "&" +
                "_u=.sB" + "&" +
                "av=" + appVersion + "&" +
                "_v=ma1b3" + "&" +
                "cd=" + info + "&" +  // Screen name / content description.
                "qt=" + "2500" + "&" +
                "z=" + "185";


            // Creating the WWW object starts the GET request; the response is never read.
            WWW w = new WWW(url);

        }

    }
}
