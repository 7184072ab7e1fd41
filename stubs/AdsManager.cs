// Stand-in for the ad network: shows nothing, prints one line of what it would show.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void HideBanner() => Console.WriteLine("Ads: banner hidden");
    public void ShowBannerAtTop() => Console.WriteLine("Ads: banner at top");
    public void ShowBannerAtBottom() => Console.WriteLine("Ads: banner at bottom");
    public void ShowInterstitial() => Console.WriteLine("Ads: interstitial");
    public void Rewardedvideo() => Console.WriteLine("Ads: rewarded video");
    public void LevelCompleteee() => Console.WriteLine("Ads: level complete ad");
    public void LevelFailleddd() => Console.WriteLine("Ads: level failed ad");
    public void LevelPauseddd() => Console.WriteLine("Ads: level paused ad");
    public void LevelQuittt() => Console.WriteLine("Ads: quit ad");
}
