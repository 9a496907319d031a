/*
 * Inspector references for one main-character skill row: row and upgrade buttons, gold cost with
 * coin icon, level-up texts, avatar, name, level, description and new marker. UIMCTab.Init hands
 * each row to an MCSkill.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;
public class UIMCSkillElement : MonoBehaviour
{
	public Button mRowBtn;
	public Button mUpgradeBtn;
	public Image mUpgradeBtnImage;
	public Image mCoinIcon;
	public Text mGoldValueTxt;
	public Text mLevelUpTxt;
	public Text mLevelUpIncrValueTxt;
    
    
    public Image mAvatar;
	public Text mSkillNameTxt;
    public Text mSkillLevelTxt;
	public Text mSkillDescription;
	public GameObject mNewIcon;
}
