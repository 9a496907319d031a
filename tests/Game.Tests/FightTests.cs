using System;
using System.Linq;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using Xunit;

/// <summary>Tapping, coins, maps and bosses, the main character's levels and skills, prestige and offline gold.</summary>
public class FightTests
{
	static GoldManager Gold { get { return SingletonMono<GoldManager>.instance; } }
	static Gameplay Game { get { return SingletonMono<Gameplay>.instance; } }
	static MainCharacter MC { get { return SingletonMono<MainCharacter>.instance; } }
	static GameParameter Param { get { return Singleton<GameParameter>.instance; } }
	static CanvasManager Canvas { get { return SingletonMono<CanvasManager>.instance; } }

	/// <summary>The tab row of MC skill i (rows are made in skill order).</summary>
	static UIMCSkillElement SkillRow(int i)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(UIMCSkillElement)).Cast<UIMCSkillElement>().ElementAt(i);
	}

	/// <summary>Opens the MC tab and buys 3 single levels, then 100-level steps while the bulk buttons show.</summary>
	static string LevelUpMC(int hundreds)
	{
		Gold.AddGold(new TapOrcNumber(1, 60));
		string cmds = "click mMCTabBtn;press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick";
		for (int i = 0; i < hundreds; i++) cmds += ";click mUpgrade100Btn";
		return TestGame.Play(cmds + ";show");
	}

	static CoinController FallingCoin(int gold)
	{
		Gold.AddEnemyGoldReward(gold);
		return UnityEngine.Object.FindObjectsOfType(typeof(CoinController)).Cast<CoinController>().Single(c => c.gameObject.activeInHierarchy && c.BaseGold == gold);
	}

	static void StepUntilLanded(CoinController coin)
	{
		Engine.Step();
		for (int i = 0; i < 300 && coin.GetComponent<Rigidbody2D>().velocity != Vector2.zero; i++) Engine.Step();
	}

	// ---- Job 2: tap to attack ----

	[Fact]
	public void TapsHitCritsKillAndTheCoinLandsThenFliesIntoTheGold()
	{
		TestGame.StartPastTutorial();
		Enemy enemy = SingletonMono<EnemyManager>.instance.CurEnemy;
		Param.mIncrMCCritChangeByArtifact = -1f;
		string shown = TestGame.Play("tap 540 900;show");
		Assert.Contains("CanvasManager/mEnemyCurrentHP: 5", shown);

		// A total crit chance of 1 always crits: 5 times the tap damage, which kills the 5 left.
		Param.mIncrMCCritChangeByArtifact = 1f;
		TestGame.Play("tap 540 900;wait 0.2");
		Assert.False(enemy.CanAttacked());
		Assert.Equal(2, Param.mTotalHit);
		Assert.Equal(1, Param.mTotalCritHit);
		Assert.True(Gold.CurrentGold == 0);

		shown = TestGame.Play("wait 10;show");
		Assert.True(Gold.CurrentGold == enemy.Gold && enemy.Gold > 0);
		Assert.Contains("CanvasManager/mTotalGold: " + enemy.Gold, shown);
		Assert.Contains("CanvasManager/mEnemyCounterText: 1/10", shown);
	}

	[Fact]
	public void ALandedCoinTappedFliesAtOnceAndOneInFlightAtPrestigeAddsNothing()
	{
		TestGame.StartPastTutorial();
		CoinController coin = FallingCoin(40);
		// Tapped in the air, it is not taken.
		TestGame.Play(TestGame.TapAt(coin.transform.position));
		TestGame.Play("wait 0.1");
		Assert.True(coin.GetComponent<Rigidbody2D>().velocity != Vector2.zero);

		StepUntilLanded(coin);
		TestGame.Play(TestGame.TapAt(coin.transform.position));
		TestGame.Play("wait 1.6");
		Assert.True(Gold.CurrentGold == 40);

		// The next coin is stamped with the prestige count; a prestige before it arrives voids it.
		coin = FallingCoin(41);
		StepUntilLanded(coin);
		TestGame.Play(TestGame.TapAt(coin.transform.position));
		Game.NumPrestige++;
		TestGame.Play("wait 2");
		Assert.True(Gold.CurrentGold == 40);
		Assert.False(coin.gameObject.activeSelf);
	}

	// ---- Job 3: bosses and maps ----

	[Fact]
	public void TenKillsBringTheBossAndItsDeathOpensMap2()
	{
		TestGame.StartPastTutorial();
		LevelUpMC(1);
		string shown = "";
		for (int i = 0; i < 10; i++) shown = TestGame.Play("tap 540 900;wait 2;show");
		Assert.Contains("CanvasManager/mBossTimerTxt: 00:2", shown);
		Assert.DoesNotContain("mEnemyCounterText", shown);

		// Left, the boss gives way to enemies until the fight button brings it back.
		TestGame.Play("press CanvasManager.OnLeaveBossBtn");
		Assert.True(Canvas.mFightBossBtn.gameObject.activeSelf);
		shown = TestGame.Play("press CanvasManager.OnFightBossBtn;show");
		Assert.Contains("CanvasManager/mBossTimerTxt: 00:", shown);

		shown = TestGame.Play("tap 540 900;wait 3;show");
		Assert.Contains("CanvasManager/mPreMapTxt: 1", shown);
		Assert.Contains("CanvasManager/mCurMapTxt: 2", shown);
		Assert.Contains("CanvasManager/mNextMapTxt: 3", shown);
		Assert.Contains("CanvasManager/mEnemyCounterText: 0/10", shown);
		Assert.DoesNotContain("mBossTimerTxt", shown);
		Assert.Equal(2, Param.mHighestLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("CURRENT_MAP"));
		Assert.Equal(1, Param.mTotalBossKilled);
		// The daily mission "Defeat 50 enemies" counts the ten, not the boss.
		Assert.Equal(10, Singleton<SaveGameManager>.instance.getCurActionMission(4));
	}

	[Fact]
	public void ARelicComesOnEveryTenthMapFrom70Only()
	{
		TestGame.StartPastTutorial();
		int[] from = { 59, 68, 69, 70, 78, 79, 119 };
		long[] relics = { 0, 0, 1, 1, 1, 2, 3 };
		for (int i = 0; i < from.Length; i++)
		{
			Game.Map = from[i];
			Game.GoToNewMap();
			Assert.Equal(relics[i], Gold.CurrentRelic);
		}
		Assert.True(Canvas.mStageRelicInfo.activeSelf);
		Assert.Equal("120", Canvas.mCurMapTxt.text);
	}

	[Fact]
	public void TheDungeonButtonShowsFromMap40WhenItsDayHasCome()
	{
		TestGame.StartPastTutorial();
		DungeonManager dungeon = Singleton<DungeonManager>.instance;
		Game.Map = 38;
		Game.GoToNewMap();
		Assert.False(Canvas.mDungeonBtn.gameObject.activeSelf);

		dungeon.mDungeonTime = DateTime.Now.AddHours(1);
		Game.GoToNewMap();
		Assert.False(Canvas.mDungeonBtn.gameObject.activeSelf);

		dungeon.mDungeonTime = DateTime.Now.AddSeconds(-1);
		Game.GoToNewMap();
		Assert.True(Canvas.mDungeonBtn.gameObject.activeSelf);

		// A scene with the dungeon off hides the button at the start, and a new map leaves it hidden.
		Canvas.EnableDungeon = false;
		Canvas.mDungeonBtn.gameObject.SetActive(false);
		Game.GoToNewMap();
		Assert.False(Canvas.mDungeonBtn.gameObject.activeSelf);
	}

	// ---- Job 4: main character level-up ----

	[Fact]
	public void MCLevelsBySingleThenTenThenHundred()
	{
		TestGame.StartPastTutorial();
		Gold.AddGold(1000);
		string shown = TestGame.Play("click mMCTabBtn;show");
		Assert.Contains("mUIMCUpgradeElement/mGold2UpgradeTxt: 6", shown);
		Assert.Contains("mUIMCUpgradeElement/mMCLevelTxt: 1", shown);

		shown = TestGame.Play("press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick;show");
		Assert.Contains("mUIMCUpgradeElement/mMCLevelTxt: 4", shown);
		Assert.Contains("CanvasManager/mCurTapDmg: 4", shown);
		Assert.True(Gold.CurrentGold == 1000 - 6 - 7 - 8);
		Assert.True(MC.GetGold2Update(10) < Gold.CurrentGold);

		TapOrcNumber ten = MC.GetGold2Update(10);
		TapOrcNumber before = Gold.CurrentGold;
		shown = TestGame.Play("click mUpgrade10Btn;show");
		Assert.Contains("mUIMCUpgradeElement/mMCLevelTxt: 14", shown);
		Assert.True(Gold.CurrentGold == before - ten);

		Gold.AddGold(1000000);
		shown = TestGame.Play("click mUpgrade100Btn;show");
		Assert.Contains("mUIMCUpgradeElement/mMCLevelTxt: 114", shown);
		Assert.True(TestGame.Find<EfxLevelUp>() != null);
	}

	[Fact]
	public void MCLevelUpWithoutTheGoldDoesNothingAndTheBulkButtonsHideAgain()
	{
		TestGame.StartPastTutorial();
		Gold.AddGold(5);
		TestGame.Play("click mMCTabBtn;press MainCharacter.OnUpgradeBtnClick");
		Assert.Equal(1, MC.MCLevel);
		Assert.True(Gold.CurrentGold == 5);

		Gold.AddGold(1000);
		TestGame.Play("press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick;press MainCharacter.OnUpgradeBtnClick");
		UIMCUpgradeElement tab = Canvas.mUIMCTab.mUIMCUpgradeElement;
		Assert.True(tab.mUpgrade10Btn.gameObject.activeSelf);
		Assert.False(tab.mUpgrade100Btn.interactable);
		// They show for 3 seconds; hiding them locks the row button for 2 more.
		TestGame.Play("wait 3.1");
		Assert.False(tab.mUpgrade10Btn.gameObject.activeSelf);
		Assert.False(tab.mRowBtn.interactable);
		TestGame.Play("wait 2.1");
		Assert.True(tab.mRowBtn.interactable);
	}

	// ---- Job 5: MC skills ----

	[Fact]
	public void ShadowCloneIsLearnedUsedAndCoolsDown()
	{
		TestGame.StartPastTutorial();
		LevelUpMC(1);
		SkillRow(1).mUpgradeBtn.onClick.Invoke();
		string shown = TestGame.Play("show");
		Assert.Contains("mUIMCSkillElePrefab(Clone)/mLevelUpTxt: Level Up", shown);
		Assert.Equal(1, Singleton<MCSkillManager>.instance.GetSkill(1).MCSkillLevel);
		MCSkillBtn btn = MC.mSkillBtnList[1];
		Assert.True(btn.gameObject.activeSelf);

		// The clone hits by itself: no tap, yet the map's enemies die.
		shown = TestGame.Play("click mCloseBtn;click mSkillBtn;wait 5;show");
		Assert.True(Param.mTotalEnemyKilled > 0);
		Assert.Equal(0, Param.mTotalHit);
		Assert.Contains("mSkillBtnList1/mTimerTxt: 00:2", shown);
		Assert.False(btn.mSkillBtn.interactable);

		shown = TestGame.Play("wait 26;show");
		Assert.Contains("mSkillBtnList1/mTimerTxt: 09:5", shown);
		Assert.True(btn.mCooldownSlider.gameObject.activeSelf);
		long killed = Param.mTotalEnemyKilled;
		TestGame.Play("wait 3");
		Assert.Equal(killed, Param.mTotalEnemyKilled);
		Assert.False(btn.mSkillBtn.interactable);

		// Time away comes off the cooldown when the game comes back.
		TestGame.Play("pause");
		PlayerPrefs.SetString("FREE_GOLD_TIME", DateTime.Now.AddMinutes(-10).ToString());
		TestGame.Play("resume;wait 0.1");
		Assert.True(btn.mSkillBtn.interactable);
		Assert.False(btn.mTimerTxt.gameObject.activeSelf);
	}

	[Fact]
	public void SkillsNeedTheirLevelAndGoldAndTheInfoPopupsTellTheLockOrLevel()
	{
		TestGame.StartPastTutorial();
		Gold.AddGold(100000);
		TestGame.Play("click mMCTabBtn");
		SkillRow(0).mUpgradeBtn.onClick.Invoke();
		Assert.Equal(0, Singleton<MCSkillManager>.instance.GetSkill(0).MCSkillLevel);
		Assert.True(Gold.CurrentGold == 100000);

		SkillRow(0).mRowBtn.onClick.Invoke();
		string shown = TestGame.Play("show");
		Assert.Contains("mPopUpInfoSkillMC/mTextUnlockTxt: Unlock at Lv", shown);
		Assert.Contains("mPopUpInfoSkillMC/mLevelTxt: 50", shown);
		Assert.Contains("popup: PopUpInfoSkillMC", shown);

		LevelUpMC(1);
		Gold.PayGold(Gold.CurrentGold);
		SkillRow(0).mUpgradeBtn.onClick.Invoke();
		Assert.Equal(0, Singleton<MCSkillManager>.instance.GetSkill(0).MCSkillLevel);
		Gold.AddGold(100000);
		SkillRow(0).mUpgradeBtn.onClick.Invoke();
		SkillRow(0).mUpgradeBtn.onClick.Invoke();
		Assert.Equal(2, Singleton<MCSkillManager>.instance.GetSkill(0).MCSkillLevel);
		SkillRow(0).mRowBtn.onClick.Invoke();
		shown = TestGame.Play("show");
		Assert.Contains("mPopUpInfoSkillMC/mTextUnlockTxt: Level", shown);
		Assert.Contains("mPopUpInfoSkillMC/mLevelTxt: 2", shown);

		// The main character's row opens every skill, unlocked or not.
		TestGame.Play("press PopUpInfoSkillMC.OnCloseButton;wait 2.5");
		Canvas.mUIMCTab.mUIMCUpgradeElement.mRowBtn.onClick.Invoke();
		shown = TestGame.Play("show");
		Assert.Contains("popup: PopUpInfoAllSkillMC", shown);
		Assert.Contains("mPopUpInfoAllSkillMC/mMCLevelTxt: 104", shown);
		Assert.Contains("Duration 30 sec | Cooldown 600 sec", shown);

		// Heavy Strike lands when its animation ends, with no tap.
		Enemy enemy = SingletonMono<EnemyManager>.instance.CurEnemy;
		TestGame.Play("press PopUpInfoAllSkillMC.OnCloseButton;click mCloseBtn;click mSkillBtn;press MainCharacter.OnDoneSkill1");
		Assert.False(enemy.CanAttacked());
		Assert.Equal(0, Param.mTotalHit);
	}

	// ---- Job 7: prestige ----

	[Fact]
	public void PrestigeGivesTheRelicsShownAndStartsAgainFromMap1()
	{
		string dir = TestGame.StartPastTutorial();
		for (int i = 0; i < 9; i++) Game.GoToNewMap();
		// From map 10 a fairy flies by; prestige takes it away.
		TestGame.Play("wait 41");
		GameObject fairy = TestGame.Find<FairyController>().gameObject;
		LevelUpMC(6);
		Assert.Equal(604, MC.MCLevel);
		// Aldric's first skill adds to his own damage; prestige takes it away with his levels.
		HeroController aldric = Singleton<HeroManager>.instance.GetHero(0);
		aldric.LevelUp(1);
		string levelOne = aldric.RealDamageStr;
		aldric.LevelUp(10);
		aldric.LearnSkill();

		// The MC tab's own button is #0; its skill rows follow, Prestige the seventh.
		string shown = TestGame.Play("click mUpgradeBtn#7;show");
		Assert.Contains("popup: PopUpQuestionPrestige", shown);
		// Stage below 80 gives 3^0 = 1, levels 604 / 1000 = 0, doubled by the full-team bonus.
		Assert.Contains("mPopUpQuestionPrestige/mTotalTxt: 2", shown);

		Gold.AddEnemyGoldReward(40);
		shown = TestGame.Play("click mPrestigeBtn;wait 5;show");
		Assert.DoesNotContain("popup: PopUpQuestionPrestige", shown);
		Assert.Contains("CanvasManager/mCurMapTxt: 1", shown);
		Assert.Contains("CanvasManager/mTotalGold: 0", shown);
		Assert.True(fairy == null);
		Assert.Equal(1, MC.MCLevel);
		Assert.Equal(2L, Gold.CurrentRelic);
		Assert.Equal(1, Game.NumPrestige);
		// The save written at once holds the new run, not the last collected one.
		Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_MAP"));
		Assert.Equal("2", PlayerPrefs.GetString("RELIC"));
		Gold.AddGold(100);
		aldric.LevelUp(1);
		Assert.Equal(levelOne, aldric.RealDamageStr);

		TestGame.Play("quit");
		TestGame.Start(dir);
		Assert.Equal(1, Game.NumPrestige);
		Assert.Equal(2L, Gold.CurrentRelic);

		// A save from before the count was kept (-1) takes it from the prestige trophy.
		PlayerPrefs.SetInt("SG_NUM_PRESTIGED", -1);
		PlayerPrefs.Save();
		TestGame.Start(dir);
		Assert.Equal(1, Game.NumPrestige);
	}

	[Fact]
	public void PrestigeAsksFor600LevelsAndAFreshGameHasNone()
	{
		TestGame.StartPastTutorial();
		Assert.Equal(0, Game.NumPrestige);
		LevelUpMC(5);
		SkillRow(6).mUpgradeBtn.onClick.Invoke();
		Assert.False(SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.gameObject.activeSelf);
	}

	// ---- Job 20: offline gold ----

	static void AwayFor(TimeSpan away)
	{
		TestGame.Play("pause");
		PlayerPrefs.SetString("FREE_GOLD_TIME", (DateTime.Now - away).ToString());
		TestGame.Play("resume");
	}

	[Fact]
	public void TenMinutesAwayGiveTheFreeGoldButtonAndItsCoins()
	{
		TestGame.StartPastTutorial();
		Assert.False(Canvas.mFreeGoldBtn.gameObject.activeSelf);
		Gold.AddGold(1000);
		Singleton<HeroManager>.instance.GetHero(0).LevelUp(1);
		TapOrcNumber left = Gold.CurrentGold;

		AwayFor(TimeSpan.FromMinutes(10.5));
		Assert.Equal(10, Game.mOffTime);
		Assert.True(Canvas.mFreeGoldBtn.gameObject.activeSelf);

		ConfigMapRecord map = Singleton<ConfigManager>.instance.configMap.GetConfigMap(1);
		TapOrcNumber free = TapOrcNumber.TapOrcPow(map.BASE_FREE_GOLD + 1, 1, map.RID_LV_FREE_GOLD) * 10;
		TestGame.Play("press CanvasManager.OnFreeGoldBtn;wait 2");
		Assert.False(Canvas.mFreeGoldBtn.gameObject.activeSelf);
		Assert.True(Gold.CurrentGold == left + free, Gold.CurrentGold + " != " + (left + free));
	}

	[Fact]
	public void OfflineGoldNeedsAMinuteAndAHeroIsCappedAtADayAndItsBonusCountsOnce()
	{
		TestGame.StartPastTutorial();
		AwayFor(TimeSpan.FromMinutes(30));
		Assert.False(Canvas.mFreeGoldBtn.gameObject.activeSelf);

		Gold.AddGold(new TapOrcNumber(1, 90));
		HeroController hero = Singleton<HeroManager>.instance.GetHero(1);
		hero.LevelUp(1);
		AwayFor(TimeSpan.FromSeconds(50));
		Assert.False(Canvas.mFreeGoldBtn.gameObject.activeSelf);
		AwayFor(TimeSpan.FromDays(3));
		Assert.Equal(24 * 60, Game.mOffTime);

		// Hero 1's seventh skill gives +10% offline gold; later refreshes must not add it again.
		for (int i = 0; i < 7; i++) hero.LearnSkill();
		Assert.Equal(10, Param.mIncrOfflineGold);
		Param.Refresh();
		Assert.Equal(10, Param.mIncrOfflineGold);
	}
}
