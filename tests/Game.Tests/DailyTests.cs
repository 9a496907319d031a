/*
 * Plays scripted sessions through TestGame to check the dungeon, the daily reward calendar, the
 * daily missions and the wish wheel. The scripts tap, click or press named controls, wait
 * simulated seconds, and end with "show", which returns the shown labels and popups as text for
 * the asserts. Tests also set fields on the manager singletons directly to skip play. Time away is
 * simulated by restarting from the save folder with a callback that rewrites saved PlayerPrefs
 * times or counters, which the restarted game reads, as the asserts after each restart show.
 */
using System;
using GFramework;
using TapOrcUtility;
using UnityEngine;
using Xunit;

/// <summary>The dungeon, the daily reward calendar, the daily missions and the wish wheel.</summary>
public class DailyTests
{
	static GoldManager Gold { get { return SingletonMono<GoldManager>.instance; } }
	static DungeonManager Dungeon { get { return Singleton<DungeonManager>.instance; } }
	/// <summary>
	/// Reports whether the dungeon button object itself is set active, whatever its parents are.
	/// </summary>
	static bool DungeonBtn { get { return SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.activeSelf; } }

	// ---- Dungeon ----

	[Fact]
	public void DungeonOpensAtMap40AndItsBossPaysTheDaysDiamonds()
	{
		TestGame.StartPlaying();
		// Map 40 is the first map where the dungeon opens.
		TestGame.ToMap(40);

		// The wait gives the popup a simulated second to open before show reads it.
		string shown = TestGame.Play("press PopUpInfoDungeon.OnDungeonBtn;wait 1;show");
		Assert.Contains("mPopUpInfoDungeon/mDayText: Day 1: Diamond Cave", shown);
		Assert.Contains("mPopUpInfoDungeon/mTimeText: Time left: 23:59:", shown);
		Assert.Contains("mPopUpInfoDungeon/mBtnChooseModeTxt: Normal", shown);
		// Day 1 on Normal pays 20 diamonds, which the boss kill below must match.
		Assert.Contains("mRewardUI0/mRewardValueTxt: x20", shown);

		// The boss's HP left from an earlier fight: three taps.
		Dungeon.mDungeonBossHP = new TapOrcNumber(3);
		shown = TestGame.Play("click mFightBtn;wait 1;show");
		Assert.Contains("CanvasManager/mEnemyName: Diamond Cave", shown);
		// The dungeon button stays hidden while a dungeon fight is on.
		Assert.False(DungeonBtn);

		shown = TestGame.Play("tap 540 900;tap 540 900;tap 540 900;wait 1;show");
		Assert.Contains("mPopUpGetRewardDungeon/mRewardTxt: 20 Diamonds", shown);
		// Collecting pays the 20 diamonds, moves the mode from Normal to Hard and shows the button
		// again.
		shown = TestGame.Play("click mCollectRewardBtn;wait 5;press PopUpInfoDungeon.OnDungeonBtn;show");
		Assert.Equal(20, Gold.CurrentDiamond);
		Assert.Contains("mPopUpInfoDungeon/mBtnChooseModeTxt: Hard", shown);
		Assert.True(DungeonBtn);
	}

	[Fact]
	public void ClearingHellLocksTheDungeonForADayAlsoAfterARestart()
	{
		string dir = TestGame.StartPlaying();
		TestGame.ToMap(40);
		// Mode 2 is the third mode, after Normal (0) and Hard (1); its reward is 80 diamonds.
		Dungeon.mDungeonMode = 2;
		Dungeon.mDungeonBossHP = new TapOrcNumber(1);
		string shown = TestGame.Play("press PopUpInfoDungeon.OnDungeonBtn;click mFightBtn;tap 540 900;wait 1;show");
		Assert.Contains("mRewardTxt: 80 Diamonds", shown);
		TestGame.Play("click mCollectRewardBtn;wait 1");
		// Clearing the last mode moves to day 1, puts the mode back to 0 and hides the button
		// until the next day.
		Assert.Equal(1, Dungeon.mCurrentDay);
		Assert.Equal(0, Dungeon.mDungeonMode);
		Assert.False(DungeonBtn);

		// After the restart the day and the hidden button stay the same, so the lock comes from
		// saved values.
		TestGame.Restart(dir);
		Assert.Equal(1, Dungeon.mCurrentDay);
		Assert.False(DungeonBtn);
	}

