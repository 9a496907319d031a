/*
 * Dungeon info popup. Opening it pushes it onto PopupManager's stack and has DungeonManager
 * refresh its contents. While it is active, each frame rewrites the time-left label from
 * DungeonManager.GetTimeLeft.
 */
using UnityEngine;
using GFramework;
using TapOrcUtility;
using UnityEngine.UI;

public class PopUpInfoDungeon : PopupBase
{
    public UIDungeonInfo[] mRewardUI;
    public Button mFightBtn;

    public Sprite mBGOpenDaySpr;
    public Sprite mBGCloseDaySpr;

    public Sprite mCompleteSpr;
    public Sprite mFightSpr;

    public Text mDayText;
    public Text mTimeText;
    public Text mBtnChooseModeTxt;

	public GameObject mNewIcon;

    public void OnDungeonBtn()
    {
        gameObject.SetActive(true);
    }

    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);

        Singleton<DungeonManager>.instance.RefreshUI();
    }

    void Update()
    {
        // Rebuilt every frame so the countdown stays current while the popup is open.
        mTimeText.text = "Time left: " + Utility.Float2TimeStr(Singleton<DungeonManager>.instance.GetTimeLeft(), true);
    }
}
