// Stand-in for Heyzap's ads SDK: start and GDPR consent are recorded; interstitial and rewarded ads are fetched, shown to the display listener and used up.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        /// <summary>Start's flags are bits; this one asks for no option.</summary>
        public const int FLAG_NO_OPTIONS = 0;

        public static bool IsStarted { get; private set; }
        public static string PublisherId { get; private set; }
        /// <summary>Null until SetGdprConsent is called.</summary>
        public static bool? GdprConsent { get; private set; }

        public static void Start(string publisherId, int flags)
        {
            PublisherId = publisherId;
            IsStarted = true;
        }

        public static void SetGdprConsent(bool consent)
        {
            GdprConsent = consent;
        }

        /// <summary>The SDK's debugging screen for the ad networks; there are none here to list.</summary>
        public static void ShowMediationTestSuite()
        {
            Debug.Log("Heyzap mediation test suite: no ad networks are connected");
        }
    }

    /// <summary>
    /// What both ad kinds share: one ad can be held at a time; the listener hears "available" or
    /// "fetch_failed" on a fetch, and "show", the reward result for a rewarded ad, then "hide" on a show.
    /// </summary>
    internal sealed class AdUnit
    {
        public const string DefaultTag = "default";

        readonly bool rewarded;
        bool fetched;
        Action<string, string> listener;

        public AdUnit(bool rewarded) { this.rewarded = rewarded; }

        public bool IsAvailable { get { return fetched; } }

        public void SetListener(Action<string, string> value) { listener = value; }

        public void Fetch()
        {
            if (!HeyzapAds.IsStarted)
            {
                Notify("fetch_failed");
                return;
            }
            fetched = true;
            Notify("available");
        }

        public void Show()
        {
            if (!fetched)
            {
                Notify("failed");
                return;
            }
            // The ad is used up as it is displayed, so a fetch made from the listener loads the next one.
            fetched = false;
            Notify("show");
            if (rewarded) { Notify("incentivized_result_complete"); }
            Notify("hide");
        }

        void Notify(string state)
        {
            if (listener != null) { listener(state, DefaultTag); }
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly AdUnit unit = new AdUnit(false);

        public static void Fetch() { unit.Fetch(); }
        public static bool IsAvailable() { return unit.IsAvailable; }
        public static void Show() { unit.Show(); }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            unit.SetListener(listener == null ? null : new Action<string, string>(listener));
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        static readonly AdUnit unit = new AdUnit(true);

        public static void Fetch() { unit.Fetch(); }
        public static bool IsAvailable() { return unit.IsAvailable; }
        public static void Show() { unit.Show(); }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            unit.SetListener(listener == null ? null : new Action<string, string>(listener));
        }
    }
}
