/*
 * Drives the player's tapping hero. It derives tap damage, crit odds and level-up costs from
 * config constants, the character level and the bonuses held in GameParameter, and applies hits to
 * EnemyManager's current enemy. Init loads the config and the saved level; UpdateIncrDamageAndGold
 * then precomputes the damage gain and gold cost of buying 1, 10 or 100 levels, which LevelUp, the
 * upgrade buttons and RefreshUIByGold read. Attack and CloneAttack log each hit with a timestamp
 * so Update can show damage per second. Update also runs the timers for the unity skill, the
 * 10/100 buttons and the giant rescale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GFramework;
using TapOrcUtility;

using DG.Tweening;
public class MainCharacter : SingletonMono<MainCharacter> {

	/// <summary>
	/// GetCritChange sums this with two GameParameter bonuses, and Attack crits when a random value
	/// in 0..1 is at most that total, so a total of 1 or more crits on every tap.
	/// </summary>
	private float mBaseCritChange = 0.05f; // default is 5%
	public float GetCritChange() {
		return mBaseCritChange + Singleton<GameParameter>.instance.mIncrMCCritChangeByArtifact + Singleton<GameParameter>.instance.mIncrMCCritChange;
	}

	/// <summary>
	/// Attack multiplies a critting hit by this plus bonuses, so with no bonuses a 100 damage tap
	/// crits for 500.
	/// </summary>
	private int mBaseCritDamage = 5;
	public int GetCritDamage() {
		return mBaseCritDamage + Singleton<GameParameter>.instance.mIncrMCCritDmg + Singleton<GameParameter>.instance.mIncrMCCritDmgByArtifact;
	}

	/// <summary>
	/// Damage before percentage bonuses; it grows per level and is reset to 1 on prestige.
	/// </summary>
	private TapOrcNumber mBaseDamage = 1;
	private TapOrcNumber mRealDamage = 1;

	/// <summary>
	/// Gain of the next single level; the 10 and 100 level fields hold the summed gain of buying
	/// that many levels at once, and all are refreshed by UpdateIncrDamageAndGold.
	/// </summary>
	private TapOrcNumber mBaseIncrDamage = 1;
	private TapOrcNumber mRealIncrDamage = 1;
	private TapOrcNumber mBaseIncrDamage10Level = 1;
	private TapOrcNumber mBaseIncrDamage100Level = 1;

	public TapOrcNumber MCBaseDame {
		get {
			return mBaseDamage;
		}
	}

	public string MCRealDamageStr {
		get {
			return mRealDamage.ToString();
		}
	}

	public int MCLevel{
		get {
			return mLevel;
		}
	}


	public string MCRealIncrDamageStr {
		get {
			return mRealIncrDamage.ToString();
		}
	}
	public TapOrcNumber MCBaseIncrDame {
		get {
			return mBaseIncrDamage;
		}
	}
	/// <summary>
	/// Applies the tap and all-damage percentage bonuses to both base values: with bonuses
	/// totalling 50, a base of 200 becomes 200 * 150 / 100 = 300. It has to run again whenever a
	/// base value or a bonus changes.
	/// </summary>
	public void CalculateRealDamage() {
		mRealIncrDamage = (mBaseIncrDamage * (100 + Singleton<GameParameter>.instance.mIncrMCTapDmg + Singleton<GameParameter>.instance.mIncrAllDmgByHero + Singleton<GameParameter>.instance.mIncrAllDmgByArtifact))/100;
		mRealDamage = (mBaseDamage * (100 + Singleton<GameParameter>.instance.mIncrMCTapDmg + Singleton<GameParameter>.instance.mIncrAllDmgByHero + Singleton<GameParameter>.instance.mIncrAllDmgByArtifact))/100;
	}

	/// <summary>
	/// Curve constants copied from the config record in Init; every level calculation in
	/// UpdateIncrDamageAndGold uses them, so Init must run before any level-up.
	/// </summary>
	int BASE_D;
	int RID_LV_D;
	int FACTOR_G;
	int BASE_G;
	int RID_LV_G;

	public string mMCName;
	int mLevel;
	/// <summary>
	/// Gold costs of 1, 10 and 100 levels from the current level, recomputed after every level
	/// change.
	/// </summary>
	TapOrcNumber mGold2Up1Level;
	TapOrcNumber mGold2Up10Level;
	TapOrcNumber mGold2Up100Level;

	/// <summary>
	/// Realtime of the last damage number shown, used to throttle how often numbers appear.
	/// </summary>
	float mTouchTimer;

	Animator mAnimator;
	/// <summary>
	/// Swing index 0..5, sent to the animator and used to pick the BladeSlice1..BladeSlice6 sound.
	/// </summary>
	int mHitCounter;

	int nSkillHaveLearned;
	public MCSkillBtn[] mSkillBtnList;
	
	UIMCUpgradeElement mUITab;

	public UIMCUpgradeElement UITab {
		set {
			mUITab = value;
		}
	}

	Sprite mDisableBtnSpr;
	Sprite mEnableBtnSpr;

	public GameObject mMCSkill1Efx;
	public GameObject mMCSkill2Efx;
	public GameObject mMCSkill3Efx;
	public GameObject mMCSkill4Efx;
	public GameObject mMCSkill5Efx;

	public GameObject mPetSkillUnityEfx;
	/// <summary>
	/// Seconds left of the unity skill; while above zero every hit also adds the heroes' DPS, and
	/// Update hides the effect when it runs out.
	/// </summary>
	public float mUnityDurationTimer;

	public GameObject mMCLevelUpEfx;
	EfxLevelUp mLevelUpEfx;

	/// <summary>
	/// Stamped with realtimeSinceStartup, so the one-second window ignores Time.timeScale.
	/// </summary>
	private struct DamageRecord {
		public TapOrcNumber mDmg;
		public float mRealTime;
		public DamageRecord(TapOrcNumber d) {
			mDmg = d;
			mRealTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Records are appended in time order, which lets Update trim expired ones from the front only.
	/// </summary>
	List<DamageRecord> mDmgPerSecondList = new List<DamageRecord>();

	public int mRelicWhenPrestige;

	/// <summary>
	/// Seconds before the 10/100 buttons hide again, and level-ups counted toward showing them on
	/// every third purchase.
	/// </summary>
	private float mSpecialBtnTimer;
	private int mSpecialBtnCouter;

	/// <summary>
	/// Seconds until the row button becomes interactable again after the special buttons hide.
	/// </summary>
	private float mDisableRowBtnTimer;

	void Start() {
		mAnimator = gameObject.GetComponent<Animator>();
	}

	int NUM_ATTACK = 6;

	public void InitMCSkill() {
		Singleton<MCSkillManager>.instance.Init(mSkillBtnList);
	}

	bool mIsDoneGiant;
	/// <summary>
	/// Set by a giant hit; Update shrinks the character one second later.
	/// </summary>
	float mDoneGaintTimer;

	/// <summary>
	/// mUITab must be set through UITab first, because InitUI and the refresh calls dereference it.
	/// </summary>
	public void Init() {
		ConfigBaseFactorRecord configData = Singleton<ConfigManager>.instance.configBaseFactor.GetConfigBaseFactor();
		BASE_D = configData.BASE_D;
		RID_LV_D = configData.RID_LV_D;
		FACTOR_G = configData.FACTOR_G;
		BASE_G = configData.BASE_G;
		RID_LV_G = configData.RID_LV_G;
		mMCName = configData.NAME;

		// Starts from level 1 so the replay below can rebuild a saved level step by step.
		mRealDamage = mBaseDamage;
		mLevel = 1;
		UpdateIncrDamageAndGold();

		if(Singleton<SaveGameManager>.instance.mSGMCLevel > 1) {
			// The saved base damage is used only when the first three characters of the saved and
			// current version strings match; otherwise mBaseDamage keeps its value.
			if(Singleton<SaveGameManager>.instance.mSGGameVersion.Substring(0, 3) == Gameplay.sGameVersion.Substring(0, 3)) {
				mBaseDamage = new TapOrcNumber(Singleton<SaveGameManager>.instance.mSGBaseDmg);;
			}
			
			// With no usable saved damage, single level-ups are replayed up to the saved level:
			// saved level 4 gives three LevelUp calls, with the gain recomputed between them.
			if(mBaseDamage == 0 || mBaseDamage == 1) {
				mBaseDamage = 1;
				UpdateIncrDamageAndGold();
				int level = Singleton<SaveGameManager>.instance.mSGMCLevel;
				for(int i = 1; i < level; ++i) {
					LevelUp();
					UpdateIncrDamageAndGold();
				}
			} else {
				// Saved damage is kept, so only the level and the derived gains and costs are
				// restored.
				mLevel = Singleton<SaveGameManager>.instance.mSGMCLevel;
				UpdateIncrDamageAndGold();
			}
		}
		mEnableBtnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_upgrade_mc");
		mDisableBtnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_unenable");

		InitUI();
		RefreshUI();
		RefreshUIByGold();
	}

	void InitUI() {
		SingletonMono<CanvasManager>.instance.mUIMCTab.Init();
		// Listeners are cleared first so calling Init again doesn't stack duplicate handlers.
		mUITab.mUpgradeBtn.onClick.RemoveAllListeners();
		mUITab.mUpgradeBtn.onClick.AddListener(() => OnUpgradeBtnClick());
		mUITab.mRowBtn.onClick.RemoveAllListeners();
		mUITab.mRowBtn.onClick.AddListener(() => OnMCRowBtn());

		mUITab.mUpgrade10Btn.onClick.RemoveAllListeners();
		mUITab.mUpgrade10Btn.onClick.AddListener(() => LevelUp(10));

		mUITab.mUpgrade100Btn.onClick.RemoveAllListeners();
		mUITab.mUpgrade100Btn.onClick.AddListener(() => LevelUp(100));

		mUITab.mMCNameTxt.text = mMCName;
	}


	public void RefreshUI() {
		if(mUITab != null) {
			mUITab.mGold2UpgradeTxt.text = mGold2Up1Level.ToString();
			mUITab.mIncrDmgTxt.text = '+' + SingletonMono<MainCharacter>.instance.MCRealIncrDamageStr;
		
			mUITab.mMCLevelTxt.text = SingletonMono<MainCharacter>.instance.MCLevel.ToString();
			mUITab.mMCCurDmgTxt.text = SingletonMono<MainCharacter>.instance.MCRealDamageStr;
			mUITab.mMCBaseDmgTxt.text = SingletonMono<MainCharacter>.instance.MCBaseDame.ToString();
		}
	}


	void OnMCRowBtn() {
		SingletonMono<PopupManager>.instance.mPopUpInfoAllSkillMC.RefreshUI();
		SingletonMono<PopupManager>.instance.mPopUpInfoAllSkillMC.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sums the hits still logged, which Update trims to the last second.
	/// </summary>
	public TapOrcNumber GetMCDamagePerSecond() {
		TapOrcNumber dmg = 0;
		foreach(var record in mDmgPerSecondList) {
			dmg += record.mDmg;
		}
		return dmg;
	}


	void Update() {
		
		if(mUnityDurationTimer > 0) {
			mUnityDurationTimer -= Time.deltaTime;
			if(mUnityDurationTimer <= 0) {
				mUnityDurationTimer = 0;

				mPetSkillUnityEfx.SetActive(false);
			}
		}

		// Counts records older than one second and stops at the first recent one, since everything
		// after it is newer.
		float time = Time.realtimeSinceStartup;

		int numRemove = 0;
		foreach(var record in mDmgPerSecondList) {
			if(time - record.mRealTime > 1) {
				numRemove++;
				continue;
			} else {
				break;
			}
		} 
		mDmgPerSecondList.RemoveRange(0, numRemove);

		TapOrcNumber dps = 0;
		foreach(var record in mDmgPerSecondList) {
			dps += record.mDmg;
		}


		// Displayed DPS is the summed last-second hits plus the heroes' DPS.
		SingletonMono<CanvasManager>.instance.mCurDPS.text = (dps + Singleton<HeroManager>.instance.GetHeroesDPS()).ToString();
		SingletonMono<CanvasManager>.instance.mCurTapDmg.text = mRealDamage.ToString();

		SingletonMono<CanvasManager>.instance.mUIMCTab.mCurTapDmgTxt.text = mRealDamage.ToString();

		string totalHeroDPSStr = Singleton<HeroManager>.instance.GetHeroesDPS().ToString();
		SingletonMono<CanvasManager>.instance.mCurHeroDPS.text = totalHeroDPSStr;
		SingletonMono<CanvasManager>.instance.mUIHeroTab.mCurHeroDPSTxt.text = totalHeroDPSStr;;
		Singleton<MCSkillManager>.instance.Update(Time.deltaTime);
		// Only one of the two timers runs per frame: the hide timer while the 10/100 buttons show,
		// otherwise the row button timer.
		if(mUITab && mUITab.mUpgrade10Btn.gameObject.activeSelf) {
			mSpecialBtnTimer -= Time.deltaTime;
			if(mSpecialBtnTimer <= 0) {
				ShowSpecialBtn(false);
			}
		} else if(mDisableRowBtnTimer >= 0) {
			mDisableRowBtnTimer -= Time.deltaTime;
			if(mDisableRowBtnTimer <= 0) {
				mUITab.mRowBtn.interactable = true;
			}
		}

		if(mIsDoneGiant) {
			mDoneGaintTimer += Time.deltaTime;
			if(mDoneGaintTimer >= 1) {
				gameObject.transform.DOScale(new Vector3(0.7f, 0.7f, 1), 0.5f);
				mDoneGaintTimer = 0;
				mIsDoneGiant = false;
			}
		}
	}
	
	/// <summary>
	/// Skips the crit roll, skills 4 and 5 and tap statistics; the hit is only scaled by skill 1's
	/// multi effect value and logged for DPS.
	/// </summary>
	public void CloneAttack() {
		if(!SingletonMono<EnemyManager>.instance.CurEnemy || !SingletonMono<EnemyManager>.instance.CurEnemy.CanAttacked())
			return;

		TapOrcNumber dmg = mRealDamage;
		if(mUnityDurationTimer > 0) {
			dmg += Singleton<HeroManager>.instance.GetHeroesDPS();
		}
		dmg = dmg * Singleton<MCSkillManager>.instance.GetMultiEffectValue(1);
		SingletonMono<EnemyManager>.instance.CurEnemy.Attacked(dmg, true);
		mDmgPerSecondList.Add(new DamageRecord(dmg));
	}

	public void Attack() {
		// From idle a new swing is triggered; mid-swing, once past 15% of the state, only the next
		// swing index is queued, and skill_1 is never interrupted.
		if(mAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle")) {
			mHitCounter = (mHitCounter + 1) % NUM_ATTACK;
			mAnimator.SetInteger("HitCounter", mHitCounter);
			mAnimator.SetTrigger("Attack");
		} else if(!mAnimator.GetCurrentAnimatorStateInfo(0).IsName("skill_1")) {
			if(mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.15) {
				mHitCounter = (mHitCounter + 1) % NUM_ATTACK;
				mAnimator.SetInteger("HitCounter", mHitCounter);
			}
		}
		// The sound plays even when no enemy can be hit.
		SingletonMono<TOSoundManager>.instance.PlaySFX("BladeSlice" + (mHitCounter + 1).ToString(), false, 0);

		if(!SingletonMono<EnemyManager>.instance.CurEnemy || !SingletonMono<EnemyManager>.instance.CurEnemy.CanAttacked())
			return;

		Singleton<GameParameter>.instance.mTotalHit++;
		TapOrcNumber dmg = mRealDamage;
		bool isCrit = false;
		if(mUnityDurationTimer > 0) {
			dmg += Singleton<HeroManager>.instance.GetHeroesDPS();
		}

		// A pending giant hit is consumed here: it deals the enemy's MaxHP and skips the skill 4
		// bonus and the crit roll.
		if(SingletonMono<DiamondSkillManager>.instance.mOnGaint) {
			SingletonMono<DiamondSkillManager>.instance.mOnGaint = false;
			mIsDoneGiant = true;
			dmg = SingletonMono<EnemyManager>.instance.CurEnemy.MaxHP;
			DOTween.Punch(() => Camera.main.transform.position, pos => Camera.main.transform.position = pos, Vector3.up, 1, 10, 1);
		} else {
			if(Singleton<MCSkillManager>.instance.IsSkillActive(4)) {
				// Skill 4 adds a percentage: value 50 with multi 2 adds dmg * 100 / 100, doubling
				// the hit.
				dmg += dmg * Singleton<MCSkillManager>.instance.GetSkillValue(4) * Singleton<MCSkillManager>.instance.GetMultiEffectValue(4) / 100;
			}
			float critBonus = 0;
			if(Singleton<MCSkillManager>.instance.IsSkillActive(2)) {
				critBonus = Singleton<MCSkillManager>.instance.GetSkillValue(2) * Singleton<MCSkillManager>.instance.GetMultiEffectValue(2) / 100f;
			}
			// Skill 2 raises the chance by value * multi / 100: 10 * 1 / 100 = 0.1 turns a 0.05
			// chance into 0.15.
			if(Random.Range(0f, 1f) <= GetCritChange() + critBonus) {
				dmg *= GetCritDamage();
				isCrit = true;
			}
		}

		SingletonMono<EnemyManager>.instance.CurEnemy.Attacked(dmg, true);
		mDmgPerSecondList.Add(new DamageRecord(dmg));

		if(isCrit) {
			Singleton<TrophyManager>.instance.AddTrophyRecord("CRIT_HIT", 1);
			Singleton<GameParameter>.instance.mTotalCritHit++;
		}

		// Numbers are shown at most about 30 times per second, though every hit still deals and
		// logs damage.
		if(Time.realtimeSinceStartup - mTouchTimer >= 1f / 30) {
			SingletonMono<TextIndicatorMgr>.instance.AddTextIndicator("dmg_font", dmg.ToString(), 1, 0.4f, new Vector3(Random.Range(-0.3f, 0.3f), 2, -7), new Vector3(0, 4, 0), isCrit ? 1.5f : 1);
			mTouchTimer = Time.realtimeSinceStartup;
		}

		if(Singleton<MCSkillManager>.instance.IsSkillActive(5)) {
			// Skill 5 pays value * multi percent of the enemy's gold reward per tap, and at least
			// 1 gold.
			TapOrcNumber goldReward = SingletonMono<EnemyManager>.instance.EnemyGoldReward * Singleton<MCSkillManager>.instance.GetSkillValue(5) * Singleton<MCSkillManager>.instance.GetMultiEffectValue(5) / 100;
			if(goldReward < 1) {
				goldReward = 1;
			}
			SingletonMono<GoldManager>.instance.AddEnemyGoldReward(goldReward);
		}

		Singleton<TrophyManager>.instance.AddTrophyRecord("TAP", 1);
	}

	public void UpdateIncrDamageAndGold() {
		// The single-level gain is the curve at the current level; the 10-level sum covers levels
		// mLevel..mLevel+9, and the same running total continues to mLevel+99 for the 100-level
		// sum.
		mBaseIncrDamage = TapOrcNumber.TapOrcPow(BASE_D, mLevel, RID_LV_D);
		TapOrcNumber incrDamage = 0;
		for(int i = 0; i < 10; ++i) {
			incrDamage += TapOrcNumber.TapOrcPow(BASE_D, mLevel + i, RID_LV_D);
		}
		mBaseIncrDamage10Level = incrDamage;
		for(int i = 10; i < 100; ++i) {
			incrDamage += TapOrcNumber.TapOrcPow(BASE_D, mLevel + i, RID_LV_D);
		}
		mBaseIncrDamage100Level = incrDamage;

		// Real damage depends on the base values just computed, so it must follow them.
		CalculateRealDamage();

		// Each level costs FACTOR_G plus that level plus the gold curve at that level; the 10 and
		// 100 level costs are running sums of these.
		mGold2Up1Level = (FACTOR_G + mLevel) + TapOrcNumber.TapOrcPow(BASE_G, mLevel, RID_LV_G);
		TapOrcNumber gold = 0;
		for(int i = 0; i < 10; ++i) {
			gold += (FACTOR_G + (mLevel + i)) + TapOrcNumber.TapOrcPow(BASE_G, mLevel + i, RID_LV_G);
		}
		mGold2Up10Level = gold;
		for(int i = 10; i < 100; ++i) {
			gold += (FACTOR_G + (mLevel + i)) + TapOrcNumber.TapOrcPow(BASE_G, mLevel + i, RID_LV_G);
		}
		mGold2Up100Level = gold;
	}

	/// <summary>
	/// Accepts only 1, 10 or 100 levels and does nothing when gold is short.
	/// </summary>
	void LevelUp(int nLevel) {
		if(nLevel != 1 && nLevel != 10 && nLevel != 100)
			return;

		TapOrcNumber gold = GetGold2Update(nLevel);
		if(SingletonMono<GoldManager>.instance.CurrentGold < gold)
			return;

		// One level-up effect is reused by resetting its timer instead of spawning another.
		if(mLevelUpEfx != null) {
			mLevelUpEfx.mTimer = 3;
		} else {
			GameObject levelUpEfx = Object.Instantiate(mMCLevelUpEfx, gameObject.transform.position + new Vector3(0f, 0f, -0.5f), Quaternion.identity);
			mLevelUpEfx = levelUpEfx.GetComponent<EfxLevelUp>();
			mLevelUpEfx.mTimer = 3;
		}

		if(nLevel == 1) {
			LevelUp();
		} else if(nLevel == 10) {
			mLevel += 10;
			mBaseDamage += mBaseIncrDamage10Level;
		} else if(nLevel == 100) {
			mLevel += 100;
			mBaseDamage += mBaseIncrDamage100Level;
		}

		// Every third purchase shows the 10/100 buttons, and buying 10 or 100 levels shows them
		// again, restarting their 3 second timer.
		mSpecialBtnCouter++;
		if(mSpecialBtnCouter >= 3) {
			mSpecialBtnCouter = 0;
			ShowSpecialBtn(true);
		}
		if(nLevel != 1) {
			ShowSpecialBtn(true);
		}

		// The price paid was read before the level changed; costs are recomputed afterwards for
		// the new level.
		SingletonMono<GoldManager>.instance.PayGold(gold);
		UpdateIncrDamageAndGold();
		RefreshUI();
		RefreshUIByGold();
	}

	public void RefreshUIByGold() {
		if(SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Up1Level) {
			mUITab.mUpgradeBtnImage.sprite = mEnableBtnSpr;
		} else {
			mUITab.mUpgradeBtnImage.sprite = mDisableBtnSpr;
		}

		// The special buttons hide as soon as 10 levels become unaffordable.
		if(mUITab.mUpgrade10Btn.gameObject.activeSelf) {
			if(SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Up10Level) {
				mUITab.mUpgrade10Btn.interactable = true;
			} else {
				mUITab.mUpgrade10Btn.interactable = false;
				ShowSpecialBtn(false);
			}
			if(SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Up100Level) {
				mUITab.mUpgrade100Btn.interactable = true;
			} else {
				mUITab.mUpgrade100Btn.interactable = false;
			}
		}

		// The tab's new icon stays on while MCSkillManager still reports a new icon of its own.
		if(mLevel == 1 && SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Up1Level) {
			mUITab.mNewIcon.SetActive(true);
			SingletonMono<CanvasManager>.instance.mUIMCTab.mNewIcon.SetActive(true);
		} else {
			mUITab.mNewIcon.SetActive(false);
			if(!Singleton<MCSkillManager>.instance.HaveNewIcon()) {
				SingletonMono<CanvasManager>.instance.mUIMCTab.mNewIcon.SetActive(false);
			}
		}
		Singleton<MCSkillManager>.instance.RefreshUIByGold();
	}

	public void AddAttackTrailEfx() {
	}

	public void OnUpgradeBtnClick() {
		if(SingletonMono<GoldManager>.instance.CurrentGold < GetGold2Update(1))
			return;
		LevelUp(1);
	}

	/// <summary>
	/// Returns 0 for any count other than 1, 10 or 100.
	/// </summary>
	public TapOrcNumber GetGold2Update(int level) {
		if(level == 1) {
			return mGold2Up1Level;
		} else if(level == 10) {
			return mGold2Up10Level;
		} else if(level == 100) {
			return mGold2Up100Level;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// mBaseIncrDamage still holds the gain computed for the old level, so callers must run
	/// UpdateIncrDamageAndGold before the next step.
	/// </summary>
	void LevelUp() {
		mLevel++;
		mBaseDamage += mBaseIncrDamage;
	}

	public void ActiveSkill1() {
		mAnimator.SetTrigger("Skill1");
	}

	public void OnDoneSkill1() {
		DOTween.Punch(() => Camera.main.transform.position, pos => Camera.main.transform.position = pos, Vector3.up, 1, 10, 1);
		TapOrcNumber dmg = mRealDamage;
		if(mUnityDurationTimer > 0) {
			dmg += Singleton<HeroManager>.instance.GetHeroesDPS();
		}
		// Skill damage is the current hit times skill 0's value and its multi effect value.
		dmg = dmg * Singleton<MCSkillManager>.instance.GetSkillValue(0) * Singleton<MCSkillManager>.instance.GetMultiEffectValue(0);
		
		SingletonMono<EnemyManager>.instance.CurEnemy.Attacked(dmg, true);

		GameObject mcSkillEfx = Object.Instantiate(mMCSkill1Efx);
		mcSkillEfx.transform.position = gameObject.transform.position + new Vector3(0f, 2f, -0.5f);
		Object.Destroy(mcSkillEfx, 1);
	}

	/// <summary>
	/// Resets level and damage to 1, runs each manager's prestige step, adds mRelicWhenPrestige
	/// relics after GoldManager's own prestige step, then saves and refreshes.
	/// </summary>
	public void OnPrestigeBtn() {
		SingletonMono<CanvasManager>.instance.OnTabBtn(-1);
		mLevel = 1;
		mBaseDamage = 1;

		UpdateIncrDamageAndGold();
		Singleton<MCSkillManager>.instance.Prestige();
		Singleton<HeroManager>.instance.Prestige();
		SingletonMono<EnemyManager>.instance.Prestige();
		SingletonMono<FairyManager>.instance.Prestige();

		Singleton<GameParameter>.instance.Refresh();

		SingletonMono<Gameplay>.instance.NumPrestige = SingletonMono<Gameplay>.instance.NumPrestige + 1;
		SingletonMono<GoldManager>.instance.Prestige();
		SingletonMono<GoldManager>.instance.AddRelic(mRelicWhenPrestige);
		if(mRelicWhenPrestige > 0) {
			Singleton<TrophyManager>.instance.AddTrophyRecord("PRESTIGE", 1);
		}
		SingletonMono<Gameplay>.instance.Prestige();
		SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.gameObject.SetActive(false);
		
		Singleton<SaveGameManager>.instance.CollectInfoToSave();
		Singleton<SaveGameManager>.instance.SaveGame();

		RefreshUI();
		RefreshUIByGold();
	}

	/// <summary>
	/// Showing starts a 3 second hide timer; hiding disables the row button for 2 seconds.
	/// </summary>
	void ShowSpecialBtn(bool show) {
		mUITab.mUpgrade10Btn.gameObject.SetActive(show);
		mUITab.mUpgrade100Btn.gameObject.SetActive(show);
		if(show) {
			mSpecialBtnTimer = 3;
		} else {
			mUITab.mRowBtn.interactable = false;
			mDisableRowBtnTimer = 2;
		}
	}

	/// <summary>
	/// Same condition RefreshUIByGold uses for the new icon.
	/// </summary>
	public bool HaveNewIcon() {
		return mLevel == 1 && SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Up1Level;
	}

	/// <summary>
	/// AddTrail1 to AddTrail6 activate mTrails[0] to mTrails[5], so the array needs at least six
	/// entries.
	/// </summary>
	public GameObject[] mTrails;
	public void AddTrail1() {
		mTrails[0].SetActive(true);
	}
	public void AddTrail2() {
		mTrails[1].SetActive(true);
	}
	public void AddTrail3() {
		mTrails[2].SetActive(true);
	}
	public void AddTrail4() {
		mTrails[3].SetActive(true);
	}
	public void AddTrail5() {
		mTrails[4].SetActive(true);
	}
	public void AddTrail6() {
		mTrails[5].SetActive(true);
	}
	/// <summary>
	/// Opens the 30 second window that Update counts down.
	/// </summary>
	public void PlaySkillUnity() {
		mUnityDurationTimer = 30;
		mPetSkillUnityEfx.SetActive(true);
	}
}
