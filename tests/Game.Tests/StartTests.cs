/*
 * Two tests drive the game through TestGame's typed commands. The first plays a fresh save past
 * the tutorial, taps one screen point six times, then checks the kill counter and the gold. The
 * second adds gold and moves to a new map, quits, restarts on the same save folder, and checks
 * that both values reload and that the tutorial does not return.
 */
using GFramework;
using Xunit;

public class StartTests
{
	[Fact]
	public void FreshSaveTapsAnEnemyToDeathAndItsCoinRaisesGold()
	{
		TestGame.Start();
		Assert.NotNull(TestGame.Find<TutorialStory>());
		string shown = TestGame.Play("press TutorialStory.OnDoneTutorial;wait 1;show");
		Assert.Contains("CanvasManager/mCurMapTxt: 1", shown);
		Assert.Contains("CanvasManager/mEnemyCounterText: 0/10", shown);

		Enemy first = SingletonMono<EnemyManager>.instance.CurEnemy;
		shown = TestGame.Play("tap 540 900;tap 540 900;tap 540 900;tap 540 900;tap 540 900;tap 540 900;wait 10;show");
		// The enemy read before the taps must now compare equal to null, and a new current enemy
		// must be attackable.
		Assert.True(first == null && SingletonMono<EnemyManager>.instance.CurEnemy.CanAttacked());
		Assert.Contains("CanvasManager/mEnemyCounterText: 1/10", shown);
		Assert.True(shown.Contains("CanvasManager/mTotalGold: 1"), shown);
	}

	[Fact]
	public void SecondStartLoadsTheSavedGoldAndMap()
	{
		string dir = TestGame.StartPastTutorial();
		SingletonMono<GoldManager>.instance.AddGold(12);
		SingletonMono<Gameplay>.instance.GoToNewMap();
		TestGame.Play("quit");

		// Passing the same folder makes Start reuse the save just written instead of creating a
		// new empty one.
		TestGame.Start(dir);
		string shown = TestGame.Play("show");
		Assert.Contains("CanvasManager/mTotalGold: 12", shown);
		Assert.Contains("CanvasManager/mCurMapTxt: 2", shown);
		Assert.Null(TestGame.Find<TutorialStory>());
	}
}
