/*
 * Tests artifacts bought, levelled and salvaged with relics and diamonds, the diamond tab's auto
 * tap and perks, the guardian shield, trophy rewards and the statistics popup. Each test starts a
 * game and mixes Play scripts with direct calls on the singletons. Tab, ArtRow and Salvage are
 * path prefixes for lines of the dumped UI, and All finds every live object of a type, so its
 * count is the number of artifact rows. Several tests quit and start again from the saved
 * directory to check what the save keeps.
 */
using System.Linq;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Artifacts, diamond shop skills and auto tap, trophies, statistics.</summary>
public class ShopSkillTests
{
	const string Tab = "CanvasManager/mUIAntifactTab/";
	const string ArtRow = Tab + "mScrollViewContent/mUIArtifactElePrefab(Clone)/";
	const string Salvage = "PopupManager/mPopUpItemsQuestionsArtifact/";

	static GoldManager Gold { get { return SingletonMono<GoldManager>.instance; } }

	/// <summary>
	/// Unity's FindObjectsOfType returns active objects only, so rows that are not shown are not
	/// counted.
	/// </summary>
	static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	// ---- artifacts ----

	[Fact]
	public void BuyLevelUpAndSalvageAnArtifactWithRelics()
	{
		TestGame.StartPlaying();
		// 30 relics added and one artifact bought: 29 left means it cost 1, and the next buy price
		// shows 3.
		string shown = TestGame.Play("click mAntifactTabBtn;press GoldManager.AddRelic 30;click mUIBuyArtifactElement;show");
		Assert.Contains(Tab + "mCurRelicTxt: 29", shown);
		Assert.Contains(Tab + "mUIBuyArtifactElement/mRelic2BuyArtifact: 3", shown);
		Assert.Contains(ArtRow + "mArtifactLevelTxt: 1", shown);
		Assert.Single(All<UIArtifactElement>());

		// The level-up price is read from the row, and the relics left must drop by exactly that.
		long cost = long.Parse(All<UIArtifactElement>()[0].mRelic2LevelUpTxt.text);
		shown = TestGame.Play("click mLevelUpBtn;show");
		Assert.Contains(ArtRow + "mArtifactLevelTxt: 2", shown);
		Assert.Equal(29 - cost, Gold.CurrentRelic);

		// Salvage: 32 diamonds with one owned; back come its slot price (1) and the relics spent on it.
		shown = TestGame.Play("click mUIArtifactElePrefab(Clone);show");
		Assert.Contains("popup: PopUpItemsQuestionsArtifact", shown);
		Assert.Contains(Salvage + "mArtifactLevelTxt: 2", shown);
		Assert.Contains(Salvage + "mSalvageDiamondValueTxt: 32", shown);
		Assert.Contains(Salvage + "mSalvageRelicValueTxt: " + (1 + cost), shown);
		// 40 diamonds cover the 32 salvage price, leaving 8.
		Gold.AddDiamond(40);
		shown = TestGame.Play("click mSalvageBtn;wait 0.1;show");
		Assert.DoesNotContain("popup: PopUpItemsQuestionsArtifact", shown);
		Assert.Empty(All<UIArtifactElement>());
		// Relics back at 30: 29 - cost + (1 + cost).
		Assert.Contains(Tab + "mCurRelicTxt: 30", shown);
		Assert.Contains(Tab + "mAllDamageIncrTxt: 0", shown);
		// With none owned, the buy price is back to 1.
		Assert.Contains(Tab + "mUIBuyArtifactElement/mRelic2BuyArtifact: 1", shown);
		Assert.Equal(8, Gold.CurrentDiamond);
	}

