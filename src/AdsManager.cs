using System;
using GFramework;

/// <summary>
/// Plays rewarded videos and tells the caller how the video ended.
/// </summary>
public class AdsManager : SingletonMono<AdsManager>
{
    public enum AdsVideoEndError
    {
        None,
        NotReady,
        NotFinished,
    }

    public bool IsVideoAvaiable()
    {
        return RewardedVideo.IsReady();
    }

    public void ShowVideo(Action<AdsVideoEndError> onEnd)
    {
        if (!RewardedVideo.IsReady())
        {
            onEnd(AdsVideoEndError.NotReady);
            return;
        }
        RewardedVideo.Show(watched => onEnd(watched ? AdsVideoEndError.None : AdsVideoEndError.NotFinished));
    }
}
