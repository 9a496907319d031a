/*
 * Shows the main character's stats and skill list. Init creates one row per skill under the scroll
 * content and fills the parts that do not change. RefreshUI then updates the level and damage
 * texts and marks each row locked or unlocked by comparing MCLevel with that skill's learn level.
 * Because RefreshUI indexes mElementList by skill index, Init has to run before it.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;
using UnityEngine.UI;

public class PopUpInfoAllSkillMC : PopupBase {

	public Image mMCAvatarImage;
	public Text mMCNameTxt;
	public Text mMCLevelTxt;
	public Text mMCTapDmgTxt;
	public Text mMCBaseDmgTxt;
	public Text mMCDescriptionTxt;
    public GameObject mScrollViewContent;
    public GameObject mUIMCSkillElePrefab;
    /// <summary>
    /// Rows in skill-index order, filled by Init.
    /// </summary>
    private List<UIPopUpInfoAllSkillMCElement> mElementList = new List<UIPopUpInfoAllSkillMCElement>();

    public void Init()
    {
        // MC
        mMCNameTxt.text = SingletonMono<MainCharacter>.instance.mMCName;

        // MC skill
        for (int i = 0; i < MCSkillManager.NUM_MC_SKILL; ++i)
        {
            MCSkill tmpSkill = Singleton<MCSkillManager>.instance.GetSkill(i);
            UIPopUpInfoAllSkillMCElement skillEle = Instantiate(mUIMCSkillElePrefab).GetComponent<UIPopUpInfoAllSkillMCElement>();
            skillEle.gameObject.transform.SetParent(mScrollViewContent.transform, false);
            // Shows the level at which the skill is learned; RefreshUI hides it once the skill is
            // unlocked.
            skillEle.mLevelValueTxt.text = MCSkillManager.sLearnSkillLvl[i].ToString();
            skillEle.mSkillImage.sprite = tmpSkill.SkillAvatar;
            skillEle.mSkillNameTxt.text = tmpSkill.SkillName;
            skillEle.mSkillDescriptionTxt.text = tmpSkill.GetDescription();
			mElementList.Add(skillEle);

			skillEle.mSkillDurationTxt.text = "Duration "+tmpSkill.GetDuration().ToString()+" sec | Cooldown "+tmpSkill.GetCooldown().ToString()+" sec";
        }
    }

    public void RefreshUI()
    {
        mMCLevelTxt.text = SingletonMono<MainCharacter>.instance.MCLevel.ToString();
		mMCTapDmgTxt.text = SingletonMono<MainCharacter>.instance.MCRealDamageStr;
        mMCBaseDmgTxt.text = SingletonMono<MainCharacter>.instance.MCBaseDame.ToString();
        mMCNameTxt.text = SingletonMono<MainCharacter>.instance.mMCName;

        for (int i = 0; i < MCSkillManager.NUM_MC_SKILL; ++i)
        {
            MCSkill tmpSkill = Singleton<MCSkillManager>.instance.GetSkill(i);

            // Reaching the learn level unlocks the skill. With a learn level of 10, MCLevel 10
            // shows the row white with unlock texts hidden, while 9 leaves it grey.
            if (SingletonMono<MainCharacter>.instance.MCLevel >= MCSkillManager.sLearnSkillLvl[i])
            {
                mElementList[i].mLevelText.gameObject.SetActive(false);
                mElementList[i].mUnlockText.gameObject.SetActive(false);
                mElementList[i].mLevelValueTxt.gameObject.SetActive(false);
                mElementList[i].mSkillImage.color = Color.white;
            }
            else
            {
                mElementList[i].mLevelText.gameObject.SetActive(true);
                mElementList[i].mUnlockText.gameObject.SetActive(true);
                mElementList[i].mLevelValueTxt.gameObject.SetActive(true);
                mElementList[i].mSkillImage.color = Color.gray;
            }
			// The description is set again on every refresh, not only in Init.
			mElementList[i].mSkillDescriptionTxt.text = tmpSkill.GetDescription();
        }
    }

    public void OnCloseButton()
    {
        gameObject.SetActive(false);
    }
}
