/*
 * Holds the widgets of an artifact detail popup, including current and next-level texts and
 * salvage values. The only behaviour here is closing it.
 */
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
using GFramework;

public class PopUpItemsQuestionsArtifact : PopupBase
{
	public Image mArtifactAvatarImage;
    public Text mArtifactNameTxt;
    public Text mArtifactLevelTxt;
    public Text mCurSkill1Txt;
    public Text mCurSkill2Txt;
    public Text mNextLevelTxt;
    public Text mNextSkill1Txt;
    public Text mNextSkill2Txt;	
	public Button mSalvageBtn;
    public Text mSalvageDiamondValueTxt;
    public Text mSalvageRelicValueTxt;
    public Text mMaxLevelTxt;


	public void OnCloseBtn()
    {
        this.gameObject.SetActive(false);
    }
}
