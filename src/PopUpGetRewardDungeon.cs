/*
 * Dungeon reward popup. The collect button and the back key both call OnRewardBtn, which claims
 * through DungeonManager.GetReward and then hides the popup.
 */
using UnityEngine;
using GFramework;
using UnityEngine.UI;

public class PopUpGetRewardDungeon : PopupBase 
{
    public Button mCollectRewardBtn;
    public Text mRewardTxt;
    public Image mRewardImage;

    void Start()
    {
        mCollectRewardBtn.onClick.AddListener(() => { OnRewardBtn(); });
    }

    public override void OnBackKey()
    {
        OnRewardBtn();
    }

    public void OnRewardBtn()
    {
        Singleton<DungeonManager>.instance.GetReward();
        gameObject.SetActive(false);
    }
}
