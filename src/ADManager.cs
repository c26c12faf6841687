/*
 * Wraps rewarded video ads. ShowRewardedVideo stores the reward, display and failure callbacks,
 * then asks Demo_RewardVideoAd to show an ad. OnVideoDisplay, OnVideoComplete and OnVideoFailed
 * each fire and clear their stored callback, and the last two preload the next ad. When no ad is
 * ready, OnShowAnNoRes sets videoLoadNeedShow and loads one, so OnAdLoadSuccess replays the stored
 * request once.
 */
using FenvaDex.Union;
using System;

public class ADManager
{

    public void PreLoadAd()
    {
        Singeton<Demo_RewardVideoAd>.Instance.FunctionDispatch("load_reward_ad_v");
    }

    Action videoRewardCb;
    Action videoDisPlayCb;
    Action videoFailedCb;
    public void ShowRewardedVideo(Action rewardCb, Action disPlayCb = null, Action failedCb = null)
    {
        if (!getIsNative())
        {
            rewardCb();
            return;
        }
        // The callbacks are kept in fields because the result arrives later through the On
        // methods, not as a return value.
        videoRewardCb = rewardCb;
        videoDisPlayCb = disPlayCb;
        videoFailedCb = failedCb;
        Singeton<Demo_RewardVideoAd>.Instance.FunctionDispatch("show_reward_ad");
    }

    /// <summary>
    /// 广告加载成功，自动拉起
    /// </summary>
    public void OnAdLoadSuccess()
    {
        if (videoLoadNeedShow)
        {
            ShowRewardedVideo(videoRewardCb, videoDisPlayCb, videoFailedCb);
        }
        // Cleared after every load success, so a later preload does not show an ad by itself.
        videoLoadNeedShow = false;
    }
    bool videoLoadNeedShow = false;
    public void OnShowAnNoRes()
    {
        videoLoadNeedShow = true;
        PreLoadAd();
    }
    public void OnVideoComplete()
    {
        videoRewardCb?.Invoke();
        // Both callbacks are cleared so a later event for the same ad cannot reward or report
        // failure a second time.
        videoFailedCb = null;
        videoRewardCb = null;
        PreLoadAd();
    }
    public void OnVideoDisplay()
    {
        videoDisPlayCb?.Invoke();
        videoDisPlayCb = null;
    }
    public void OnVideoFailed()
    {
        videoFailedCb?.Invoke();
        videoFailedCb = null;
        // The reward callback is also dropped, so a failed ad never grants the reward later.
        videoRewardCb = null;
        PreLoadAd();
    }
    public bool getIsNative()
    {
        return true;
    }

}
