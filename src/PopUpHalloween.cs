/*
 * Shows the Halloween event popup. Init wires the collect button to HalloweenManager.GetReward and
 * loads the background sprite from Resources. Each enable pushes the popup onto PopupManager's
 * stack and lets HalloweenManager refresh the UI.
 */
using UnityEngine;
using TapOrcUtility;
using UnityEngine.UI;
using GFramework;

public class PopUpHalloween : PopupBase 
{
    public Text mHalloweenDescriptionTxt;
    public Text mNumCurrentCandyTxt;
    public Text mTimeLeftTtx;
    public Button mCollectRewardBtn;
    public UIPopupHalloweenElement[] mUIElements;
    public Image mBGImage;

    public void Init()
    {
        // Clearing listeners first keeps repeated Init calls from stacking handlers.
        mCollectRewardBtn.onClick.RemoveAllListeners();
        mCollectRewardBtn.onClick.AddListener(() => 
        {
            Singleton<HalloweenManager>.instance.GetReward();
        });

        mBGImage.sprite = Resources.Load<Sprite>("Map/halloween/1/background");
    }

    public void OnHalloweenBtn()
    {
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
        Singleton<HalloweenManager>.instance.RefreshUI();
    }
}
