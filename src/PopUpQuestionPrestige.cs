/*
 * Holds the prestige bonus texts and the prestige button; the code here only hides the popup on
 * close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpQuestionPrestige : PopupBase
{
    public Text mHeroLevelBonusTxt;
    public Text mStageBonusTxt;
    public Text mFullTeamBonusTxt;
    public Text mTotalTxt;
    public Button mPrestigeBtn;

    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
