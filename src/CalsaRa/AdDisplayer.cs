/*
 * Keeps one persistent object that wraps the EasyMobile Advertising API: it checks whether ads are
 * ready or removed, shows interstitial and rewarded ads, and grants rewards. ShowRewardedAd stores
 * a reward kind in a field, and the completion handler reads it later to double the score, enable
 * a swap or add a discard in GameSettings.settings. Handlers are attached in OnEnable and detached
 * in OnDisable, so rewards are granted only while the component is enabled.
 */
namespace CalsaRa{
using UnityEngine;
using EasyMobile;

public class AdDisplayer : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static AdDisplayer Instance;
    bool isReady = false;
    bool isRemoved = false;

    string type;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public bool CanShowInterstitialAd()
    {
        return Advertising.IsInterstitialAdReady();
    }

    public bool isAdRemoved()
    {
        return Advertising.IsAdRemoved();
    }
    
    public bool CanShowRewardedAd()
    {
        return Advertising.IsRewardedAdReady();
    }

    public void ShowRewardedAd(string typeAd)
    {   
        // The kind is stored before the readiness check, so it changes even when no ad is shown.
        type = typeAd;
        if(CanShowRewardedAd())
        {
            Advertising.ShowRewardedAd();
        }
    }

    void OnEnable()
    {
        // Subscribe to rewarded ad events.
        Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
        Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;

        // Subscribe to interstitial ad events.
        Advertising.InterstitialAdCompleted += InterstitialAdCompletedHandler;

        // Subscribe to the event fired when ads are removed
        Advertising.AdsRemoved += AdsRemovedHandler;

    }

    void OnDisable()
    {
        // Unsubscribe from rewarded ad events.
        Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
        Advertising.RewardedAdSkipped -= RewardedAdSkippedHandler;

        // Unsubscribe from interstitial ad events.
        Advertising.InterstitialAdCompleted -= InterstitialAdCompletedHandler;

        // Unsubscribe from the event fired when ads are removed
        Advertising.AdsRemoved -= AdsRemovedHandler;
    }

    void RewardedAdCompletedHandler(RewardedAdNetwork network, AdLocation location)
    {
        switch (type)
        {
            // Doubles the current score, then writes that value over both the day's and the
            // all-time high score and reports it to the leaderboard. For example, currscore 300
            // becomes 600, and both highs become 600 whatever they were before.
            case "double":
            Debug.Log("Current Score: "+GameSettings.settings.currscore);
            Debug.Log("High Score: "+GameSettings.settings.highscore);
            Debug.Log("Today High Score: "+GameSettings.settings.todayshigh);
            PlayerPrefs.SetInt("rewarded",1);
            GameSettings.settings.currscore *= 2;
            GameSettings.settings.todayshigh = GameSettings.settings.currscore;
            GameSettings.settings.highscore = GameSettings.settings.currscore;
            Debug.Log("Current Score 2x: "+GameSettings.settings.currscore);
            Debug.Log("High Score 2x: "+GameSettings.settings.highscore);
            Debug.Log("Today High Score 2x: "+GameSettings.settings.todayshigh);
            Debug.Log("Rewarded\tad\thas\tcompleted.\tThe\tuser\tshould\tbe\trewarded\tnow.");
            ScoreReporter.Instance.ReportScore((int)GameSettings.settings.highscore,"leaderboard_orb_2048__best_score");
            break;

            case "swap":
            GameSettings.settings.swap = true;
            break;

            case "discard":
            GameSettings.settings.discard ++;
            break;

            // Any other kind, including null when ShowRewardedAd was never called, only logs an
            // error.
            default:
            Debug.Log("Ads type error");
            break;
        }
        
    }

    void RewardedAdSkippedHandler(RewardedAdNetwork network, AdLocation location)
    {
        Debug.Log("Rewarded\tad\twas\tskipped.\tThe\tuser\tshould\tNOT\tbe\trewarded.");

    }

    public void ShowInterstitialAd()
    {
        Debug.Log("ShowInterstitialAd");
        // Interstitials are skipped when none is loaded or when ads have been removed.
        if(CanShowInterstitialAd() && !isAdRemoved())
        {
            Advertising.ShowInterstitialAd();
        }
    }

    void InterstitialAdCompletedHandler(InterstitialAdNetwork network, AdLocation location)
    {
        Debug.Log("Interstitial\tad has been closed.");
    }

    public void RemoveAds()
    {
        Advertising.RemoveAds();
    }

    void AdsRemovedHandler()
    {
        Debug.Log("Ads were removed.");
        // The handler detaches itself after the first removal, so later removals are not logged
        // until OnEnable attaches it again.
        Advertising.AdsRemoved -= AdsRemovedHandler;
    }

    public void RestoreAds()
    {
        Advertising.ResetRemoveAds();
    }
}
}
