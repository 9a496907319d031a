/*
 * Holds Inspector-assigned references for one hero skill entry: its avatar image plus name,
 * description and unlock-level texts.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPopUpInfoHeroesElement : MonoBehaviour {
    
    public Image mSkillAvatar;
    public Text mSkillNameTxt;
    public Text mSkillDescriptionTxt;
    public Text mUnlockLevelValueTxt;
    public Text mUnlockLevelTxt;
    public Text mUnlockTxt;

}
