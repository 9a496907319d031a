/*
 * Inspector references for one hero row: name, level, damage, three upgrade buttons, skill icons
 * with unlock level texts, and death and revive display. UIHeroTab.Init creates each row and hands
 * it to a HeroController through UITabElement.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIHeroElement : MonoBehaviour
{
	public Image mAvatar;
	public Text mHeroNameTxt;
	public Text mHeroLevelTxt;
	public Text mHeroCurDmgTxt;
	public Button mRowBtn;
	public Button mUpgradeBtn;
	public Image mUpgradeBtnImage;
	public Text mGold2UpgradeTxt;
	public Text mLevelUpTxt;
	public Text mIncrDmgTxt;
	public Image[] mSkillImage;
	public Text[] mUnlockLevelValueTxt;
	public Text[] mUnlockLevelTxt;
	public Button mUpgrade10Btn;
	public Button mUpgrade100Btn;
	public GameObject mNewIcon;
	public Image mDieAphaImage;
	public Image mRipImage;
	public Text mReviveTxt;
	public Text mReviveTimerTxt;
	public GameObject mCoinIcon;
	public GameObject mDiamondIcon;
}
