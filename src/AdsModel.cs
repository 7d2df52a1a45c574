using System;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded video ads. No ad network is attached, so no ad gets ready unless
/// AdMob's flags are set; what is shown or not ready is logged.
/// </summary>
public class AdsModel : Model<App>
{
    [Serializable]
    public class AdMobState
    {
        public bool IsRewardableAdsReady;
        public bool IsInterstitialReady;
    }

    public AdMobState AdMob = new AdMobState();

    public event Action OnRewardedVideoStarted = () => { };
    public event Action OnRewardedVideoEnded = () => { };
    public event Action OnRewardedVideoSkipped = () => { };

    public int GetRewardCoinsCount()
    {
        return app.model.Data.Configuration.NewConfig.General.Shop.CoinsAdsReward;
    }

    /// <summary>
    /// Nothing is asked for once the ads have been disabled by a purchase.
    /// </summary>
    public void ShowInterstitial()
    {
        if (app.model.Data.Settings.AdsDisabled)
            return;

        if (!AdMob.IsInterstitialReady)
        {
            Debug.Log("No interstitial ad is ready");
            return;
        }

        AdMob.IsInterstitialReady = false;
        Debug.Log("Interstitial ad shown");
    }

    /// <summary>
    /// A ready video is watched to the end at once: the reward coins are added before
    /// OnRewardedVideoEnded, and the next video has to get ready again.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (!AdMob.IsRewardableAdsReady)
        {
            Debug.Log("No rewarded video is ready");
            return;
        }

        AdMob.IsRewardableAdsReady = false;
        OnRewardedVideoStarted();

        app.controller.Data.Currency.AddCoins(GetRewardCoinsCount());
        OnRewardedVideoEnded();
    }
}
