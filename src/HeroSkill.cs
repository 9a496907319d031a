/*
 * Holds one hero skill's config, loaded by ID, together with its learned flag. Learn adds the
 * skill's value once to the matching bonus field on the hero and refreshes GameParameter. Reset
 * clears the flag for prestige.
 */
using UnityEngine;

public class HeroSkill {
	// Skill Config
	int mSkillID;
	string mSkillType;
	string mSkillDescription;
	int mValue;

	// Skill display
	Sprite mSkillSpr;
	public Sprite SkillSpr { get { return mSkillSpr; } set { mSkillSpr = value; } }
	string mSkillName;

	public int SkillID { get { return mSkillID; } }

	public string SkillDescription { get { return mSkillDescription; } }

	public string SkillName { get { return mSkillName; } }
	public TapOrcUtility.TapOrcNumber Gold2Learn { get { return mGold2LearnSkill; } }

	TapOrcUtility.TapOrcNumber mGold2LearnSkill;

	// Skill learn
	public bool mIsLearned = false;
	public void Learn(HeroController hero) {
		// Learning a second time has no effect. An unrecognised skill type still marks the skill
		// learned but adds nothing.
		if (mIsLearned) return;

		mIsLearned = true;

		// apply skill bonus
		switch (mSkillType) {
		case "TAP":
			hero.mIncrMCTapDmg += mValue;
			break;
		case "DMG_SELF":
			hero.mIncrSelfDmg += mValue;
			break;
		case "DMG_ALL":
			hero.mIncrAllDmgByHero += mValue;
			break;
		case "CRI_CHANGE":
			// Crit chance is stored as a fraction, so a value of 5 adds 0.05.
			hero.mIncrMCCritChange += mValue / 100f;
			break;
		case "CRI_DMG":
			hero.mIncrMCCritDmg += mValue;
			break;
		case "DROP":
			hero.mIncrEnemyGold += mValue;
			break;
		case "TREASURE":
			hero.mIncrFairyGold += mValue;
			break;
		case "BUY_IAP":
			hero.mIncrOfflineGold += mValue;
			break;
		}
		GFramework.Singleton<GameParameter>.instance.Refresh();
	}

	public void Init(int id, TapOrcUtility.TapOrcNumber gold) {
		mSkillID = id;
		mGold2LearnSkill = gold;

		ConfigHeroSkillRecord r = GFramework.Singleton<ConfigManager>.instance.configHeroSkill.GetConfigHeroSkill(mSkillID);
		// Without a config record the skill keeps its ID and cost but has no type, name or value.
		if (r != null) {
			mSkillType = r.SKILL_TYPE;
			mSkillDescription = r.DESCRIPTION;
			mSkillName = r.NAME;
			mValue = r.VALUE;
		}
	}

	public bool IsLearned() {
		return mIsLearned;
	}

	// used when prestige.
	public void Reset() {
		mIsLearned = false;
	}
}
