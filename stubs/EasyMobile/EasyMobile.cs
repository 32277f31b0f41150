// Stand-in for EasyMobile's ads, native dialogs and game services: no ad network, device or
// leaderboard server. A rewarded or interstitial ad is always ready and completes when shown; the
// ad removal is kept in PlayerPrefs; an alert waits for the host to press one of its buttons; each
// leaderboard keeps its best score.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public enum RewardedAdNetwork { None }
    public enum InterstitialAdNetwork { None }

    public class AdLocation
    {
        public static readonly AdLocation Default = new AdLocation();
    }

    public static class Advertising
    {
        const string RemovedKey = "EM_REMOVE_ADS";

        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdSkipped;
        public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
        public static event Action AdsRemoved;

        public static bool IsRewardedAdReady() { return true; }
        public static bool IsInterstitialAdReady() { return true; }
        public static bool IsAdRemoved() { return PlayerPrefs.GetInt(RemovedKey) == 1; }

        public static void ShowRewardedAd()
        {
            Debug.Log("Rewarded ad shown");
            RewardedAdCompleted?.Invoke(RewardedAdNetwork.None, AdLocation.Default);
        }

        public static void ShowInterstitialAd()
        {
            Debug.Log("Interstitial ad shown");
            InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdLocation.Default);
        }

        public static void RemoveAds()
        {
            PlayerPrefs.SetInt(RemovedKey, 1);
            AdsRemoved?.Invoke();
        }

        public static void ResetRemoveAds() { PlayerPrefs.SetInt(RemovedKey, 0); }
    }

    public class MobileNativeAlert
    {
        /// <summary>The alert on screen, until one of its buttons is pressed.</summary>
        public static MobileNativeAlert current { get; private set; }

        public event Action<int> OnComplete;

        internal MobileNativeAlert() { current = this; }

        /// <summary>The host presses a button: 0 is the first.</summary>
        public void Press(int button)
        {
            current = null;
            OnComplete?.Invoke(button);
        }
    }

    public static class MobileNativeUI
    {
        public static MobileNativeAlert ShowTwoButtonAlert(string title, string message, string button1, string button2)
        {
            Debug.Log("Alert: " + title + " - " + message + " [0] " + button1 + " [1] " + button2);
            return new MobileNativeAlert();
        }
    }

    public static class GameServices
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        static GameServices() { EngineHost.cleared += best.Clear; }

        public static void ReportScore(long score, string leaderboardName)
        {
            if (!best.TryGetValue(leaderboardName, out long old) || score > old) best[leaderboardName] = score;
        }

        public static long BestScore(string leaderboardName)
        {
            return best.TryGetValue(leaderboardName, out long score) ? score : 0;
        }
    }
}
