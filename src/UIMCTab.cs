/*
 * Builds the main-character tab. Init gives the upgrade element to MainCharacter as its UITab,
 * then instantiates one UIMCSkillElement per skill from MCSkillManager.GetSkillList under the
 * scroll content, assigns it to the skill's UITabElement and calls the skill's InitUI.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIMCTab : MonoBehaviour
{
	public GameObject mScrollViewContent;
	public GameObject mUIMCSkillElePrefab;
	public UIMCUpgradeElement mUIMCUpgradeElement;
	public Button mCloseBtn;
	public Text mCurTapDmgTxt;
	public Text mCurGoldTxt;
	public GameObject mNewIcon;
	public void Init()
	{
		SingletonMono<MainCharacter>.instance.UITab = mUIMCUpgradeElement;
		List<MCSkill> skillList = Singleton<MCSkillManager>.instance.GetSkillList();
		foreach (MCSkill s in skillList)
		{
			UIMCSkillElement uiMCSkill = GameObject.Instantiate(mUIMCSkillElePrefab).GetComponent<UIMCSkillElement>();
			// Unlike hero rows, skill rows are left active.
			uiMCSkill.gameObject.transform.SetParent(mScrollViewContent.transform, false);
			s.UITabElement = uiMCSkill;
			s.InitUI();
		}
	}
}