	[Fact]
	public void ShortOfRelicsOrDiamondsNothingIsBoughtOrSalvaged()
	{
		TestGame.StartPlaying();
		// With no relics, the buy click opens the artifact info popup and buys nothing.
		string shown = TestGame.Play("click mAntifactTabBtn;click mUIBuyArtifactElement;show");
		Assert.Contains("popup: PopUpInfoArtifact", shown);
		Assert.Empty(All<UIArtifactElement>());

		// One relic buys one artifact; the level-up then fails for lack of relics, and salvage
		// fails with no diamonds, opening the not-enough popup.
		shown = TestGame.Play("key escape;press GoldManager.AddRelic 1;click mUIBuyArtifactElement;click mLevelUpBtn;click mUIArtifactElePrefab(Clone);click mSalvageBtn;show");
		Assert.Contains("popup: PopUpNotEnoughDiamonds", shown);
		Assert.Contains(ArtRow + "mArtifactLevelTxt: 1", shown);
		Assert.Single(All<UIArtifactElement>());
		// The one relic went on the purchase.
		Assert.Equal(0, Gold.CurrentRelic);
	}

	[Fact]
	public void AReboughtArtifactRefundsOnlyItsNewUpgrades()
	{
		TestGame.StartPlaying();
		// Enough relics and diamonds to buy 15 artifacts, level one twice and salvage it.
		TestGame.Play("click mAntifactTabBtn;press GoldManager.AddRelic 50000;press GoldManager.AddDiamond 5000");
		for (int i = 0; i < 15; i++)
		{
			TestGame.Play("click mUIBuyArtifactElement");
		}
		Assert.Equal(15, Singleton<ArtifactManager>.instance.NumArtifactBuyed());
		// Two level-ups take the first row to level 3 before it is salvaged.
		string shown = TestGame.Play("click mLevelUpBtn;click mLevelUpBtn;click mUIArtifactElePrefab(Clone);show");
		Assert.Contains(Salvage + "mArtifactLevelTxt: 3", shown);
		string name = All<UIArtifactElement>()[0].mArtifactNameTxt.text;

		// With all 15 owned the one salvaged is the one bought back, at level 1: its refund is the slot price alone.
		TestGame.Play("click mSalvageBtn;wait 0.1;click mUIBuyArtifactElement;wait 0.1");
		// The rebought artifact's row is the last one found; its button is invoked directly to
		// open the salvage popup.
		All<UIArtifactElement>().Last().GetComponent<Button>().onClick.Invoke();
		shown = TestGame.Play("show");
		Assert.Contains(Salvage + "mArtifactNameTxt: " + name, shown);
		Assert.Contains(Salvage + "mArtifactLevelTxt: 1", shown);
		Assert.Contains(Salvage + "mSalvageRelicValueTxt: 1350", shown);
	}

	[Fact]
	public void OwnedArtifactsAndTheirLevelsComeBackAfterARestart()
	{
		string dir = TestGame.StartPlaying();
		TestGame.Play("click mAntifactTabBtn;press GoldManager.AddRelic 100;click mUIBuyArtifactElement;click mUIBuyArtifactElement;click mLevelUpBtn");
		// Rows are sorted by name and level text, so the compare after the restart does not depend
		// on row order.
		string[] rows = All<UIArtifactElement>().Select(r => r.mArtifactNameTxt.text + " " + r.mArtifactLevelTxt.text).OrderBy(r => r).ToArray();
		string allDamage = SingletonMono<CanvasManager>.instance.mUIAntifactTab.mAllDamageIncrTxt.text;
		TestGame.Play("quit");

		TestGame.Start(dir);
		TestGame.Play("click mAntifactTabBtn");
		Assert.Equal(rows, All<UIArtifactElement>().Select(r => r.mArtifactNameTxt.text + " " + r.mArtifactLevelTxt.text).OrderBy(r => r).ToArray());
		Assert.Equal(allDamage, SingletonMono<CanvasManager>.instance.mUIAntifactTab.mAllDamageIncrTxt.text);
		// With two owned, the buy price read back from the save is 7.
		Assert.Equal("7", SingletonMono<CanvasManager>.instance.mUIAntifactTab.mUIBuyArtifactElement.mRelic2BuyArtifact.text);
	}

	// ---- diamond shop skills ----

