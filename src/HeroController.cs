/*
 * Drives one hero. It restores the hero's level, damage, skills, weapon and death timer from saved
 * strings, computes per-level damage gains and gold costs, runs a timed attack loop on the Spine
 * skeleton, and keeps the hero's row in the hero tab in step with gold and diamonds. Init relies
 * on the name, factors and skill list set by InitWithConfig. Init and InitUI dereference the row
 * element, so UITabElement must be set before they run. Most state changes end with
 * UpdateIncrDamageAndGold, RefreshUI and UpdateUIByGold, and the upgrade button's sprite doubles
 * as the state Upgrade reads.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using TapOrcUtility;
using GFramework;
using Spine.Unity;
using Spine;
using Utility = TapOrcUtility.Utility;

public class HeroController : MonoBehaviour {
	/// <summary>
	/// Level needed before the skill at the same index can be learned; with nLearnedSkill as the
	/// index, the third skill (index 2) is offered at level 50. The seven entries line up with
	/// HERO_NUM_SKILL and the seven skills InitWithConfig adds.
	/// </summary>
	public static int[] sUnlockSkillLevel = { 10, 25, 50, 100, 200, 400, 800 };
	public static int HERO_NUM_SKILL = 7;

	public bool		mIsRangeHero;
	public int 	mHeroID;
	public string 	mDisplayName;
	string 			mName;
	public string 	mDescription;
	public Sprite 	mAvatarSpr;
	/// <summary>
	/// Seconds between attacks before Update divides it by the manager's attack speed.
	/// </summary>
	float 			mTimeBeweenAttacks;
	/// <summary>
	/// Config factors copied in InitWithConfig: the D set feeds the per-level damage gain, the G
	/// set (with FACTOR_D_2) the gold cost, and the R set the diamond revive price.
	/// </summary>
	int				BASE_D;
	int				RID_LV_D;
	TapOrcNumber     FACTOR_D_1;
	TapOrcNumber     FACTOR_D_2;
	int				BASE_G;
	int				RID_LV_G;
	TapOrcNumber     FACTOR_G_1;
	TapOrcNumber     FACTOR_G_2;
	int				FACTOR_R_1;
	int				FACTOR_R_2;
	int				RID_LV_R;
	int 			mHeroLevel;
	SkeletonAnimation mSkeletonAnimation;
	string 			mIdleAnimation = "idle";
	string 			mAttackAnimation = "attack";
	/// <summary>
	/// Damage the next single level adds to mBaseDamage; mRealIncrDamage is that gain after all
	/// percentage bonuses, shown as "+..." on the row.
	/// </summary>
	TapOrcNumber     mBaseIncrDamage = 1;
	TapOrcNumber	mRealIncrDamage = 1;
	/// <summary>
	/// Gold prices for the next 1, 10 and 100 levels from the current level, recomputed by
	/// UpdateIncrDamageAndGold after each level change.
	/// </summary>
	TapOrcNumber 	mGold2Up1Level = 0;
	TapOrcNumber 	mGold2Up10Level = 0;
	TapOrcNumber 	mGold2Up100Level = 0;
	/// <summary>
	/// Sum of every bought level's gain; mRealDamage is that sum after bonuses and is what each
	/// melee attack deals.
	/// </summary>
	TapOrcNumber     mBaseDamage = 0;
	/// <summary>
	/// Base damage added by buying 10 or 100 levels at once, summed over those levels.
	/// </summary>
	TapOrcNumber		mBaseIncrDamage10Level = 1;
	TapOrcNumber 	mBaseIncrDamage100Level = 1;
	TapOrcNumber     mRealDamage = 0;
	List<HeroSkill>	mHeroSkills = new List<HeroSkill>();
	UIHeroElement	mUITabElement;
	Sprite			mLearnSkillBtnSpr;
	Sprite			mLevelUpBtnSpr;
	Sprite			mDisableBtnSpr;
	/// <summary>
	/// Count of learned skills, and also the index of the next skill to learn, since skills are
	/// learned strictly in order.
	/// </summary>
	int 			nLearnedSkill;
	public int		mIncrSelfDmg;
	/// <summary>
	/// Seconds left until revival; read from the last field of the saved hero record.
	/// </summary>
	float			mDieTimer;
	public GameObject	mEfxSheild;
	public GameObject	mEfxHeroAppear;
	public GameObject	mRipSprite;
	public GameObject	mHeroLevelUpEfx;
	EfxLevelUp 		mLevelUpEfx;
	public GameObject	mHeroDieEfx;
	public GameObject 	mHeroReviveEfx;
	public bool			mIsSpecialHero;
	public string Name { get { return mName; } }
	public int HeroLevel { get { return mHeroLevel; } }
	public TapOrcNumber Gold2UpLevel { get { return mGold2Up1Level; } }
	public TapOrcNumber BaseDamage {get { return mBaseDamage; }}
	public TapOrcNumber RealDamage { get { return mRealDamage; } }
	public string RealDamageStr { get { return mRealDamage.ToString(); } }
	/// <summary>
	/// Time left while dead, taken from the grave object's HeroRip; zero while alive.
	/// </summary>
	public float DieTimer {get { return mIsDie ? mRipSprite.GetComponent<HeroRip>().Timer : 0; }}
	HeroWeapon 	mWeapon;
	public HeroWeapon Weapon { get { return mWeapon; } }
	int				mSelfIncrDmg;
	public HeroSkill GetHeroSkill(int index){ return mHeroSkills [index]; }
	public UIHeroElement UITabElement{ get{ return mUITabElement; } set{ mUITabElement = value; } }
	public float mHeroLifeTime;
	/// <summary>
	/// Per-attack damage of a pet-summoned hero, fixed at summon time in CallByPet.
	/// </summary>
	TapOrcNumber	mHeroSpecialDmg;
	/// <summary>
	/// Counts single-level buys in Upgrade; every third one shows the 10/100 buttons.
	/// </summary>
	int				mLevelUpCounter;
	/// <summary>
	/// Seconds the 10/100 buttons stay visible; mDisableRowBtnTimer is how long the row button
	/// stays locked after they hide.
	/// </summary>
	float			mSpecialBtnTimer;
	float			mDisableRowBtnTimer;
	public int SelfIncrDmg{ get{ return mSelfIncrDmg; } set{ mSelfIncrDmg = value; } }
	/// <summary>
	/// Per-hero bonus values; Die shows several of them as losses on the revive popup, and Prestige
	/// zeroes all of them.
	/// </summary>
	public int mIncrMCTapDmg;
	public int mIncrAllDmgByHero;
	public float mIncrMCCritChange;
	public int mIncrMCCritDmg;
	public int mIncrEnemyGold;
	public int mIncrFairyGold;
	public int mIncrOfflineGold;
	bool mIsDie;
	void Awake()
	{
		mSkeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation> ();
		// Registers the hero with HeroManager under its id so the manager can reach it.
		HeroManager.instance.AddHero (this, mHeroID);
	}

	public void Init()
	{
		// Starts at level 0; a saved level, if any, is applied below.
		mHeroLevel = 0;
		// A hero whose id is below the manager's unlocked count gets its row shown.
		if(mHeroID < HeroManager.instance.UnlockedHeroes)
		{
			UnlockHero ();
		}
		if (HeroManager.instance.HeroesActiveIDList.Contains (mHeroID))
			this.gameObject.SetActive (true);
		else
			this.gameObject.SetActive (false);
		
		// Passing true marks this death as restored from the save.
		if (HeroManager.instance.HeroesDieIDList.Contains (mHeroID))
			Die (true);
		
		mWeapon = new HeroWeapon ();
		int curWeaponLevel = 0;
		// Weapon levels are saved as one dash-separated string indexed by hero id, so "3-0-5"
		// gives hero 2 level 5; a missing entry leaves level 0.
		if(SaveGameManager.instance.mSGHeroesWeapon != string.Empty)
		{
			string[] heroesWeapon = SaveGameManager.instance.mSGHeroesWeapon.Split('-');
			if(heroesWeapon.Length > mHeroID)
				curWeaponLevel = int.Parse(heroesWeapon[mHeroID]);
		}
		mWeapon.Init (ConfigManager.instance.configHeroesWeapon.GetConfigHeroesWeapon()[mHeroID], curWeaponLevel);
			
		mWeapon.WeaponSprite = Resources.Load<Sprite> ("UIImage/HeroWeapon/" + mName);
		
		// The saved record is dash-separated: the level first, then one flag per skill, then the
		// death timer. "25-1-0-0-0-0-0-0-12.5" restores level 25, the first skill learned and 12.5
		// seconds of death. The timer is parsed with the invariant culture, so the decimal point
		// does not depend on device locale.
		if (HeroManager.instance.mHeroInfoList.Length > mHeroID && HeroManager.instance.mHeroInfoList [mHeroID] != string.Empty) {
			
			string[] savedHero = HeroManager.instance.mHeroInfoList [mHeroID].Split('-');
			mDieTimer = float.Parse(savedHero[savedHero.Length - 1], CultureInfo.InvariantCulture);
			int savedLevel = int.Parse (savedHero [0]);
			if (savedLevel > 0) {
				// The saved base damage is used only when the first three characters of the saved
				// and current game versions match and an entry exists. Otherwise, or when it is
				// zero, the base damage is rebuilt from the level.
				if(SaveGameManager.instance.mSGGameVersion.Substring(0,3) == Gameplay.sGameVersion.Substring(0,3) && SaveGameManager.instance.mSGHeroesBaseDmg.Count > mHeroID)
				{
					mBaseDamage = new TapOrcNumber(SaveGameManager.instance.mSGHeroesBaseDmg[mHeroID]);
				}
				if(mBaseDamage == 0)
				{
					// The base damage is rebuilt by adding each level's increment, recomputed for
					// that level, without LevelUp(): a load counts no daily mission, buys nothing
					// and shows no appear effect.
					for (mHeroLevel = 0; mHeroLevel < savedLevel; mHeroLevel++) {
						// Each pass prices the level the loop is at, so level 0 adds the gain for
						// reaching level 1, level 1 the gain for reaching level 2, and so on.
						UpdateIncrDamageAndGold ();
						mBaseDamage += mBaseIncrDamage;
					}
				}
				// The level is set directly, skipping LevelUp(), so the avatar colour and the
				// attack loop are set up here instead.
				mUITabElement.mAvatar.color = Color.white;
				mHeroLevel = savedLevel;
				// Recomputes gains, costs and mRealDamage for the restored level and base damage.
				UpdateIncrDamageAndGold ();
				StartAttack ();
			}
						
			for (int i = 0; i < mHeroSkills.Count; i++) {
				// Index i + 1 skips the level field. The bound below Length - 1 keeps the trailing
				// death timer from being read as a skill flag, and non-numeric fields are ignored.
				if (i + 1 < savedHero.Length - 1 && Regex.IsMatch (savedHero [i + 1], "^\\d+$")) {
					if (int.Parse (savedHero [i + 1]) > 0) {
						mHeroSkills [i].Learn (this);
						// Reveals the next skill's slot with its unlock level, then marks this one
						// learned and hides its unlock text, matching LearnSkill.
						if (nLearnedSkill + 1 < mHeroSkills.Count) {
							mUITabElement.mSkillImage [nLearnedSkill + 1].gameObject.SetActive (true);
							mUITabElement.mUnlockLevelValueTxt [nLearnedSkill + 1].gameObject.SetActive (true);
							mUITabElement.mUnlockLevelTxt [nLearnedSkill + 1].gameObject.SetActive (true);
						}
						mUITabElement.mSkillImage [nLearnedSkill].gameObject.SetActive (true);
						mUITabElement.mSkillImage [nLearnedSkill].color = Color.white;
						mUITabElement.mUnlockLevelValueTxt [nLearnedSkill].gameObject.SetActive (false);
						mUITabElement.mUnlockLevelTxt [nLearnedSkill].gameObject.SetActive (false);
						nLearnedSkill++;
					}
				}
			}
			// With no learned skill, only the first slot and its unlock level are shown.
			if(nLearnedSkill == 0)
			{
				mUITabElement.mSkillImage[nLearnedSkill].gameObject.SetActive(true);
				mUITabElement.mUnlockLevelValueTxt[nLearnedSkill].gameObject.SetActive(true);
				mUITabElement.mUnlockLevelTxt[nLearnedSkill].gameObject.SetActive(true);
			}
		}
		
		// Offline time is subtracted from a pending death timer, and HeroRip receives the result
		// even if it is now zero or negative.
		if(mDieTimer > 0)
		{
			mDieTimer -= (float)Gameplay.instance.GetOffTime();
			mRipSprite.GetComponent<HeroRip>().SetDieTime(mHeroID, mDieTimer);
		}
	}

	public void UpdateAfterLoadSave()
	{
		// Global parameters are refreshed first so the damage computed next uses the loaded
		// bonuses.
		GameParameter.instance.Refresh ();
		UpdateIncrDamageAndGold ();
		RefreshUI ();
		UpdateUIByGold ();
	}
	public void UpdateIncrDamageAndGold()
	{
		// Gain for going from mHeroLevel to mHeroLevel + 1: FACTOR_D_1 + TapOrcPow(BASE_D, level +
		// 1, RID_LV_D) * FACTOR_D_2.
		mBaseIncrDamage = FACTOR_D_1 + TapOrcNumber.TapOrcPow(BASE_D, mHeroLevel + 1, RID_LV_D) * FACTOR_D_2;
		// The 10-level sum covers levels +1 to +10. The 100-level loop keeps adding to the same
		// sum for +11 to +100, so its total includes the first ten.
		TapOrcNumber sum = 0;
		for(int i = 0; i < 10; i++)
		{
			sum += (FACTOR_D_1 + TapOrcNumber.TapOrcPow(BASE_D, mHeroLevel + i + 1, RID_LV_D) * FACTOR_D_2);
		}
		mBaseIncrDamage10Level = sum;
		for(int i = 10; i < 100; i++)
		{
			sum += (FACTOR_D_1 + TapOrcNumber.TapOrcPow(BASE_D, mHeroLevel + i + 1, RID_LV_D) * FACTOR_D_2);
		}
		mBaseIncrDamage100Level = sum;
		// Real damage is refreshed here, so every caller gets bonus-adjusted values after a level
		// change.
		CalculateRealDamage ();
		// Cost of the next level at level L: FACTOR_G_2 * L + FACTOR_G_1 + L + TapOrcPow(BASE_G,
		// L, RID_LV_G) * FACTOR_D_2. The 10- and 100-level prices sum this over L to L+9 and L to
		// L+99, in the same way as the damage sums.
		mGold2Up1Level = FACTOR_G_2 * mHeroLevel + FACTOR_G_1 + mHeroLevel + TapOrcNumber.TapOrcPow(BASE_G,mHeroLevel, RID_LV_G)*FACTOR_D_2;
		sum = 0;
		for(int i = 0; i < 10; i++)
		{
			sum += FACTOR_G_2 * (mHeroLevel + i) + FACTOR_G_1 + (mHeroLevel + i) + TapOrcNumber.TapOrcPow(BASE_G, mHeroLevel + i, RID_LV_G) * FACTOR_D_2;
		}
		mGold2Up10Level = sum;
		for(int i = 10; i < 100; i++)
		{
			sum += FACTOR_G_2 * (mHeroLevel + i) + FACTOR_G_1 + (mHeroLevel + i) + TapOrcNumber.TapOrcPow(BASE_G, mHeroLevel + i, RID_LV_G) * FACTOR_D_2;
		}
		mGold2Up100Level = sum;
	}
	void StartAttack()
	{
		// Only sets the looping idle animation; Update times the attacks.
		mSkeletonAnimation.state.SetAnimation (0, mIdleAnimation, true);
	}
	void OnCompleteAttackAni(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		mSkeletonAnimation.state.SetAnimation (0, mIdleAnimation, true);
	}
	void Attack()
	{
		// Plays the attack once, and the Complete handler returns the skeleton to idle. Removing
		// the handler before adding it keeps exactly one subscription however many attacks run.
		mSkeletonAnimation.state.SetAnimation (0, mAttackAnimation, false);
		mSkeletonAnimation.state.Complete -= OnCompleteAttackAni;
		mSkeletonAnimation.state.Complete += OnCompleteAttackAni;
		// A summoned special hero deals its fixed snapshot damage; only a melee hero hits with
		// mRealDamage, and a range hero deals nothing here.
		if(mIsSpecialHero)
			EnemyManager.instance.CurEnemy.Attacked (mHeroSpecialDmg, false);
		else if(!mIsRangeHero)
			EnemyManager.instance.CurEnemy.Attacked (mRealDamage, false);
	}
	/// <summary>
	/// Copies display data and formula factors from the config record, then builds the seven skills
	/// in order with their gold prices. Sprites load from a folder named after the hero's internal
	/// name, so ".../HeroSkillImage/&lt;name&gt;/3" is the fourth skill.
	/// </summary>
	public void InitWithConfig(ConfigHeroesRecord config)
	{
		mDisplayName = config.DISPLAY_NAME;
		mName = config.NAME;
		mDescription = config.DESCRIPTION;
		mAvatarSpr = Resources.Load<Sprite> ("UIImage/HeroAvatar/" + config.AVATAR);
		mTimeBeweenAttacks = config.SPEED;
		BASE_D = config.BASE_D;
		RID_LV_D = config.RID_LV_D;
		FACTOR_D_1 = new TapOrcNumber(config.FACTOR_D_1);
		FACTOR_D_2 = new TapOrcNumber(config.FACTOR_D_2);
		BASE_G = config.BASE_G;
		RID_LV_G = config.RID_LV_G;
		FACTOR_G_1 = new TapOrcNumber(config.FACTOR_G_1);
		FACTOR_G_2 = new TapOrcNumber(config.FACTOR_G_2);
		FACTOR_R_1 = config.FACTOR_R_1;
		FACTOR_R_2 = config.FACTOR_R_2;
		RID_LV_R = config.RID_LV_R;

		//init skills
		HeroSkill skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_0, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_0));
		mHeroSkills.Add (skill);
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/0");
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_1, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_1));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/1");
		mHeroSkills.Add (skill);
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_2, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_2));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/2");
		mHeroSkills.Add (skill);
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_3, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_3));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/3");
		mHeroSkills.Add (skill);
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_4, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_4));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/4");
		mHeroSkills.Add (skill);
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_5, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_5));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/5");
		mHeroSkills.Add (skill);
		skill = new HeroSkill ();
		skill.Init (config.ID_SKILL_6, new TapOrcNumber(config.GOLD_UNLOCK_SKILL_6));
		skill.SkillSpr = Resources.Load<Sprite>("UIImage/HeroSkillImage/" + mName + "/6");
		mHeroSkills.Add (skill);
	}

	void LevelUp()
	{
		// Every single level counts toward daily mission action 2, including the first purchase.
		GFramework.SingletonMono<PopupManager>.instance.popUpDailyMissionManager.UpdateActionDLMission(2);
		// Buying level 1 of a living hero registers the purchase with HeroManager, activates the
		// hero, starts its idle loop, brightens the avatar, shows the first skill slot and plays
		// the appear effect.
		if (mHeroLevel == 0 && !mIsDie) {
			HeroManager.instance.BuyHero(mHeroID);
			this.gameObject.SetActive (true);
			StartAttack ();
			mUITabElement.mAvatar.color = Color.white;
			mUITabElement.mSkillImage [0].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelValueTxt [0].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelTxt [0].gameObject.SetActive (true);
			GameObject efxHeroAppear = Instantiate (mEfxHeroAppear);
			efxHeroAppear.transform.SetParent (this.gameObject.transform);
			efxHeroAppear.transform.position = this.gameObject.transform.position;
		}
		mHeroLevel++;
		// Adds the gain computed for the old level; the caller must then call
		// UpdateIncrDamageAndGold to price the next level.
		mBaseDamage += mBaseIncrDamage;
	}
	/// <summary>
	/// Applies bonuses as integer percentages: the self, hero-wide and artifact bonuses summed,
	/// plus the full-set weapon bonus as a direct multiplier of the base, then the weapon bonus,
	/// then the pet bonus when positive. With base 1000, bonuses summing to 50, a full-set bonus of
	/// 0, weapon 20 and pet 0: 1000*150/100 = 1500, then 1500*120/100 = 1800.
	/// </summary>
	public void CalculateRealDamage()
	{
		// Without a weapon the bonus stays 0, which leaves damage unchanged (×100/100).
		int bonusWeaponDmg = 0;
		if (mWeapon != null)
		{
			bonusWeaponDmg = mWeapon.BonusDamage ();
		}
		mRealIncrDamage = mBaseIncrDamage * (100 + mSelfIncrDmg + GameParameter.instance.mIncrAllDmgByHero + GameParameter.instance.mIncrAllDmgByArtifact + mIncrSelfDmg) / 100 + mBaseIncrDamage * new TapOrcNumber(HeroManager.instance.FullSetWaeponBonus);
		mRealIncrDamage = mRealIncrDamage * (100 + bonusWeaponDmg) / 100;
		if (GameParameter.instance.mIncrHeroDmgByPet > 0) {
			mRealIncrDamage = mRealIncrDamage * (100 + GameParameter.instance.mIncrHeroDmgByPet) / 100;
		}
		mRealDamage = mBaseDamage * (100 + mSelfIncrDmg + GameParameter.instance.mIncrAllDmgByHero + GameParameter.instance.mIncrAllDmgByArtifact + mIncrSelfDmg) / 100 + mBaseDamage * new TapOrcNumber(HeroManager.instance.FullSetWaeponBonus);
		mRealDamage = mRealDamage * (100 + bonusWeaponDmg) / 100;
		if (GameParameter.instance.mIncrHeroDmgByPet > 0) {
			mRealDamage = mRealDamage * (100 + GameParameter.instance.mIncrHeroDmgByPet) / 100;
		}
	}
	public void LevelUp(int nLevel)
	{
		// Only 1, 10 and 100 are accepted; the matching precomputed price is picked below.
		if (nLevel != 1 && nLevel != 10 && nLevel != 100)
			return;
		TapOrcNumber cost = mGold2Up1Level;
		if (nLevel == 10) cost = mGold2Up10Level;
		if (nLevel == 100) cost = mGold2Up100Level;
		// Nothing is paid or changed when gold is short.
		if (GoldManager.instance.CurrentGold < cost)
			return;
		// The level-up effect shows only for heroes already bought. A live effect is reused by
		// resetting its 3-second timer instead of spawning another.
		if (mHeroLevel > 0) {
			if (mLevelUpEfx != null) {
				mLevelUpEfx.mTimer = 3f;
			} else {
				mLevelUpEfx = Instantiate (mHeroLevelUpEfx, gameObject.transform.position + new Vector3 (0.0f, 0f, -0.5f), Quaternion.identity).GetComponent<EfxLevelUp> ();
				mLevelUpEfx.mTimer = 3f;
			}
			TOSoundManager.instance.PlaySFX("HeroLevelUp");
		}

		// Single levels go through LevelUp(), which handles the first purchase; 10 and 100 levels
		// add the precomputed summed gain directly.
		if (nLevel == 1) {
			LevelUp ();
		} else if (nLevel == 10) {
			mHeroLevel += 10;
			mBaseDamage += mBaseIncrDamage10Level;
		} else if (nLevel == 100) {
			mHeroLevel += 100;
			mBaseDamage += mBaseIncrDamage100Level;
		}
		// Pays the price chosen before the level changed, then recomputes costs for the new level.
		GoldManager.instance.PayGold (cost);
		UpdateIncrDamageAndGold ();
		// For a single level, Upgrade refreshes the row itself after this returns.
		if(nLevel != 1)
		{
			RefreshUI ();
			UpdateUIByGold ();
		}
	}
	public void LearnSkill()
	{
		// Learns skill nLearnedSkill only if it is affordable and not yet learned. The unlock
		// level is not checked here; UpdateUIByGold checks it when choosing the Learn sprite.
		if (GoldManager.instance.CurrentGold < mHeroSkills [nLearnedSkill].Gold2Learn ||  mHeroSkills [nLearnedSkill].IsLearned())
			return;
		GoldManager.instance.PayGold (mHeroSkills [nLearnedSkill].Gold2Learn);
		mHeroSkills [nLearnedSkill].Learn (this);
		if (nLearnedSkill + 1 < mHeroSkills.Count) {
			mUITabElement.mSkillImage[nLearnedSkill + 1].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelValueTxt [nLearnedSkill + 1].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelTxt [nLearnedSkill + 1].gameObject.SetActive (true);
		}
		mUITabElement.mSkillImage[nLearnedSkill].color = Color.white;
		mUITabElement.mUnlockLevelValueTxt [nLearnedSkill].gameObject.SetActive (false);
		mUITabElement.mUnlockLevelTxt [nLearnedSkill].gameObject.SetActive (false);
		// The increment comes last, so the indices above refer to the skill just learned.
		nLearnedSkill++;
	}
	void Upgrade()
	{
		// The button's sprite is the state. The disabled sprite blocks the click, a dead hero is
		// revived for diamonds, the Learn sprite learns the next skill, and otherwise one level is
		// bought.
		if (mUITabElement.mUpgradeBtnImage.sprite == mDisableBtnSpr)
			return;
		if (mIsDie) {
			if (GoldManager.instance.CurrentDiamond < Diamond2Revival ())
				return;
			GoldManager.instance.PayDiamond (Diamond2Revival ());
			Revive ();
		} else if (mUITabElement.mUpgradeBtnImage.sprite == mLearnSkillBtnSpr) {
			if (GoldManager.instance.CurrentGold < mHeroSkills [nLearnedSkill].Gold2Learn) {
				return;
			} else {
				LearnSkill ();
			}
		} else {
			if (GoldManager.instance.CurrentGold < Gold2UpLevel)
				return;
			LevelUp (1);
			// Every third single level bought shows the 10 and 100 buttons, and the counter
			// restarts.
			mLevelUpCounter++;
			if (mLevelUpCounter >= 3)
			{
				ShowSpecialButton (true);
				mLevelUpCounter = 0;
			}
		}
			
		RefreshUI ();
		UpdateUIByGold ();
	}
	void ShowSpecialButton(bool show)
	{
		// Showing the buttons arms a 3-second timer for Update to hide them. Hiding them locks the
		// row button for 2 seconds, after which Update unlocks it.
		mUITabElement.mUpgrade10Btn.gameObject.SetActive (show);
		mUITabElement.mUpgrade100Btn.gameObject.SetActive (show);
		if (show) {
			mSpecialBtnTimer = 3f;
		} else {
			mUITabElement.mRowBtn.interactable = false;
			mDisableRowBtnTimer = 2f;
		}
	}

	public void UpdateUIByGold()
	{
		// Picks the sprite Upgrade reads: revive when dead (the level-up sprite if diamonds
		// suffice), Learn when the next skill's unlock level is reached, and level up otherwise.
		// Each state falls back to the disabled sprite when unaffordable. At level 10 with no
		// skill learned, index 0's threshold of 10 is met, so Learn shows if gold covers the first
		// skill.
		if (mIsDie) {
			if (GoldManager.instance.CurrentDiamond >= Diamond2Revival ()) {
				mUITabElement.mUpgradeBtnImage.sprite = mLevelUpBtnSpr;
			} else {
				mUITabElement.mUpgradeBtnImage.sprite = mDisableBtnSpr;
			}
		} else if (nLearnedSkill < HERO_NUM_SKILL && mHeroLevel >= sUnlockSkillLevel [nLearnedSkill]) {
			if( GoldManager.instance.CurrentGold >= mHeroSkills[nLearnedSkill].Gold2Learn)
			{
				mUITabElement.mUpgradeBtnImage.sprite = mLearnSkillBtnSpr;
			} else
			{
				mUITabElement.mUpgradeBtnImage.sprite = mDisableBtnSpr;
			}
		}
		else {
			if (GoldManager.instance.CurrentGold >= mGold2Up1Level)
			{
				mUITabElement.mUpgradeBtnImage.sprite = mLevelUpBtnSpr;
			} else
			{
				mUITabElement.mUpgradeBtnImage.sprite = mDisableBtnSpr;
			}
		}
		// While the 10/100 buttons are up, lacking gold for 10 levels hides both; lacking gold for
		// 100 levels only disables that one.
		if (mUITabElement.mUpgrade10Btn.gameObject.activeSelf) {
			if (GoldManager.instance.CurrentGold >= mGold2Up10Level) {
				mUITabElement.mUpgrade10Btn.interactable = true;
			} else {
				mUITabElement.mUpgrade10Btn.interactable = false;
				ShowSpecialButton (false);
			}
			if (GoldManager.instance.CurrentGold >= mGold2Up100Level) {
				mUITabElement.mUpgrade100Btn.interactable = true;
			} else {
				mUITabElement.mUpgrade100Btn.interactable = false;
			}
		}
		// The tab-wide new icon is cleared only when no hero still qualifies.
		if (mHeroLevel == 0 && GoldManager.instance.CurrentGold >= mGold2Up1Level)
		{
			mUITabElement.mNewIcon.SetActive (true);
			CanvasManager.instance.mUIHeroTab.mNewIcon.SetActive (true);
		}
		else
		{
			mUITabElement.mNewIcon.SetActive (false);
			if(!HeroManager.instance.HaveNewIcon())
				CanvasManager.instance.mUIHeroTab.mNewIcon.SetActive (false);
		}
	}
	public void InitUI()
	{
		// Loads the three button sprites and wires the row's buttons. Listeners are cleared first
		// so repeated calls don't stack handlers, and the avatar stays grey until the hero is
		// bought.
		mLearnSkillBtnSpr = Resources.Load<Sprite> ("UIImage/BtnImage/btn_upgrade_mc");
		mLevelUpBtnSpr = Resources.Load<Sprite> ("UIImage/BtnImage/btn_upgrade_hero");
		mDisableBtnSpr = Resources.Load<Sprite> ("UIImage/BtnImage/btn_unenable");
		mUITabElement.mUpgradeBtnImage.sprite = mLevelUpBtnSpr;
		mUITabElement.mAvatar.sprite = mAvatarSpr;
		mUITabElement.mAvatar.color = Color.gray;
		mUITabElement.mHeroNameTxt.text = mDisplayName;
		mUITabElement.mUpgradeBtn.onClick.RemoveAllListeners ();
		mUITabElement.mUpgradeBtn.onClick.AddListener (() => {
			Upgrade ();
		});
		mUITabElement.mRowBtn.onClick.RemoveAllListeners ();
		mUITabElement.mRowBtn.onClick.AddListener (() => {
			OnRowBtn();
		});
		// Expects the row to have at least as many skill images and unlock texts as there are
		// skills.
		for (int i = 0; i < mHeroSkills.Count; i++) {
			mUITabElement.mSkillImage [i].sprite = mHeroSkills [i].SkillSpr;
			mUITabElement.mSkillImage [i].color = Color.gray;
			mUITabElement.mUnlockLevelValueTxt [i].text = sUnlockSkillLevel[i].ToString();
		}
		mUITabElement.mUpgrade10Btn.onClick.RemoveAllListeners ();
		mUITabElement.mUpgrade10Btn.onClick.AddListener (() => {
			LevelUp (10);
		});
		mUITabElement.mUpgrade100Btn.onClick.RemoveAllListeners ();
		mUITabElement.mUpgrade100Btn.onClick.AddListener (() => {
			LevelUp (100);
		});
		PopupManager.instance.mPopUpInfoHeroes.Init ();
		RefreshUI ();
		UpdateUIByGold ();
	}
	public void OnRowBtn()
	{
		PopupManager.instance.mPopUpInfoHeroes.Init (mHeroID);
		PopupManager.instance.mPopUpInfoHeroes.gameObject.SetActive (true);
	}
	public void RefreshUI()
	{
		// Does nothing until a row element is assigned. The texts follow the same three states as
		// UpdateUIByGold: the revive price in diamonds, the next skill's name and price, or the
		// next level's gain and price. Entering the Learn state hides the 10/100 buttons.
		if (mUITabElement == null)
			return;
		mUITabElement.mHeroLevelTxt.text = mHeroLevel.ToString();
		mUITabElement.mHeroCurDmgTxt.text = mRealDamage.ToString ();
		if (mIsDie) {
			mUITabElement.mCoinIcon.SetActive (false);
			mUITabElement.mDiamondIcon.SetActive (true);
			mUITabElement.mLevelUpTxt.text = "Revive";
			mUITabElement.mGold2UpgradeTxt.text = Diamond2Revival ().ToString ();
			mUITabElement.mIncrDmgTxt.gameObject.SetActive (false);
		} else if (nLearnedSkill < HERO_NUM_SKILL && mHeroLevel >= sUnlockSkillLevel [nLearnedSkill]) {
			mUITabElement.mCoinIcon.SetActive (true);
			mUITabElement.mDiamondIcon.SetActive (false);
			mUITabElement.mIncrDmgTxt.gameObject.SetActive(true);
			mUITabElement.mLevelUpTxt.text = "Learn";
			mUITabElement.mIncrDmgTxt.text = mHeroSkills [nLearnedSkill].SkillName;
			mUITabElement.mGold2UpgradeTxt.text = mHeroSkills [nLearnedSkill].Gold2Learn.ToString ();
			ShowSpecialButton (false);
		} else {
			mUITabElement.mCoinIcon.SetActive (true);
			mUITabElement.mDiamondIcon.SetActive (false);
			mUITabElement.mIncrDmgTxt.gameObject.SetActive(true);
			mUITabElement.mLevelUpTxt.text = "Level Up";
			mUITabElement.mIncrDmgTxt.text = '+' + mRealIncrDamage.ToString ();
			mUITabElement.mGold2UpgradeTxt.text = mGold2Up1Level.ToString ();
		}
	}
	public void UnlockHero()
	{
		mUITabElement.gameObject.SetActive (true);
		CanvasManager.instance.mUIHeroTab.mUIHeroWeaponElement.transform.SetAsLastSibling ();
	}
	public string GetSkillStatus()
	{
		// Builds "-1" or "-0" per skill in order, so "-1-1-0-0-0-0-0" means two are learned. This
		// is the form Init reads between the level and the death timer.
		string skills = string.Empty;
		for(int i = 0; i < mHeroSkills.Count; i++)
		{
			if (mHeroSkills [i].IsLearned ())
				skills += "-1";
			else
				skills += "-0";
		}
		return skills;
	}
	public void Die(bool bySave = false)
	{
		// A second call while dead is ignored.
		if(mIsDie)
			return;
		mIsDie = true;
		this.gameObject.SetActive (false);
		mRipSprite.SetActive (true);
		// The revive delay is Time2Revival reduced by a percentage, so 400 s with a 25% reduction
		// gives 400*(1-0.25) = 300 s.
		mDieTimer = Time2Revival () * (1f - GameParameter.instance.mDecReviveTime / 100f);
		mRipSprite.GetComponent<HeroRip>().SetDieTime(mHeroID, mDieTimer);

		if(!bySave)
			GameParameter.instance.Refresh ();//when load saved game, mIsDie = true but parameter is reset in game load process => change parameter by save game
		GameObject heroDieEfx = Instantiate (mHeroDieEfx);
		heroDieEfx.transform.position = this.gameObject.transform.position + new Vector3(0, 0, -0.5f);
		// Fills the revive popup with this hero's price and the bonuses lost while dead. Crit
		// chance is shown as a whole percent, so 0.25 shows as 25.
		PopupManager.instance.mPopUpRevive.mHeroNameTxt.text = mDisplayName;
		PopupManager.instance.mPopUpRevive.mHeroImage.sprite = mAvatarSpr;
		PopupManager.instance.mPopUpRevive.mDiamond2ReviveTxt.text = Diamond2Revival ().ToString ();
		PopupManager.instance.mPopUpRevive.mReviveBtn.onClick.RemoveAllListeners ();
		PopupManager.instance.mPopUpRevive.mReviveBtn.onClick.AddListener (() => {
			OnReviveBtn();
		});
		PopupManager.instance.mPopUpRevive.mReviveTimer = mDieTimer;
		PopupManager.instance.mPopUpRevive.mDPSTxt.text = "-" + mRealDamage.ToString();
		PopupManager.instance.mPopUpRevive.mCritChangeTxt.text = "-" + ((int)(mIncrMCCritChange*100)).ToString();
		PopupManager.instance.mPopUpRevive.mGoldDropTxt.text = "-" + mIncrEnemyGold.ToString();
		// Tap damage lost is this hero's percentage of the main character's base damage, so 10% of
		// 500 is 50.
		TapOrcNumber tapDmg = mIncrMCTapDmg * MainCharacter.instance.MCBaseDame / 100;
		PopupManager.instance.mPopUpRevive.mTapDmgTxt.text = "-" + tapDmg.ToString();
		mUITabElement.mDieAphaImage.gameObject.SetActive (true);
		mUITabElement.mRipImage.gameObject.SetActive (true);
		mUITabElement.mReviveTxt.gameObject.SetActive (true);
		mUITabElement.mReviveTimerTxt.gameObject.SetActive (true);
		// Hides every skill slot while dead; Revive restores them.
		for(int i = 0; i < mHeroSkills.Count; i++)
		{
			mUITabElement.mSkillImage[i].gameObject.SetActive(false);
			mUITabElement.mUnlockLevelValueTxt [i].gameObject.SetActive (false);
			mUITabElement.mUnlockLevelTxt [i].gameObject.SetActive (false);
		}
		RefreshUI ();
		UpdateUIByGold ();
	}
	public void OnReviveBtn()
	{
		// Same diamond check and payment as Upgrade's revive path, after which the popup is
		// closed.
		if (GoldManager.instance.CurrentDiamond < Diamond2Revival ())
			return;
		GoldManager.instance.PayDiamond (Diamond2Revival ());
		Revive ();
		PopupManager.instance.mPopUpRevive.gameObject.SetActive (false);
	}
	public void Revive()
	{
		// The attack timer restarts at zero, so the first attack comes a full interval after
		// revival. The hero leaves the dead list and is added to the active list only once.
		if (!mIsDie)
			return;
		mIsDie = false;
		this.gameObject.SetActive (true);
		mHeroAttackTimer = 0f;
		mRipSprite.SetActive (false);
		HeroManager.instance.HeroesDieIDList.Remove (mHeroID);
		if(!HeroManager.instance.HeroesActiveIDList.Contains(mHeroID))
			HeroManager.instance.HeroesActiveIDList.Add (mHeroID);
		GameParameter.instance.Refresh ();
		mUITabElement.mDieAphaImage.gameObject.SetActive (false);
		mUITabElement.mRipImage.gameObject.SetActive (false);
		mUITabElement.mReviveTxt.gameObject.SetActive (false);
		mUITabElement.mReviveTimerTxt.gameObject.SetActive (false);
		PopupManager.instance.mPopUpRevive.gameObject.SetActive (false);
		// Learned skills' icons return, plus the next skill's slot with its unlock level if any
		// remain.
		for(int i = 0; i < nLearnedSkill; i++)
		{
			mUITabElement.mSkillImage [i].gameObject.SetActive (true);
		}
		if (nLearnedSkill < HERO_NUM_SKILL) {
			mUITabElement.mSkillImage [nLearnedSkill].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelValueTxt [nLearnedSkill].gameObject.SetActive (true);
			mUITabElement.mUnlockLevelTxt [nLearnedSkill].gameObject.SetActive (true);
		}
		RefreshUI ();
		UpdateUIByGold ();
	}
	public int Diamond2Revival()
	{
		// Integer maths, left to right: FACTOR_R_1 + (level * FACTOR_R_2) / RID_LV_R, with
		// truncating division. With 5, 2 and 10 at level 25: 5 + 50/10 = 10 diamonds.
		return FACTOR_R_1 + mHeroLevel * FACTOR_R_2 / RID_LV_R;
	}
	public float Time2Revival()
	{
		// Revival takes 40 seconds per diamond, so 10 diamonds give 400 s.
		return Diamond2Revival() * 40;
	}
	public void Prestige()
	{
		// Returns the hero to its unbought state: skills reset and greyed, death cleared, bonus
		// fields zeroed, level and base damage set to 0, and the row and hero hidden. Costs are
		// recomputed only after level and base damage are zero.
		for (int i = 0; i < mHeroSkills.Count; i++) {
			mHeroSkills [i].Reset ();
			mUITabElement.mSkillImage [i].color = Color.gray;
			mUITabElement.mSkillImage [i].gameObject.SetActive (false);
			mUITabElement.mUnlockLevelValueTxt [i].gameObject.SetActive (false);
			mUITabElement.mUnlockLevelTxt [i].gameObject.SetActive (false);
		}
		mIsDie = false;
		mRipSprite.SetActive (false);
		mUITabElement.mDieAphaImage.gameObject.SetActive (false);
		mUITabElement.mRipImage.gameObject.SetActive (false);
		mUITabElement.mReviveTxt.gameObject.SetActive (false);
		mUITabElement.mReviveTimerTxt.gameObject.SetActive (false);
		mIncrMCTapDmg = 0;
		mIncrAllDmgByHero = 0;
		mIncrMCCritChange = 0;
		mIncrMCCritDmg = 0;
		mIncrEnemyGold = 0;
		mIncrFairyGold = 0;
		mIncrOfflineGold = 0;
		mIncrSelfDmg = 0;
		mUITabElement.mSkillImage [0].gameObject.SetActive (true);
		mUITabElement.mUnlockLevelValueTxt [0].gameObject.SetActive (true);
		mUITabElement.mUnlockLevelTxt [0].gameObject.SetActive (true);
		GameParameter.instance.Prestige ();
		mHeroLevel = 0;
		mBaseDamage = 0;
		UpdateIncrDamageAndGold ();
		mUITabElement.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
		mRipSprite.SetActive (false);
		// Resetting the count makes the first skill the next one to learn again.
		nLearnedSkill = 0;
		RefreshUI ();
	}
	/// <summary>
	/// Seconds since the last attack, reset on each attack, on revive and on summon.
	/// </summary>
	float mHeroAttackTimer;
	void Update()
	{
		// A special hero attacks at any level; other heroes attack only once bought and alive. The
		// interval is mTimeBeweenAttacks divided by attack speed, so 2 s at speed 2 gives one
		// attack per second.
		if (mIsSpecialHero || (mHeroLevel > 0 && !mIsDie)) {
			mHeroAttackTimer += Time.deltaTime;
			if (mHeroAttackTimer >= mTimeBeweenAttacks / HeroManager.instance.HeroAttackSpeed) {
				mHeroAttackTimer = 0f;
				Attack ();
			}
		}
		if(mIsSpecialHero)
		{
			// The special hero's lifetime counts down on the tab's summon panel, and at zero both
			// the hero and the panel are hidden.
			if (mHeroLifeTime >= 0) {
				mHeroLifeTime -= Time.deltaTime;
				CanvasManager.instance.mUIHeroTab.mUIHeroSummonByPet.mDurationTxt.text = Utility.Float2TimeStr (mHeroLifeTime, true);
				if (mHeroLifeTime <= 0) {
					this.gameObject.SetActive (false);
					CanvasManager.instance.mUIHeroTab.mUIHeroSummonByPet.gameObject.SetActive (false);
				}
			}
		}
		else
		{
			// Counts down the 10/100 button display, or, once they are hidden, the row button
			// lock.
			if (mUITabElement.mUpgrade10Btn.gameObject.activeSelf) {
				mSpecialBtnTimer -= Time.deltaTime;
				if (mSpecialBtnTimer <= 0f) {
					ShowSpecialButton (false);
				}
			} else {
				if (mDisableRowBtnTimer >= 0) {
					mDisableRowBtnTimer -= Time.deltaTime;
					if (mDisableRowBtnTimer <= 0) {
						mUITabElement.mRowBtn.interactable = true;
					}
				}
			}
		}
	}
	public void ApplyHeroAttackSpeed()
	{
		// Speeds the skeleton's animation by the same factor that shortens the attack interval in
		// Update.
		mSkeletonAnimation.timeScale = 1f * HeroManager.instance.HeroAttackSpeed;
	}
	public void ActiveSheildEfx(bool active)
	{
		mEfxSheild.SetActive (active);
	}
	public bool HaveNewIcon()
	{
		// Same condition UpdateUIByGold uses to show the hero's new icon.
		return mHeroLevel == 0 && GoldManager.instance.CurrentGold >= mGold2Up1Level;
	}
	public void UpgradeWeapon()
	{
		mWeapon.Upgrade ();
	}
	public void InitSpecialHero()
	{
		// Sets a one-second base attack interval and a fixed display name, and keeps the hero
		// hidden until CallByPet.
		mTimeBeweenAttacks = 1;
		this.gameObject.SetActive (false);
		mDisplayName = "King Santa";
	}
	public void CallByPet(int callTime)
	{
		// Shows the special hero for callTime seconds. Its per-attack damage is the value of
		// HeroManager.GetHeroesDPS at summon time, so later changes do not affect it.
		mHeroAttackTimer = 0f;
		mHeroLifeTime = callTime;
		gameObject.SetActive (true);
		mSkeletonAnimation.state.SetAnimation (0, mIdleAnimation, true);
		mHeroSpecialDmg = HeroManager.instance.GetHeroesDPS ();
		CanvasManager.instance.mUIHeroTab.mUIHeroSummonByPet.gameObject.SetActive (true);
		CanvasManager.instance.mUIHeroTab.mUIHeroSummonByPet.mCurrentDPS.text = mHeroSpecialDmg.ToString ();
	}
}