	[Fact]
	public void DaysAwayAdvanceTheDungeonDayOnceWhenTheDayWasBegun()
	{
		string dir = TestGame.StartPlaying();
		TestGame.ToMap(40);
		// Saved state: day 2, one mode cleared, last played three days ago.
		TestGame.Restart(dir, () =>
		{
			PlayerPrefs.SetString("SG_DUNGEON_TIME", DateTime.Now.AddDays(-3).ToString());
			PlayerPrefs.SetInt("SG_DUNGEON_DAY", 2);
			PlayerPrefs.SetInt("SG_DUNGEON_MODE", 1);
		});
		// The day moves up once, from 2 to 3, not by the three days away, and the mode starts over
		// at 0.
		Assert.Equal(3, Dungeon.mCurrentDay);
		Assert.Equal(0, Dungeon.mDungeonMode);
		Assert.True(DungeonBtn);

		// Days away with no mode cleared keep the day.
		TestGame.Restart(dir, () => PlayerPrefs.SetString("SG_DUNGEON_TIME", DateTime.Now.AddDays(-2).ToString()));
		// The restart above left mode 0, so no mode was cleared and day 3 stays.
		Assert.Equal(3, Dungeon.mCurrentDay);
	}

	// ---- Daily reward calendar ----

	[Fact]
	public void CalendarPaysTheDayOnceADayAndShowsItCollected()
	{
		string dir = TestGame.StartPastTutorial();
		// The calendar popup is open past the tutorial, and day 1 shows a reward of 10.
		string shown = TestGame.Play("key escape;show");
		Assert.Contains("popup: PopUpDailyReward", shown);
		Assert.Contains("mPopUpDailyReward/mRewardNumTxts0: x10", shown);
		// Read before collecting, so the test can check that the day-1 reward is paid as rain gold
		// worth ten.
		TapOrcNumber rain = Gold.GetRainGold(10);
		shown = TestGame.Play("click mCollectBtn;wait 12;show");
		Assert.DoesNotContain("popup: PopUpDailyReward", shown);
		// The balance equals exactly that rain gold, so no other gold was earned in the twelve
		// seconds.
		Assert.Equal(rain.ToString(), Gold.CurrentGold.ToString());

		// A restart on the same day keeps the popup closed and marks only day 0 as collected.
		TestGame.Restart(dir);
		PopUpDailyReward popup = SingletonMono<PopupManager>.instance.mPopUpDailyReward;
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(popup.mCollectedImage[0].activeSelf);
		Assert.False(popup.mCollectedImage[1].activeSelf);

		// A day later the next day's 10 diamonds.
		TestGame.Restart(dir, () => PlayerPrefs.SetString("SG_DAILY_REWARD_TIME", DateTime.Now.AddHours(-25).ToString()));
		// With the last collection 25 hours ago, the calendar opens again for the next day.
		shown = TestGame.Play("show");
		Assert.Contains("popup: PopUpDailyReward", shown);
		TestGame.Play("click mCollectBtn;wait 1");
		// Day 2 pays 10 diamonds, and the balance starts from 0.
		Assert.Equal(10, Gold.CurrentDiamond);
	}

	[Fact]
	public void CalendarEndsAfterTwentyDays()
	{
		string dir = TestGame.StartPastTutorial();
		// Day index 20 lies past the last row (19), so no calendar popup opens.
		TestGame.Restart(dir, () => PlayerPrefs.SetInt("SG_DAILY_REWARD_DAY", 20));
		Assert.False(SingletonMono<PopupManager>.instance.mPopUpDailyReward.gameObject.activeSelf);
	}

	// ---- Daily missions ----

	static int Mission(int id)
	{
		// The saved counter of a daily mission; the asserts below show -1 once its reward is
		// claimed.
		return Singleton<SaveGameManager>.instance.getCurActionMission(id);
	}

	[Fact]
	public void ThreeHundredTapsCompleteTheTapMissionAndItsRewardPaysGold()
	{
		TestGame.StartPlaying();
		// A tap past the target counts no more.
		for (int i = 0; i < 301; i++)
		{
			// Each tap is a separate script run; there are 301 runs so that the last tap is one
			// past the target.
			TestGame.Play("tap 100 100");
		}
		// The counter stops at the target of 300.
		Assert.Equal(300, Mission(0));
		Assert.True(SingletonMono<CanvasManager>.instance.IconNewDailyMission.activeSelf);
		TestGame.Play("wait 5");
		TapOrcNumber before = Gold.CurrentGold;
		// The tap mission pays fairy gold worth five, measured before the claim so the rise in
		// gold can be checked.
		TapOrcNumber reward = Gold.GetFairyGold(5);

		string shown = TestGame.Play("press PopUpDailyMissionManager.SetActive true;show");
		Assert.Contains("ArrUIPopUpDailyMissionElement0/mTxtValueName: Tap 300 times", shown);
		Assert.Contains("ArrUIPopUpDailyMissionElement0/mTxtPerMission: 300/300", shown);
		// Mission 5 counts claimed missions, none yet.
		Assert.Contains("ArrUIPopUpDailyMissionElement5/mTxtPerMission: 0/5", shown);
		shown = TestGame.Play("click mRewardBtn;wait 3;show");
		Assert.Equal((before + reward).ToString(), Gold.CurrentGold.ToString());
		// A claimed mission leaves the list, its claim counts for mission 5, and the new-mission
		// icon goes off.
		Assert.DoesNotContain("ArrUIPopUpDailyMissionElement0/", shown);
		Assert.Contains("ArrUIPopUpDailyMissionElement5/mTxtPerMission: 1/5", shown);
		Assert.False(SingletonMono<CanvasManager>.instance.IconNewDailyMission.activeSelf);
	}