	[Fact]
	public void AutoTapBoughtWithDiamondsAttacksWithoutTaps()
	{
		TestGame.StartPlaying();
		// With no diamonds, buying auto tap opens the not-enough popup and the rate shows 0 taps a
		// second.
		string shown = TestGame.Play("click mDiamondTabBtn;press DiamondSkillManager.SkillAutoTap;show");
		Assert.Contains("popup: PopUpNotEnoughDiamonds", shown);
		Assert.Contains("CanvasManager/mUIDiamondTab/ListTextDiamond5: 6500 Diamonds", shown);
		Assert.Contains("DiamondSkillManager/mAutoTapDescriptionTxt: Auto Tap 0 Tap/s", shown);

		// 150 diamonds buy level 1 for 100, leaving 50, and OnOffAutoTap switches it on at 4 taps
		// a second; the upgrade texts then show 200 and +6 Tap/s.
		shown = TestGame.Play("key escape;press GoldManager.AddDiamond 150;press DiamondSkillManager.SkillAutoTap;press DiamondSkillManager.OnOffAutoTap;wait 3;show");
		Assert.Contains("CanvasManager/mUIDiamondTab/txtDiamondTab: 50", shown);
		Assert.Contains("DiamondSkillManager/mAutoTapDescriptionTxt: Auto Tap 4 Tap/s", shown);
		Assert.Contains("DiamondSkillManager/mUpdateAutoTapValueText: 200", shown);
		Assert.Contains("DiamondSkillManager/mIncrTapTxt: +6 Tap/s", shown);
		Assert.DoesNotContain("CanvasManager/mEnemyCounterText: 0/10", shown);

		// Switched off, no attack comes; the level is kept over a restart, switched off.
		long hits = Singleton<GameParameter>.instance.mTotalHit;
		string dir = Engine.SaveFolder;
		TestGame.Play("press DiamondSkillManager.OnOffAutoTap;wait 2");
		// mTotalHit unchanged over 2 s shows no auto hit while the skill is off.
		Assert.Equal(hits, Singleton<GameParameter>.instance.mTotalHit);
		// Restarted with a pet of +2 auto taps equipped, the rate counts it until it is taken off.
		TestGame.Restart(dir, () =>
		{
			// Written before loading: one pet with base value 2, set as current pet 0.
			PlayerPrefs.SetString("SG_PETS", "{\"Pets\":[{\"PrefabID\":\"4\",\"skills\":[],\"base_value\":\"2\"}]}");
			PlayerPrefs.SetInt("SG_CURRENT_PET_ID", 0);
		});
		DiamondSkillManager skills = SingletonMono<DiamondSkillManager>.instance;
		Assert.Equal(1, skills.mAutoTapLvl);
		Assert.False(skills.mAutoTapEnable);
		Assert.Equal("Auto Tap 6 Tap/s", skills.mAutoTapDescriptionTxt.text);
		// Two seconds at 6 a second on the boss, which outlives them; 4 a second would give 8.
		TestGame.Play("press EnemyManager.FightBoss;wait 1");
		hits = Singleton<GameParameter>.instance.mTotalHit;
		TestGame.Play("press DiamondSkillManager.OnOffAutoTap;wait 2;press DiamondSkillManager.OnOffAutoTap");
		// Two seconds at 6 a second is 12; 11 allows for a tick lost at either edge.
		Assert.InRange(Singleton<GameParameter>.instance.mTotalHit - hits, 11, 12);
		TestGame.Play("press PetManager.UnequipPet");
		// Unequipping drops the pet's 2, back to 4 taps a second.
		Assert.Equal("Auto Tap 4 Tap/s", skills.mAutoTapDescriptionTxt.text);
	}

