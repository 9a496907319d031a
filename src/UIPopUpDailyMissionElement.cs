/*
 * One daily mission row. Start binds its reward button to GetReward, which passes this row's
 * IDMission to the daily-mission manager held by PopupManager; the other fields are display
 * references.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;
using TapOrcUtility;

public class UIPopUpDailyMissionElement : MonoBehaviour
{
	/// <summary>
	/// Set per row; it decides which mission a click claims.
	/// </summary>
	public int IDMission;
	public Button mRewardBtn;
	public Image mRewardBtnImage;
	public Text mTxtValueName;
	public Text mTxtPerMission;
	public Text mTxtValueReward;
	public GameObject objIconCheck;

    public Transform PosDiamondIcon;
    public GameObject ImageAlpha;

    void Start()
    {
        // Cleared first so each click triggers a single GetReward.
        mRewardBtn.onClick.RemoveAllListeners();
        mRewardBtn.onClick.AddListener(() =>
        {
            GetReward();
        });
    }

    void GetReward()
    {
        SingletonMono<PopupManager>.instance.popUpDailyMissionManager.GetReward(IDMission);
    }


}
