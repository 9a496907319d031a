/*
 * Holiday event popup. Once Init has bound it, its collect button asks NoelManager for the reward.
 * Each enable pushes the popup on the stack and has NoelManager refresh the UI.
 */
using DG.Tweening;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class PopupNoel : PopupBase
{
    public Text     mNoelDescriptionTxt;
    public Text   mNumCurrentCandyTxt;
    public Text   mTimeLeftTtx;
    public Button mCollectRewardBtn;
    public UIPopupHalloweenElement[]    mUIElements;
    public Image mBGImage;

    public void Init()
    {
        mCollectRewardBtn.onClick.RemoveAllListeners();
        mCollectRewardBtn.onClick.AddListener(() => { Singleton<NoelManager>.instance.GetReward(); });
    }

    private void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
        Singleton<NoelManager>.instance.RefreshUI();
    }
}
