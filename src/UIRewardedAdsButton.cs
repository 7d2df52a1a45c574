/*
 * Labels a rewarded-ad button with the coin reward, formatted as "+N" on Start. Pressing the
 * button asks the ads controller for a video.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardedAdsButton : thelab.mvc.View<App>
{
    public Text RewardText;

    void Start()
    {
        Initialize();
    } 

    public void Initialize()
    {
        var reward = app.model.Platform.Ads.GetRewardCoinsCount();
        RewardText.text = string.Format("+{0}", reward);
    }

    public void ShowAds()
    {
        app.controller.Platform.Ads.ShowRewardedAds();
    }
}
