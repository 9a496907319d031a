/*
 * Keeps the hero controllers in a list sorted by hero ID. It also keeps the IDs of heroes that are
 * bought and alive, the IDs of heroes that are bought but dead, and how many heroes are unlocked.
 * Init restores those lists and the count from the save manager, then configures every registered
 * hero and the UI. Update unlocks heroes one at a time in list order, and KillRandomHero and
 * ReviveHero act on the heroes. DPS, level and stat-bonus totals add up active IDs only, and
 * Prestige clears all of this state.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

public class HeroManager : GFramework.Singleton<HeroManager> {

	/// <summary>
	/// AddHero keeps this sorted by mHeroID; lookups here index it by hero ID, which matches list
	/// position only when every ID from 0 upward has been added.
	/// </summary>
	List<HeroController> mHeroesList = new List<HeroController>();

	List<int> mHeroesActiveIDList = new List<int>();
	public List<int> HeroesActiveIDList { get { return mHeroesActiveIDList; } }	

	List<int> mHeroesDieIDList = new List<int>();
	public List<int> HeroesDieIDList { get { return mHeroesDieIDList; } }	

	public static int NUM_HEROES = 13;
	int nUnlockedHeroes = 0;

	public int UnlockedHeroes { get { return nUnlockedHeroes; } }

	public List<HeroController> HeroesList { get { return mHeroesList; } }

	public string[] mHeroInfoList;

	float mAttackSpeed = 1f;
	/// <summary>
	/// Reading scales the stored speed by the pet's percentage bonus, e.g. 1 with a bonus of 20
	/// gives 1.2; setting stores the raw value and pushes it to every registered hero.
	/// </summary>
	public float HeroAttackSpeed { 
		get { 
			return mAttackSpeed * (1f + GFramework.Singleton<GameParameter>.instance.mIncrHeroAttackSpeedByPet / 100f);
		} 
		set { 
			mAttackSpeed = value; 
			ApplyHeroesAttackSpeed(); 
		} 
	}

	/// <summary>
	/// Init sets this to 10 raised to the lowest weapon level across heroes, e.g. a lowest level of
	/// 3 gives 1000.
	/// </summary>
	long mFullSetWaeponBonus = 0;
	public long FullSetWaeponBonus { get { return mFullSetWaeponBonus; } }

	#region Main
	public void Init() {
		// Restore from save
		nUnlockedHeroes = GFramework.Singleton<SaveGameManager>.instance.mSGCurrentHeroUnlocked;
		// The active and dead ID lists become the save manager's own list objects, so changes made
		// here also change them.
		mHeroesActiveIDList = GFramework.Singleton<SaveGameManager>.instance.mSGHeroActiveList;
		mHeroesDieIDList = GFramework.Singleton<SaveGameManager>.instance.mSGHeroDieList;
		// When the saved string ends with ';', as GetHeroesInfo writes it, Split leaves an empty
		// last entry.
		mHeroInfoList = GFramework.Singleton<SaveGameManager>.instance.mSGHeroesInfoStr.Split(new char[]{';'});

		List<ConfigHeroesRecord> configHeroes = GFramework.Singleton<ConfigManager>.instance.configHeroes.GetConfigHeroes();

		// Each hero gets its config record, looked up by mHeroID, before the UI tab is initialised
		// and before its own Init and post-load update run.
		foreach (HeroController hero in mHeroesList) {
			hero.InitWithConfig(configHeroes[hero.mHeroID]);
		}

		if (mHeroSummonByPet != null) {
			mHeroSummonByPet.InitSpecialHero();
		}

		// Init UI tab
		GFramework.SingletonMono<CanvasManager>.instance.mUIHeroTab.Init();

		foreach(HeroController hero in mHeroesList){
			hero.Init();
		}

		mFullSetWaeponBonus = (long)Mathf.Pow(10, GetFullSetWeaponLevel());

		foreach (HeroController hero in mHeroesList) {
			hero.UpdateAfterLoadSave();
		}

		GFramework.SingletonMono<PopupManager>.instance.mPopUpWeaponsHeroes.Init();
	}

	// Bonus DPS
	public TapOrcUtility.TapOrcNumber GetHeroesDPS(){
		TapOrcUtility.TapOrcNumber dps = 0;

		// Only bought, living heroes count; KillRandomHero removes dead IDs from this list.
		foreach(int active in mHeroesActiveIDList){
			dps += mHeroesList[active].RealDamage;
		}

		return dps;
	}

	public void AddHero(HeroController hero, int id) {
		// A special hero is kept apart as the pet-summoned hero and never enters the roster.
		if (hero.mIsSpecialHero) {
			mHeroSummonByPet = hero;
			return;
		}

		// Out-of-range or already registered IDs are ignored, so each ID appears at most once.
		if (id < 0 || id >= NUM_HEROES)
			return;

		// if we have hero controller just add 1 time
		foreach (HeroController h in mHeroesList) {
			if(h.mHeroID == id){
				return;
			}
		}
		mHeroesList.Add(hero);
		// Sorting after each add keeps ID order whatever order heroes register in.
		mHeroesList.Sort((HeroController h1, HeroController h2) => {
			return h1.mHeroID.CompareTo(h2.mHeroID);
		});
	}

	public void BuyHero(int id) {
		if (!mHeroesActiveIDList.Contains(id)) {
			mHeroesActiveIDList.Add(id);
		}
	}

	void ApplyHeroesAttackSpeed() {
		foreach (HeroController hero in mHeroesList) {
			hero.ApplyHeroAttackSpeed();
		}
	}

	public void Update() {
		// With nothing unlocked, the first hero unlocks at once. After that, the next hero unlocks
		// once the last unlocked one has a level or its level-up cost fits in current gold. For
		// example, with 3 unlocked it checks index 2 and unlocks index 3, stopping at NUM_HEROES.
		if (nUnlockedHeroes == 0) {
			UnlockNextHero();
		} else if (nUnlockedHeroes < NUM_HEROES) {
			HeroController hero = mHeroesList[nUnlockedHeroes - 1];
			if (hero.HeroLevel > 0 || hero.Gold2UpLevel <= GFramework.SingletonMono<GoldManager>.instance.CurrentGold) {
				UnlockNextHero();
			}
		}
	}

	public void UnlockNextHero() {
		mHeroesList[nUnlockedHeroes].UnlockHero();
		nUnlockedHeroes++;
	}

	public HeroController GetHero(int id) {
		return mHeroesList[id];
	}

	//PET HERO
	HeroController mHeroSummonByPet = null;
	#endregion

	#region Other
	public void KillRandomHero(string enemyName) {
		if (mHeroesActiveIDList.Count == 0)
			return;

		// shield protect hero
		if (GFramework.SingletonMono<DiamondSkillManager>.instance.mOnGuardianShield)
			return;

		// With int bounds, Random.Range excludes the upper bound, so every active ID is equally
		// likely.
		int pickID = mHeroesActiveIDList[UnityEngine.Random.Range(0, mHeroesActiveIDList.Count)];

		// Moves the ID from the active list to the dead list before the hero's death handling and
		// the revive popup.
		mHeroesActiveIDList.Remove(pickID);
		mHeroesDieIDList.Add(pickID);

		mHeroesList[pickID].Die(false);

		// show notice enemy kill
		GFramework.SingletonMono<PopupManager>.instance.mPopUpRevive.mEnemyNameTxt.text = enemyName;
		GFramework.SingletonMono<PopupManager>.instance.ShowPopupRevive();
	}

	public void RefreshUIByGold() {
		foreach (HeroController hero in mHeroesList) {
			hero.UpdateUIByGold();
		}
	}

	public void RefreshByGameparameter() {
		foreach (HeroController hero in mHeroesList) {
			hero.CalculateRealDamage();
			hero.RefreshUI();
		}
	}

	// Active shield effect (from diamond skill)
	public void EnableSheild(bool enable) {
		foreach (HeroController hero in mHeroesList) {
			hero.ActiveSheildEfx(enable);
		}
	}
	#endregion

	#region Save Game
	/// <summary>
	/// Writes one entry per hero in list order, each ending with ';', the separator Init splits on.
	/// </summary>
	public string GetHeroesInfo() {
		string info = string.Empty;

		for(int i = 0; i < mHeroesList.Count; i++){
			HeroController hero = mHeroesList[i];

			info += hero.HeroLevel + hero.GetSkillStatus() + '-' + hero.DieTimer.ToString(CultureInfo.InvariantCulture) + ';';
		}

		return info;
	}

	public string GetHeroesWeaponInfo() {
		string info = string.Empty;

		for(int i = 0; i < mHeroesList.Count; i++){
			HeroController hero = mHeroesList[i];
			info += hero.Weapon.WeaponLevel + "-";
		}

		// Drops the trailing '-', so levels 2, 0 and 5 give "2-0-5"; with no heroes the result
		// stays empty.
		if (info != string.Empty) {
			info = info.Substring(0, info.Length - 1);
		}

		return info;
	}
	#endregion

	public int GetAllHeroLvl() {
		int lvl = 0;
		foreach (int active in mHeroesActiveIDList) {
			lvl += mHeroesList[active].HeroLevel;
		}
		return lvl;
	}

	public bool FullHeroLive(){
		return mHeroesDieIDList.Count == 0;
	}

	// Prestige Action - reset all hero 
	public void Prestige() {
		// RemoveRange empties the same list objects, which after Init are the save manager's
		// lists.
		nUnlockedHeroes = 0;
		foreach (HeroController hero in mHeroesList) {
			hero.Prestige();
		}
		mHeroesActiveIDList.RemoveRange(0, mHeroesActiveIDList.Count);
		mHeroesDieIDList.RemoveRange(0, mHeroesDieIDList.Count);
	}

	// Is have new skill
	public bool HaveNewIcon(){
		foreach (HeroController hero in mHeroesList) {
			if (hero.HaveNewIcon()){
				return true;
			}
		}
		return false;
	}

	#region Inr Bonus Game Para
	public void CalculateGameParameter() {
		
		// Adds each active hero's bonuses onto whatever totals GameParameter holds when this runs.
		foreach(int active in mHeroesActiveIDList){
			GFramework.Singleton<GameParameter>.instance.mIncrMCCritChange += mHeroesList[active].mIncrMCCritChange;
			GFramework.Singleton<GameParameter>.instance.mIncrMCCritDmg += mHeroesList[active].mIncrMCCritDmg;
			GFramework.Singleton<GameParameter>.instance.mIncrMCTapDmg += mHeroesList[active].mIncrMCTapDmg;
			GFramework.Singleton<GameParameter>.instance.mIncrAllDmgByHero += mHeroesList[active].mIncrAllDmgByHero;
			GFramework.Singleton<GameParameter>.instance.mIncrEnemyGold += mHeroesList[active].mIncrEnemyGold;
			GFramework.Singleton<GameParameter>.instance.mIncrFairyGold += mHeroesList[active].mIncrFairyGold;
			GFramework.Singleton<GameParameter>.instance.mIncrOfflineGold += mHeroesList[active].mIncrOfflineGold;
		}
	}
	#endregion

	public void ReviveHero(int id) {
		mHeroesList[id].Revive();
	}

	#region Weapon
	// Upgrade for random weapon
	public void GetWeaponByDungeon(){
		// Heroes below the highest weapon level are preferred. If every level is 0, all heroes
		// qualify, and if all share one nonzero level, any hero may be picked. For example, levels
		// 3, 3 and 1 give a max of 3, and only the third hero qualifies.
		int maxLevel = 0;

		// find max weapon level
		foreach(HeroController hero in mHeroesList){
			if (maxLevel < hero.Weapon.WeaponLevel)
				maxLevel = hero.Weapon.WeaponLevel;
		}

		List<HeroController> belowMaxHeroList = new List<HeroController>();
		foreach(HeroController hero in mHeroesList){
			if(maxLevel == 0 || hero.Weapon.WeaponLevel < maxLevel)
				belowMaxHeroList.Add(hero);
		}

		HeroController bonusWeaponHero = null;
		if(belowMaxHeroList.Count == 0) 
			bonusWeaponHero = HeroesList[Random.Range(0, mHeroesList.Count)];
		else
			bonusWeaponHero = belowMaxHeroList[Random.Range(0, belowMaxHeroList.Count)];

		bonusWeaponHero.UpgradeWeapon();
		GFramework.SingletonMono<Gameplay>.instance.AddGetWeaponEfx(bonusWeaponHero.Weapon.WeaponSprite);
	}

	public static int MAX_WEAPON_LEVEL = 10;

	public int GetFullSetWeaponLevel(){
		// The result never exceeds MAX_WEAPON_LEVEL; with no heroes it is exactly that value.
		int min = MAX_WEAPON_LEVEL;
		foreach(HeroController hero in HeroesList){
			if(min > hero.Weapon.WeaponLevel)
				min = hero.Weapon.WeaponLevel;
		}
		return min;
	}

	public bool GetAllWeapon( ){
		foreach(HeroController hero in HeroesList){
			// Gives true only when every weapon has reached MAX_WEAPON_LEVEL; an empty roster also
			// gives true.
			if (hero.Weapon.WeaponLevel < MAX_WEAPON_LEVEL) {
				return false;
			}
		}

		return true;
	}
	#endregion

	public List<string> GetBaseDmgToSave(){
		List<string> list = new List<string>();
		foreach (HeroController hero in HeroesList) {
			list.Add(hero.BaseDamage.ToSaveString());
		}
		return list;
	}

	public void CallSuperHero(int callTime) {
		if (mHeroSummonByPet != null) {
			mHeroSummonByPet.CallByPet(callTime);
		}
	}
}
