/*
 * Forwards game requests to show rewarded videos or interstitial ads to the platform ads model and
 * adds no logic of its own.
 */
using UnityEngine;

public class AdsController : thelab.mvc.Controller<App>
{
    private AdsModel _model { get { return app.model.Platform.Ads; } }

    #region Game API

    public void ShowRewardedAds()
    {
        _model.ShowRewardedVideo();
    }
    
    public void ShowInterstitial()
    {
        _model.ShowInterstitial();
    }

    #endregion
}