	[Fact]
	public void PerksUseAFreeOneFirstThenCostAHundredDiamonds()
	{
		TestGame.StartPlaying();
		DiamondSkillManager skills = SingletonMono<DiamondSkillManager>.instance;
		// 250 diamonds: gold rain and giant cost 100 each, leaving 50.
		Gold.AddDiamond(250);

		// Gold rain drops coins that land and are collected.
		TapOrcNumber rain = Gold.GetRainGold(300);
		TestGame.Play("press DiamondSkillManager.SkillGoldRain;wait 9");
		Assert.Equal(rain.ToString(), Gold.CurrentGold.ToString());
		Assert.Equal(150, Gold.CurrentDiamond);

		// Giant: the next tap takes the enemy's whole life.
		string shown = TestGame.Play("press DiamondSkillManager.SkillGaint;tap 540 900;wait 2;show");
		Assert.Contains("CanvasManager/mEnemyCounterText: 1/10", shown);
		Assert.Equal(50, Gold.CurrentDiamond);

		// A free perk is spent before diamonds; with neither, the not-enough popup.
		skills.GetRandomPerkReward(1);
		// Which of the four perks got the free use is random, so it is found by its label; its
		// price text then shows 1.
		int free = Enumerable.Range(0, 4).Single(i => skills.mUsePeakTxt[i].text == "Free(Dungeon Reward)");
		Assert.Equal("1", skills.mPriceSkillTxt[free].text);
		string[] perks = { "SkillGoldRain", "SkillGaint", "SkillRefesh", "SkillGuardianShield" };
		// The free perk is used, 5.5 s pass, and it is used again with no free one left and 50
		// diamonds short of 100.
		shown = TestGame.Play("press DiamondSkillManager." + perks[free] + ";wait 5.5;press DiamondSkillManager." + perks[free] + ";show");
		Assert.Equal("Use Perk", skills.mUsePeakTxt[free].text);
		// (A shield still on is not bought again.)
		Assert.Equal(free != 3, shown.Contains("popup: PopUpNotEnoughDiamonds"));
		// Still 50 diamonds: neither use was charged.
		Assert.Equal(50, Gold.CurrentDiamond);
	}

	[Fact]
	public void GuardianShieldKeepsHeroesAliveAndLastsOverARestart()
	{
		string dir = TestGame.StartPlaying();
		// 100 gold hires hero 0 so there is a hero to kill.
		Gold.AddGold(new TapOrcNumber(100));
		Singleton<HeroManager>.instance.GetHero(0).LevelUp(1);
		Gold.AddDiamond(100);
		// With 100 diamonds the first press buys the shield and the second, while it is on,
		// charges nothing, leaving 0.
		TestGame.Play("press DiamondSkillManager.SkillGuardianShield;press DiamondSkillManager.SkillGuardianShield");
		Assert.Equal(0, Gold.CurrentDiamond);
		Assert.True(Singleton<HeroManager>.instance.GetHero(0).mEfxSheild.activeSelf);
		Singleton<HeroManager>.instance.KillRandomHero("orc_boss");
		// With the shield on, the kill leaves every hero alive.
		Assert.True(Singleton<HeroManager>.instance.FullHeroLive());
		TestGame.Play("quit");

		TestGame.Start(dir);
		// The shield's end time is one of the saved dates, so it is still on after the restart.
		Assert.True(SingletonMono<DiamondSkillManager>.instance.mOnGuardianShield);
		Singleton<HeroManager>.instance.KillRandomHero("orc_boss");
		Assert.True(Singleton<HeroManager>.instance.FullHeroLive());
	}

	// ---- trophies ----

