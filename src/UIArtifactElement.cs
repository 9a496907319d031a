/*
 * Holds the inspector-set widgets of one artifact row and has no behavior; rows are created by
 * UIAntifactTab.AddNewArtifact.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIArtifactElement : MonoBehaviour
{
	public Image mArtifactImage;
	public Button mLevelUpBtn;
	public Text mRelic2LevelUpTxt;
	public Text mSkillDescription1Txt;
	public Text mSkillDescription2Txt;
	public Text mArtifactNameTxt;
	public Text mArtifactLevelTxt;
	public Text mBtnLevelUpTxt;
	public Image mBtnImage;
}
