/*
 * Inspector references for the main character's upgrade row: name, level, current and base damage,
 * gold cost, damage increase, and the plain, 10 and 100 upgrade buttons. UIMCTab.Init assigns it
 * to MainCharacter.UITab.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;
public class UIMCUpgradeElement : MonoBehaviour
{
	public Button mRowBtn;
	public Button mUpgradeBtn;
	public Image mUpgradeBtnImage;
	public Text mGold2UpgradeTxt;
	public Text mIncrDmgTxt;
	public Text mMCNameTxt;
	public Text mMCLevelTxt;
	public Text mMCCurDmgTxt;
	public Text mMCBaseDmgTxt;
	public Button mUpgrade10Btn;
	public Button mUpgrade100Btn;
	public GameObject mNewIcon;
}
