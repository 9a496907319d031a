/*
 * Shows one hero's stats, skills and weapon. Init() builds every hero's skill rows once, hero by
 * hero, into a single list. Init(heroID) fills the stat texts, shows only that hero's block of
 * rows and greys out skills not yet learned. Init() must run first, since Init(heroID) indexes the
 * list by heroID times HERO_NUM_SKILL.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GFramework;

public class PopUpInfoHeroes : PopupBase
{
    public Image mHeroAvatar;
    public Text mHeroLevelTxt;
    public Text mHeroDPSTxt;
    public Text mHeroNameTxt;
    public Text mHeroDescriptionTxt;
    public GameObject mScrollViewContent;
    public GameObject mHeroSkillElePrefab;
    public Image mWeaponImage;
    public Text mWeaponLevelTxt;
    public Text mWeaponDmgTxt;
    public Text mWeaponEffectTxt;

    public Text mHeroBaseDmgTxt;

    /// <summary>
    /// Holds NUM_HEROES times HERO_NUM_SKILL rows, grouped by hero in id order.
    /// </summary>
    private List<UIPopUpInfoHeroesElement> mElementList = new List<UIPopUpInfoHeroesElement>();

    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        for (int i = 0; i < HeroManager.NUM_HEROES; ++i)
        {
            HeroController hero = Singleton<HeroManager>.instance.GetHero(i);

            // Rows are added hero by hero, so row heroID * HERO_NUM_SKILL + j is skill j of that
            // hero.
            for (int j = 0; j < HeroController.HERO_NUM_SKILL; j++)
            {
                UIPopUpInfoHeroesElement heroSkillEle = Instantiate(mHeroSkillElePrefab).GetComponent<UIPopUpInfoHeroesElement>();
                heroSkillEle.transform.SetParent(mScrollViewContent.transform, false);
                HeroSkill heroSkill = hero.GetHeroSkill(j);
                heroSkillEle.mSkillAvatar.sprite = heroSkill.SkillSpr;
                heroSkillEle.mSkillDescriptionTxt.text = heroSkill.SkillDescription;
                heroSkillEle.mSkillNameTxt.text = heroSkill.SkillName;
                heroSkillEle.mUnlockLevelValueTxt.text = HeroController.sUnlockSkillLevel[j].ToString();
                mElementList.Add(heroSkillEle);
            }
        }
    }

    public void Init(int heroID)
    {
        HeroController hero = Singleton<HeroManager>.instance.GetHero(heroID);
        mHeroAvatar.sprite = hero.mAvatarSpr;
        mHeroLevelTxt.text = hero.HeroLevel.ToString();
		mHeroDPSTxt.text = hero.RealDamageStr;
        mHeroBaseDmgTxt.text = hero.BaseDamage.ToString();
        mHeroNameTxt.text = hero.mDisplayName;
        mHeroDescriptionTxt.text = hero.mDescription;

		// The effect text stays hidden; its placeholder text is still set at the end.
		mWeaponEffectTxt.gameObject.SetActive(false);

        for (int i = 0; i < mElementList.Count; ++i)
        {
            UIPopUpInfoHeroesElement mElement = mElementList[i];
            // Only heroID's block stays visible. If HERO_NUM_SKILL were 3, hero 2 would show rows
            // 6 to 8.
            if (i >= heroID * HeroController.HERO_NUM_SKILL &&
                i < (heroID + 1) * HeroController.HERO_NUM_SKILL)
            {
                mElement.gameObject.SetActive(true);
            }
            else
            {
                mElement.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < HeroController.HERO_NUM_SKILL; ++i)
        {
            HeroSkill skill = hero.GetHeroSkill(i);

            // Learned skills show white with their unlock texts hidden; the others turn grey with
            // the unlock level shown.
            if (skill.IsLearned())
            {
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mSkillAvatar.color = Color.white;
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockLevelTxt.gameObject.SetActive(false);
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockLevelValueTxt.gameObject.SetActive(false);
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockTxt.gameObject.SetActive(false);
            }
            else
            {
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mSkillAvatar.color = Color.gray;
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockLevelTxt.gameObject.SetActive(true);
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockLevelValueTxt.gameObject.SetActive(true);
                mElementList[heroID * HeroController.HERO_NUM_SKILL + i].mUnlockTxt.gameObject.SetActive(true);
            }
        }

        mWeaponImage.sprite = hero.Weapon.WeaponSprite;
        // A weapon at level 0 is greyed out and its level text is hidden.
        mWeaponImage.color = hero.Weapon.WeaponLevel > 0 ? Color.white : Color.gray;
        mWeaponLevelTxt.gameObject.SetActive(hero.Weapon.WeaponLevel > 0);
        mWeaponLevelTxt.text = hero.Weapon.WeaponLevel.ToString();
        // Swaps '%d' for the bonus, so a bonus of 50 reads "Increase 50% damage this hero".
        mWeaponDmgTxt.text = "Increase %d% damage this hero".Replace("%d",hero.Weapon.BonusDamage().ToString());
        mWeaponEffectTxt.text = "Coming soon!!!";
    }
}
