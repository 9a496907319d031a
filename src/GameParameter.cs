/*
 * Holds the shared percent bonuses and lifetime counters read across gameplay, such as
 * FairyManager's gold formula. Init copies the counters from the save. Refresh zeroes the
 * hero-derived bonuses, has HeroManager recompute them, and then updates the main character and UI
 * in that order. The artifact and pet bonuses are left untouched by Refresh, so their owners keep
 * them current.
 */
using UnityEngine;
using GFramework;

public class GameParameter : Singleton<GameParameter> {
	public float mIncrMCCritChange = 0;
	public int mIncrMCCritDmg = 0;
	public int mIncrMCTapDmg = 0;
	public int mIncrAllDmgByHero = 0;
	public int mIncrEnemyGold = 0;
    public int mIncrFairyGold = 0;
    public int mIncrOfflineGold = 0;

	public float mIncrMCCritChangeByArtifact = 0;
	public int mIncrMCCritDmgByArtifact = 0;
	public int mIncrAllDmgByArtifact = 0;
	public int mIncrGoldKingChange = 0;

	public int mDecReviveTime = 0;
	public int mIncrRelicWhenPresgite = 0;
	public int mIncrDiamondKingChange = 0;

	public int mIncrFairyGoldByArtifact = 0;
	public int mIncrEnemyGoldByArtifact = 0;
	public int mDecMontersStage = 0;

	public int mIncrHeroDmgByPet = 0;
	public int mIncrHeroAttackSpeedByPet = 0;
	public int mIncrFairyGoldByPet = 0;
	public int mIncrAutoTapByPet = 0;

    /// <summary>
    /// Lifetime counters loaded in Init, after the save is loaded. mTotalTreasureOpened is raised
    /// by FairyManager.GetRandomReward.
    /// </summary>
    public TapOrcUtility.TapOrcNumber mTotalGold = 0;
    public long mTotalHit;
    public long mTotalEnemyKilled;
    public long mTotalBossKilled;
    public long mTotalCritHit;
    public long mTotalTreasureOpened;

    public int mHighestLevel;

    public int mTotalRelic;

    public void Init()
    {
        mTotalGold = new TapOrcUtility.TapOrcNumber(Singleton<SaveGameManager>.instance.mSGTotalGold);
        mTotalHit = Singleton<SaveGameManager>.instance.mSGTotalHit;
        mTotalEnemyKilled = Singleton<SaveGameManager>.instance.mSGTotalEnemyKilled;
        mTotalBossKilled = Singleton<SaveGameManager>.instance.mSGTotalBossKilled;
        mTotalCritHit = Singleton<SaveGameManager>.instance.mSGTotalCritHit;
        mTotalTreasureOpened = Singleton<SaveGameManager>.instance.mSGTotalTreasureOpened;
        mHighestLevel = Singleton<SaveGameManager>.instance.mSGHighestLevel;
        mTotalRelic = Singleton<SaveGameManager>.instance.mSGTotalRelic;
    }

	public void Refresh() {
		// These bonuses are zeroed before HeroManager.CalculateGameParameter runs, so repeated
		// refreshes start from zero instead of adding to the old values.
		mIncrMCCritChange = 0;
		mIncrMCCritDmg = 0;
		mIncrMCTapDmg = 0;
		mIncrAllDmgByHero = 0;
		mIncrEnemyGold = 0;
        mIncrFairyGold = 0;
        mIncrOfflineGold = 0;
		Singleton<HeroManager>.instance.CalculateGameParameter ();
		SingletonMono<MainCharacter> .instance.CalculateRealDamage ();
		SingletonMono<MainCharacter> .instance.RefreshUI ();
		Singleton<HeroManager>.instance.RefreshByGameparameter ();
		// The shown all-damage figure is the artifact share plus the hero share. For example, 40
		// and 15 display as 55.
		SingletonMono<CanvasManager>.instance.mUIAntifactTab.mAllDamageIncrTxt.text = (mIncrAllDmgByArtifact + mIncrAllDmgByHero).ToString();
	}

	public void Prestige() {
		mIncrMCCritChange = 0;
		mIncrMCCritDmg = 0;
		mIncrMCTapDmg = 0;
		mIncrAllDmgByHero = 0;
		mIncrEnemyGold = 0;
        mIncrFairyGold = 0;
		// Refresh zeroes these same fields again, along with mIncrOfflineGold, before recomputing.
		Refresh ();
	}
}
