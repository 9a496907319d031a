/*
 * Checks hero hiring, level-ups, skills, death and revive, the weapons popup and restoring heroes
 * from a save. Each test starts a game, then alternates TestGame.Play scripts (click, wait, key,
 * press, show) with direct calls on the hero and gold singletons. It asserts on the dumped UI
 * text, where each line is an object path, a colon and the shown text. Gold, diamonds and hero
 * state sit in singletons that every step of a test reads and changes, so the order of steps
 * matters.
 */
using GFramework;
using TapOrcUtility;
using UnityEngine;
using Xunit;

public class HeroTests
{
	/// <summary>
	/// Hero rows are clones of one prefab and share this path, so a Contains on Row plus a field
	/// matches that text on any hero row.
	/// </summary>
	const string Row = "CanvasManager/mUIHeroTab/mScrollViewContent/mUIHeroElePrefab(Clone)/";

	/// <summary>Past the first-run popups, with the hero tab open and the given gold.</summary>
	static string OpenHeroTab(long gold)
	{
		// StartPlaying returns the save directory, which a caller can later pass to TestGame.Start
		// to reload the same save.
		string dir = TestGame.StartPlaying();
		TestGame.Play("click mHeroTabBtn;wait 0.5");
		SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(gold));
		// A short wait before returning, so the added gold shows by the time a caller dumps the
		// UI.
		TestGame.Play("wait 0.1");
		return dir;
	}

	static HeroController Hero(int id)
	{
		// Hero 0 is the first row, shown as Aldric in the asserts below.
		return Singleton<HeroManager>.instance.GetHero(id);
	}

	[Fact]
	public void HireLevelUpLearnASkillAndTheHeroAttacksByItself()
	{
		OpenHeroTab(1000);
		// Three single level-ups from 1000 gold leave 979, so together they cost 21 gold, and the
		// row reads level 3 with 7 DPS.
		string shown = TestGame.Play("click mUpgradeBtn;click mUpgradeBtn;click mUpgradeBtn;show");
		Assert.Contains(Row + "mHeroNameTxt: Aldric", shown);
		Assert.Contains(Row + "mHeroLevelTxt: 3", shown);
		Assert.Contains("CanvasManager/mUIHeroTab/mCurHeroDPSTxt: 7", shown);
		Assert.Contains("CanvasManager/mTotalGold: 979", shown);

		// The third single level-up shows the x10 button; level 13 passes the first skill's level 10.
		shown = TestGame.Play("click mUpgrade10Btn;show");
		Assert.Contains(Row + "mHeroLevelTxt: 13", shown);
		Assert.Contains(Row + "mLevelUpTxt: Learn", shown);
		Assert.Contains(Row + "mIncrDmgTxt: Power I", shown);
		Assert.Contains(Row + "mGold2UpgradeTxt: 264", shown);
		Assert.Contains("CanvasManager/mUIHeroTab/mCurHeroDPSTxt: 44", shown);

		// With the button reading Learn, this click learns skill 0 (Power I) instead of adding a
		// level; DPS goes from 44 to 55, a quarter more.
		shown = TestGame.Play("click mUpgradeBtn;show");
		Assert.True(Hero(0).GetHeroSkill(0).IsLearned());
		Assert.Contains("CanvasManager/mUIHeroTab/mCurHeroDPSTxt: 55", shown);
		Assert.Contains(Row + "mLevelUpTxt: Level Up", shown);

		// Nobody taps: the hero's attacks kill map 1's enemies.
		shown = TestGame.Play("wait 3;show");
		// The counter reads 0/10 before any kill, so any other text means an enemy died within 3 s
		// with no tap.
		Assert.DoesNotContain("CanvasManager/mEnemyCounterText: 0/10", shown);
	}

	[Fact]
	public void TenLevelsAtOnceCostAndAddAsMuchAsTenSingleOnesAndNeedTheGold()
	{
		// The gold and damage after one level plus a x10 step are kept to compare with eleven
		// single steps below.
		OpenHeroTab(100000);
		Hero(0).LevelUp(1);
		Hero(0).LevelUp(10);
		TapOrcNumber goldAfterTen = SingletonMono<GoldManager>.instance.CurrentGold;
		TapOrcNumber damageAfterTen = Hero(0).BaseDamage;

		// OpenHeroTab starts the game again, so hero 0 and gold are back at their start before the
		// singles.
		OpenHeroTab(100000);
		for (int i = 0; i < 11; i++)
		{
			Hero(0).LevelUp(1);
		}
		Assert.Equal(11, Hero(0).HeroLevel);
		// Compared through display strings: near 99,000 gold the text has two decimals of K, so a
		// difference under 10 gold would not show.
		Assert.Equal(goldAfterTen.ToString(), SingletonMono<GoldManager>.instance.CurrentGold.ToString());
		Assert.Equal(damageAfterTen.ToString(), Hero(0).BaseDamage.ToString());

		// 100 levels cost more than is left: nothing is paid, the level stays; other counts are ignored.
		Hero(0).LevelUp(100);
		Hero(0).LevelUp(5);
		// Level and gold unchanged after both calls also shows the refused 100-level step paid no
		// part of its price.
		Assert.Equal(11, Hero(0).HeroLevel);
		Assert.Equal(goldAfterTen.ToString(), SingletonMono<GoldManager>.instance.CurrentGold.ToString());
	}

	[Fact]
	public void AKilledHeroRevivesForDiamondsByEitherButtonOrFreeWhenItsTimeIsUp()
	{
		// 30 gold is enough for the two level-ups clicked next; the later asserts treat hero 0 as
		// the hero killed.
		OpenHeroTab(30);
		TestGame.Play("click mUpgradeBtn;click mUpgradeBtn");
		// The name passed in is shown in the revive popup as mEnemyNameTxt.
		Singleton<HeroManager>.instance.KillRandomHero("orc_boss");
		string shown = TestGame.Play("wait 1;show");
		Assert.Contains("popup: PopUpRevive", shown);
		Assert.Contains("PopupManager/mPopUpRevive/mEnemyNameTxt: orc_boss", shown);
		// A revive costs 2 diamonds here; the counts 10, 8, 6 below bear this out.
		Assert.Contains("PopupManager/mPopUpRevive/mDiamond2ReviveTxt: 2", shown);
		Assert.Contains(Row + "mLevelUpTxt: Revive", shown);
		Assert.Contains("CanvasManager/mUIHeroTab/mCurHeroDPSTxt: 0", shown);
		// One second after death the timer reads 1:19, out of the 80 s free revive that the last
		// part waits out.
		Assert.Contains(Row + "mReviveTimerTxt: 00:01:19", shown);

		// Without the diamonds neither button revives.
		shown = TestGame.Play("click mReviveBtn;key escape;click mUpgradeBtn;show");
		Assert.Contains(Row + "mLevelUpTxt: Revive", shown);

		// The row's button pays the revive as the popup's does.
		SingletonMono<GoldManager>.instance.AddDiamond(10);
		shown = TestGame.Play("wait 0.1;click mUpgradeBtn;wait 0.1;show");
		Assert.Contains(Row + "mLevelUpTxt: Level Up", shown);
		// 10 added diamonds less the 2-diamond revive; the game started with none.
		Assert.Equal(8, SingletonMono<GoldManager>.instance.CurrentDiamond);

		// Killed again and revived from the popup's button this time: 8 - 2 = 6 diamonds, and hero
		// 0 is back among the active heroes.
		Singleton<HeroManager>.instance.KillRandomHero("orc_boss");
		TestGame.Play("wait 1;click mReviveBtn");
		Assert.Equal(6, SingletonMono<GoldManager>.instance.CurrentDiamond);
		Assert.Contains(0, Singleton<HeroManager>.instance.HeroesActiveIDList);

		// Left dead, the hero comes back by itself after 2 x 40 seconds, for nothing.
		Singleton<HeroManager>.instance.KillRandomHero("orc_boss");
		// Escape closes the popup unpaid; 1 + 78 s after death the 80 s have not run out, and 2 s
		// later they have.
		shown = TestGame.Play("wait 1;key escape;wait 78;show");
		Assert.Contains(Row + "mLevelUpTxt: Revive", shown);
		shown = TestGame.Play("wait 2;show");
		Assert.Contains(Row + "mLevelUpTxt: Level Up", shown);
		Assert.Contains("CanvasManager/mUIHeroTab/mCurHeroDPSTxt: 4", shown);
		// Still 6 diamonds: the timed revive charges nothing.
		Assert.Equal(6, SingletonMono<GoldManager>.instance.CurrentDiamond);
	}

	[Fact]
	public void WeaponsPopupShowsEachHerosWeaponAndOpensItsInfo()
	{
		OpenHeroTab(1000);
		TestGame.Play("click mUpgradeBtn");
		// One hero gets a weapon; FindIndex finds whichever hero now has weapon level 1, so the
		// test does not depend on which one it is.
		Singleton<HeroManager>.instance.GetWeaponByDungeon();
		int armed = Singleton<HeroManager>.instance.HeroesList.FindIndex(h => h.Weapon.WeaponLevel == 1);
		// press calls the named method on that type, here the weapon row's button handler, which
		// opens the weapons popup.
		string shown = TestGame.Play("wait 0.1;press UIHeroWeaponElement.OnRowBtn;show");
		Assert.Contains("popup: PopUpWeaponsHeroes", shown);
		// The popup's weapon labels and hero buttons carry the hero index in their names, so armed
		// picks the matching ones.
		Assert.Contains("PopupManager/mPopUpWeaponsHeroes/mWeaponsLevel" + armed + ": 1", shown);
		Assert.Contains("PopupManager/mPopUpWeaponsHeroes/mCurrentFullSetLevelTxt: 0", shown);
		Assert.Contains("PopupManager/mPopUpWeaponsHeroes/mNextIncrDmgTxt: All hero + 1000% Damage", shown);

		shown = TestGame.Play("click mHeroesBtn" + armed + ";show");
		Assert.Contains("PopupManager/mPopUpInfoHeroes/mHeroNameTxt: " + Hero(armed).mDisplayName, shown);
		Assert.Contains("PopupManager/mPopUpInfoHeroes/mWeaponDmgTxt: Increase 5% damage this hero", shown);
		Assert.Contains("PopupManager/mPopUpInfoHeroes/mWeaponLevelTxt: 1", shown);

		// The info popup lists that hero's seven skills only.
		Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(shown, "mHeroSkillElePrefab\\(Clone\\)/mSkillNameTxt").Count);
		// Two escapes close the info and weapons popups; mRowBtn then opens the info popup for the
		// first hero row, hero 0 at level 1.
		shown = TestGame.Play("key escape;key escape;click mRowBtn;show");
		Assert.Contains("PopupManager/mPopUpInfoHeroes/mHeroNameTxt: Aldric", shown);
		Assert.Contains("PopupManager/mPopUpInfoHeroes/mHeroLevelTxt: 1", shown);
	}

	/// <summary>The save's dates, to the second.</summary>
	static string SavedDates()
	{
		// The "s" format is culture-invariant, so these strings match across cultures only when
		// the dates themselves are read back the same.
		return Singleton<DungeonManager>.instance.mDungeonTime.ToString("s") + Singleton<DailyRewardManager>.instance.mDailyRewardDay.ToString("s")
			+ SingletonMono<FairyManager>.instance.mDoubleFairyTime.ToString("s") + SingletonMono<DiamondSkillManager>.instance.mEndGuardianShieldTime.ToString("s");
	}

	[Fact]
	public void LevelsSkillsAndDeathComeBackAfterARestart()
	{
		string dir = OpenHeroTab(1000);
		// Builds the state to round-trip: hero 0 at level 11 with skill 0 learned, hero 1 hired at
		// level 1.
		Hero(0).LevelUp(1);
		Hero(0).LevelUp(10);
		Hero(0).LearnSkill();
		Hero(1).LevelUp(1);
		TestGame.Play("wait 0.1");
		// The damage text after the skill, which must come back exactly after each reload.
		string dps = Hero(0).RealDamageStr;
		Singleton<HeroManager>.instance.KillRandomHero("orc");
		// Which hero died is read back, not assumed; with two heroes hired, 1 - dead is the other.
		int dead = Singleton<HeroManager>.instance.HeroesDieIDList[0];
		float deathTime = Hero(dead).DieTimer;
		// Mission 2's action count before any restart; the version restart at the end must leave
		// it unchanged.
		int levelled = Singleton<SaveGameManager>.instance.getCurActionMission(2);
		// 30 s pass before quitting, so the saved death timer has already run down by about that
		// much.
		TestGame.Play("wait 30;quit");
		string dates = SavedDates();

		// The device now writes decimals with a comma and dates day first; the save reads the same.
		TestGame.InCulture("de-DE", () => TestGame.Start(dir));
		Assert.Equal(dates, SavedDates());
		Assert.Equal(11, Hero(0).HeroLevel);
		Assert.True(Hero(0).GetHeroSkill(0).IsLearned());
		Assert.False(Hero(0).GetHeroSkill(1).IsLearned());
		Assert.Equal(dps, Hero(0).RealDamageStr);
		Assert.Equal(1, Hero(1).HeroLevel);
		// Exactly one hero is on the dead list: the one killed before quitting.
		Assert.Equal(new[] { dead }, Singleton<HeroManager>.instance.HeroesDieIDList.ToArray());
		Assert.False(Hero(dead).gameObject.activeSelf);
		Assert.True(Hero(1 - dead).gameObject.activeSelf);
		// The time left is saved, not the whole death time.
		TestGame.Play("wait 0.1");
		// 30 to 35 s less than at death: the 30 s wait plus the short waits and the load.
		Assert.InRange(Hero(dead).DieTimer, deathTime - 35, deathTime - 30);

		// A save of another version rebuilds the damage level by level, and counts no level-ups.
		TestGame.Restart(dir, () => PlayerPrefs.SetString("GAME_VERSION", "1.0.0"));
		Assert.Equal(11, Hero(0).HeroLevel);
		Assert.Equal(dps, Hero(0).RealDamageStr);
		Assert.Equal(levelled, Singleton<SaveGameManager>.instance.getCurActionMission(2));
	}
}
