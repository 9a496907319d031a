using UnityEngine;

public class HeroWeapon {
	string mWeaponName;

	int mInrcHeroDmgBase;

	int mInrcHeroDmgRidLvl;

	string mSpecialSkill;

	int mSkillValueBase;
	int mSkillValueRidLvl;

	int mWeaponLevel = 0;
	public int WeaponLevel { get { return mWeaponLevel; } }

	Sprite mWeaponSprite = null;
	public Sprite WeaponSprite { get { return mWeaponSprite; } set { mWeaponSprite = value; } }

	// use config
	public void Init(ConfigHeroesWeaponRecord config, int level){
		mWeaponLevel = level;
		{
			mWeaponName = config.WAEPON_NAME;
			mInrcHeroDmgBase = config.BASE_DMG;
			mInrcHeroDmgRidLvl = config.RID_LV_D;
		}
	}

	// return %bonus dmg
	public int BonusDamage(){
		if (mWeaponLevel == 0) 
			return 0;

		// Gives base × rate^(level − 1). With base 10 and rate 2, level 1 gives 10 and level 3
		// gives 40.
		return mInrcHeroDmgBase * (int)Mathf.Pow(mInrcHeroDmgRidLvl, mWeaponLevel - 1); 
	}

	// upgrade to new weapon (like new sword, hero can learn new skill)
	public void Upgrade() {
		mWeaponLevel++;
	}
}
