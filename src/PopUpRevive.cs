/*
 * Revive popup whose Update counts mReviveTimer down by the frame time and shows it as a time
 * string.
 */
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class PopUpRevive : PopupBase
{
    public Image    mHeroImage;
    public Text     mHeroNameTxt;
    public Text     mEnemyNameTxt;
    public Text     mDPSTxt;
    public Text     mTapDmgTxt;
    public Text     mCritChangeTxt;
    public Text     mGoldDropTxt;
    public Text     mDmgOnBossTxt;
    public Text     mReviveTimeTxt;
    public Text mDiamond2ReviveTxt;
    public Button mReviveBtn;
    public float mReviveTimer;


    void Update()
    {
        // Unity runs Update only while the object is active, so the countdown pauses while the
        // popup is hidden.
        mReviveTimer -= Time.deltaTime;
        mReviveTimeTxt.text = Utility.Float2TimeStr(mReviveTimer, true);
    }   

	public void OnBtnClose()
	{
		gameObject.SetActive(false);
	}
}
