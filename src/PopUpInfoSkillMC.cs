/*
 * Shows one main-character skill by ID: its avatar, name, description, duration and cooldown. It
 * also shows either the level that unlocks the skill or the skill's current level. Closing just
 * hides the popup.
 */
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

// LEARN SKILL DESCRIPTION POPUP
public class PopUpInfoSkillMC : PopupBase
{
    public Image mSkillAvatar = null;
    public Text mSkillName = null;
    public Text mSkillDescription = null;
    public Text mSkillDuration = null;
    public Text mTextUnlockTxt = null;
    public Text mLevelTxt = null;

    public void Init(int skillID)
    {
        MCSkill skill = Singleton<MCSkillManager>.instance.GetSkill(skillID);
        // An unknown ID leaves the widgets as they were.
        if (skill != null)
        {
            mSkillAvatar.sprite = skill.SkillAvatar;
            // A level 0 skill is drawn gray, and learned ones white.
            if (skill.MCSkillLevel == 0)
            {
                mSkillAvatar.color = Color.gray;
            }
            else
            {
                mSkillAvatar.color = Color.white;
            }

            mSkillName.text = skill.SkillName;
            mSkillDescription.text = skill.GetDescription();
            mSkillDuration.text = "Duration " + skill.GetDuration() + " sec" + " | CoolDown " + skill.GetCooldown() + " sec";
            // Below the learn level the required level is shown, otherwise the skill level: learn
            // level 50 with MC level 30 shows "Unlock at Lv" and 50.
            if (SingletonMono<MainCharacter>.instance.MCLevel < MCSkillManager.sLearnSkillLvl[skillID])
            {
                mTextUnlockTxt.text = "Unlock at Lv";
                mLevelTxt.text = MCSkillManager.sLearnSkillLvl[skillID].ToString();
            }
            else
            {
                mTextUnlockTxt.text = "Level";
                mLevelTxt.text = skill.MCSkillLevel.ToString();
            }
        }
    }

    public void OnCloseButton()
    {
        gameObject.SetActive(false);
    }

};