	[Fact]
	public void TrophyLevelsAreClaimedOneRewardAtATime()
	{
		string dir = TestGame.StartPlaying();
		// 150 relics are added, then the trophies popup is opened through its button handler.
		string shown = TestGame.Play("press GoldManager.AddRelic 150;press PopUpInfoTrophies.OnBtnTrophy;show");
		Assert.Contains("popup: PopUpInfoTrophies", shown);
		// Index 5 is taken as the relics trophy; the name asserted next confirms it.
		UIPopUpInfoTrophiesElement relics = All<UIPopUpInfoTrophiesElement>()[5];
		// 150 relics pass the 10 and 100 levels: two stars, the 500 target next.
		Assert.Equal("Hold 500 relics", relics.mTrophyNameTxt.text);
		Assert.Equal("150/500", relics.mCurrentValueTxt.text);
		Assert.Equal(2, relics.mStarList.Count(s => s.activeSelf));
		Assert.Equal("5", relics.mDiamondRewardTxt.text);

		// The first claim pays 5 diamonds and the next reward then shows 10.
		relics.mRewardBtn.onClick.Invoke();
		shown = TestGame.Play("wait 3;show");
		Assert.Contains("PopupManager/mPopUpInfoTrophies/mDiamondValueTxt: 5", shown);
		Assert.Equal("10", relics.mDiamondRewardTxt.text);
		relics.mRewardBtn.onClick.Invoke();
		TestGame.Play("wait 3");
		// 15 = 5 + 10: the third claim pays nothing, as only two levels were reached.
		relics.mRewardBtn.onClick.Invoke();
		TestGame.Play("wait 3");
		Assert.Equal(15, Gold.CurrentDiamond);
		Assert.False(Singleton<TrophyManager>.instance.HaveTrophyReward());
		TestGame.Play("quit");

		TestGame.Start(dir);
		TestGame.Play("press PopUpInfoTrophies.OnBtnTrophy");
		relics = All<UIPopUpInfoTrophiesElement>()[5];
		// Still 150/500 after the restart, and a further claim adds nothing, so claimed rewards
		// are saved.
		Assert.Equal("150/500", relics.mCurrentValueTxt.text);
		relics.mRewardBtn.onClick.Invoke();
		TestGame.Play("wait 3");
		Assert.Equal(15, Gold.CurrentDiamond);
	}

	[Fact]
	public void TapsCountTowardTheTapTrophy()
	{
		TestGame.StartPlaying();
		for (int i = 0; i < 5; i++)
		{
			// Each tap is followed by 0.2 s before the next.
			TestGame.Play("tap 540 900;wait 0.2");
		}
		TestGame.Play("press PopUpInfoTrophies.OnBtnTrophy");
		// Each tap that lands counts (a crit may kill the orc early, so not every tap lands).
		long hits = Singleton<GameParameter>.instance.mTotalHit;
		Assert.InRange(hits, 3, 5);
		// The tap trophy, first in the list, shows the same hit count against a target of 100.
		Assert.Equal(hits + "/100", All<UIPopUpInfoTrophiesElement>()[0].mCurrentValueTxt.text);
	}

	// ---- statistics ----

	[Fact]
	public void StatisticsPopupShowsTheTotalsAlsoAfterARestart()
	{
		string dir = TestGame.StartPlaying();
		// Gold 100, two hero levels, 7 relics and three taps give known totals to check.
		Gold.AddGold(new TapOrcNumber(100));
		Singleton<HeroManager>.instance.GetHero(0).LevelUp(1);
		Singleton<HeroManager>.instance.GetHero(0).LevelUp(1);
		Gold.AddRelic(7);
		TestGame.Play("tap 540 900;wait 0.2;tap 540 900;wait 0.2;tap 540 900");
		long hits = Singleton<GameParameter>.instance.mTotalHit;
		string shown = TestGame.Play("press PopUpInfoStatistics.OnStatisticBtn;show");
		const string P = "PopupManager/mPopUpInfoStatistics/";
		Assert.Contains("popup: PopUpInfoStatistics", shown);
		Assert.Contains(P + "mTotalHeroLevelTxt: 2", shown);
		// Total gold counts the 100 gained even though some was spent on levels.
		Assert.Contains(P + "mTotalGoldTxt: 100", shown);
		Assert.Contains(P + "mTotalRelicTxt: 7", shown);
		Assert.Contains(P + "mTotalHitTxt: " + hits, shown);
		Assert.Contains(P + "mCritChangeTxt: 5", shown);
		// At least one of the three taps landed.
		Assert.True(hits >= 1);
		TestGame.Play("key escape;quit");

		TestGame.Start(dir);
		shown = TestGame.Play("press PopUpInfoStatistics.OnStatisticBtn;show");
		Assert.Contains(P + "mTotalHeroLevelTxt: 2", shown);
		Assert.Contains(P + "mTotalRelicTxt: 7", shown);
		Assert.Contains(P + "mTotalHitTxt: " + hits, shown);
	}
}
