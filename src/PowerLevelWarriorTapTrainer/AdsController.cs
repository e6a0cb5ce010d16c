using System;
using UnityEngine;
using SimpleDebug;
using Heyzap;

namespace PowerLevelWarriorTapTrainer
{
    /// <summary>
    /// Static wrappers over Heyzap interstitial and rewarded ads; the instance method only lists
    /// the listener states.
    /// </summary>
    public class AdsController : MonoBehaviour
    {
        // Initialization
        public static void Initialize(string pubID)
        {
            // Consent is set before Start so the SDK starts with it already applied.
            HeyzapAds.SetGdprConsent(true);
            HeyzapAds.Start(pubID, HeyzapAds.FLAG_NO_OPTIONS);
        }

        // Test Suite
        public static void TestMediation()
        {
            HeyzapAds.ShowMediationTestSuite();
        }

        // INTERSTITIAL
        public static bool isInterstitialReady
        {
            get { return HZInterstitialAd.IsAvailable(); }
        }
        /// <summary>
        /// Fetches only when nothing is cached, so a listener passed while an ad is already
        /// available is not registered.
        /// </summary>
        public static void InterstitialFetch(HZInterstitialAd.AdDisplayListener listener = null)
        {
            if(!HZInterstitialAd.IsAvailable())
            {
                if(listener != null) { HZInterstitialAd.SetDisplayListener(listener); }
                HZInterstitialAd.Fetch();
            }            
        }
        public static void InterstitialShow(HZInterstitialAd.AdDisplayListener listener = null)
        {
            // Shows only after at least five recorded turns and with a loaded ad. The counter
            // resets only when an ad actually shows, so turns keep adding up otherwise.
            if (GetInterstitialTurn() >= 5 && HZInterstitialAd.IsAvailable())
            {
                if (listener != null) { HZInterstitialAd.SetDisplayListener(listener); }
                HZInterstitialAd.Show();
                ResetInterstitialTurn();
            }
        }
        public static void IncrementInterstitialTurn()
        {
            // The counter persists across sessions in PlayerPrefs; a missing key reads as 0.
            PlayerPrefs.SetInt("Ad Turn", PlayerPrefs.GetInt("Ad Turn") + 1);
        }
        public static int GetInterstitialTurn()
        {
            return PlayerPrefs.GetInt("Ad Turn");
        }
        public static void ResetInterstitialTurn()
        {
            PlayerPrefs.SetInt("Ad Turn", 0);
        }

        // REWARD VIDEO
        public static bool isRewardVideoReady
        {
            get { return HZIncentivizedAd.IsAvailable(); }
        }
        public static void RewardedVideoFetch(HZIncentivizedAd.AdDisplayListener listener = null)
        {
            if(!HZIncentivizedAd.IsAvailable())
            {
                if (listener != null) { HZIncentivizedAd.SetDisplayListener(listener); }
                HZIncentivizedAd.Fetch();
            }            
        }
        /// <summary>
        /// Does nothing if no ad is loaded; callers check isRewardVideoReady or fetch first.
        /// </summary>
        public static void RewardedVideoShow(HZIncentivizedAd.AdDisplayListener listener = null)
        {
            if(HZIncentivizedAd.IsAvailable())
            {
                if (listener != null) { HZIncentivizedAd.SetDisplayListener(listener); }
                HZIncentivizedAd.Show();
            }
            
        }

        /// <summary>
        /// Lists the state strings a display listener receives; every branch is empty.
        /// </summary>
        private void AdListnerExample(string adState, string adTag)
        {
            if (adState.Equals("show"))
            {
                // The ad has been shown successfully.
            }
            if (adState.Equals("hide"))
            {
                // The ad has been closed.
            }
            if (adState.Equals("click"))
            {
                // The ad has been clicked.
            }
            if (adState.Equals("failed"))
            {
                // The ad failed to show.
            }
            if (adState.Equals("available"))
            {
                // The ad is loaded and ready to be displayed.
            }
            if (adState.Equals("fetch_failed"))
            {
                // The ad failed to fetch.
            }
            if (adState.Equals("audio_starting"))
            {
                // The audio for this ad is about to start playing.
            }
            if (adState.Equals("audio_finished"))
            {
                // The audio for this ad has finished playing.
            }
            if (adState.Equals("incentivized_result_complete"))
            {
                // A user qualified for a reward by watching this ad.
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
                // A user did not qualify for a reward by watching this ad.
            }
        }
    }
}
