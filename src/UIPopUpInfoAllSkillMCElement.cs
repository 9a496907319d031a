/*
 * Holds Inspector-assigned image and text references for one skill entry: its picture, name,
 * description, duration, unlock and level texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopUpInfoAllSkillMCElement : MonoBehaviour
{
    public Image mSkillImage;
    public Text mSkillNameTxt;
    public Text mSkillDescriptionTxt;
    public Text mSkillDurationTxt;
    public Text mUnlockText;
    public Text mLevelText;
    public Text mLevelValueTxt;
}