	[Fact]
	public void FiveClaimedMissionsCompleteTheLastOneAndANewDayStartsOver()
	{
		string dir = TestGame.StartPlaying();
		PopUpDailyMissionManager missions = SingletonMono<PopupManager>.instance.popUpDailyMissionManager;
		// Targets of missions 0 to 4; UpdateActionDLMission raises a counter by one without
		// playing the action.
		int[] targets = { 300, 3, 20, 3, 50 };
		for (int id = 0; id < targets.Length; id++)
		{
			for (int i = 0; i < targets[id]; i++)
			{
				missions.UpdateActionDLMission(id);
			}
		}
		// Each finished mission is claimed by its button; the last one counts the five claims.
		string shown = TestGame.Play("press PopUpDailyMissionManager.SetActive true;click mRewardBtn;click mRewardBtn;click mRewardBtn;click mRewardBtn;click mRewardBtn;show");
		Assert.Contains("ArrUIPopUpDailyMissionElement5/mTxtPerMission: 5/5", shown);
		TestGame.Play("click mRewardBtn;wait 4");
		// Missions 0 and 4 pay gold, missions 1 to 3 pay 5 diamonds each, and mission 5 pays 20: 5
		// + 5 + 5 + 20 = 40.
		Assert.Equal(5 + 5 + 5 + 20, Gold.CurrentDiamond);
		// -1 marks a claimed mission, and further actions leave it at -1.
		Assert.Equal(-1, Mission(5));
		missions.UpdateActionDLMission(0);
		Assert.Equal(-1, Mission(0));

		// Month % 12 + 1 is the month after the current one (12 gives 1), so the saved month
		// differs and the restart resets all counters to 0.
		TestGame.Restart(dir, () => PlayerPrefs.SetInt("MonthSAVEDAILYMISSION", DateTime.Now.Month % 12 + 1));
		Assert.Equal(0, Mission(0));
		Assert.Equal(0, Mission(5));
	}

	// ---- Wish wheel ----

	static string Wallet()
	{
		// Joins the three balances, so a reward of any kind changes the string.
		return Gold.CurrentGold + "/" + Gold.CurrentDiamond + "/" + Gold.CurrentRelic;
	}

	[Fact]
	public void FreeDailyWishPaysARewardFromTheWheel()
	{
		TestGame.StartPlaying();
		// The new-wish icon shows at the start because the free daily wish is still open.
		Assert.True(SingletonMono<CanvasManager>.instance.iconNewWish.activeSelf);
		string shown = TestGame.Play("press UIWish.OpenWish;show");
		Assert.Contains("popup: UIWish", shown);
		// The wheel lists items up to index 11.
		Assert.Contains("popUpWish/ListNumItemRewards11: ", shown);
		string before = Wallet();
		// Six simulated seconds let the wheel stop and pay.
		TestGame.Play("press UIWish.BtnWishClick;wait 6");
		Assert.NotEqual(before, Wallet());
		Assert.False(SingletonMono<CanvasManager>.instance.iconNewWish.activeSelf);
		Assert.False(Singleton<SaveGameManager>.instance.checkcanWish());
	}

	[Fact]
	public void AfterTheFreeWishASpinCostsTenDiamondsOrAVideo()
	{
		TestGame.StartPlaying();
		TestGame.Play("press UIWish.OpenWish;press UIWish.BtnWishClick;wait 6");
		// Empties the diamonds so the next paid spin cannot be afforded.
		Gold.PayDiamond(Gold.CurrentDiamond);

		// With no diamonds, a spin opens the not-enough-diamonds popup, and escape closes it.
		string shown = TestGame.Play("press UIWish.BtnWishClick;show");
		Assert.Contains("popup: PopUpNotEnoughDiamonds", shown);
		TestGame.Play("key escape");

		Gold.AddDiamond(15);
		TestGame.Play("press UIWish.BtnWishClick");
		// The spin takes 10 of the 15 diamonds, leaving 5.
		Assert.Equal(5, Gold.CurrentDiamond);
		string paid = Wallet();
		// A second click while the wheel turns is not paid.
		TestGame.Play("press UIWish.BtnWishClick;wait 6");
		// The reward may itself be diamonds, so the balance can only be at least 5.
		Assert.True(Gold.CurrentDiamond >= 5);
		Assert.NotEqual(paid, Wallet());

		string before = Wallet();
		// After four seconds the video spin has not paid yet.
		TestGame.Play("press UIWish.WatchVideo;wait 4");
		Assert.Equal(before, Wallet());
		// Six more seconds let the spin pay.
		TestGame.Play("wait 6");
		Assert.NotEqual(before, Wallet());
		// The video spin does not bring the free wish back.
		Assert.False(Singleton<SaveGameManager>.instance.checkcanWish());
	}
}
