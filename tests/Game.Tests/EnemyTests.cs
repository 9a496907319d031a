/*
 * Enemy tests drive the game through the TestGame harness: each starts a game past the tutorial,
 * changes singleton state directly, advances time with script commands such as "wait" and "press",
 * then checks the singletons or the text dump that "show" returns. They cover chance-made gold and
 * diamond monsters, a boss whose timer runs out, and a dungeon boss whose HP is kept between
 * visits.
 */
using GFramework;
using TapOrcUtility;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Reads the singleton on every access instead of holding one reference.
	/// </summary>
	static EnemyManager Enemies { get { return SingletonMono<EnemyManager>.instance; } }

	[Fact]
	public void ArtifactChancesMakeGoldMonstersWithTheBossGoldAndDiamondMonstersThatDropOne()
	{
		TestGame.StartPastTutorial();
		Enemy first = Enemies.CurEnemy;
		// Both chances are raised only after the first enemy exists, so the test expects that
		// enemy's kill to pay no diamond.
		Singleton<GameParameter>.instance.mIncrGoldKingChange = 100;
		Singleton<GameParameter>.instance.mIncrDiamondKingChange = 100;
		first.Attacked(first.MaxHP, false);
		TestGame.Play("wait 6");
		Assert.Equal(0, SingletonMono<GoldManager>.instance.CurrentDiamond);

		Enemy monster = Enemies.CurEnemy;
		// The next enemy is made under the raised chances, so it must carry more gold than the
		// first and drop one diamond when killed.
		Assert.True(monster.Gold > first.Gold);
		monster.Attacked(monster.MaxHP, false);
		TestGame.Play("wait 6");
		Assert.Equal(1, SingletonMono<GoldManager>.instance.CurrentDiamond);
		TestGame.Play("press CanvasManager.OnFightBossBtn");
		// After the fight button, the boss must carry the same gold as the gold monster.
		Assert.True(Enemies.CurEnemy.Gold == monster.Gold);
	}

	[Fact]
	public void BossOutOfTimeSendsTheFightBackToNormalEnemiesUntilFoughtAgain()
	{
		TestGame.StartPastTutorial();
		string shown = TestGame.Play("press CanvasManager.OnFightBossBtn;wait 1;show");
		// "00:2" matches the boss timer reading somewhere in the twenties one second after the
		// fight starts.
		Assert.Contains("CanvasManager/mBossTimerTxt: 00:2", shown);
		TapOrcNumber bossHP = Enemies.CurEnemy.MaxHP;

		// Thirty more seconds run the timer out, so the map stays at 1 and the counter is full at
		// 10/10.
		shown = TestGame.Play("wait 30;show");
		Assert.Equal(1, SingletonMono<Gameplay>.instance.Map);
		Assert.Contains("CanvasManager/mEnemyCounterText: 10/10", shown);
		Assert.True(Enemies.CurEnemy.MaxHP < bossHP);
		Assert.True(SingletonMono<CanvasManager>.instance.mFightBossBtn.gameObject.activeSelf);

		// A normal enemy killed now brings another one, not the boss.
		Enemies.CurEnemy.Attacked(Enemies.CurEnemy.MaxHP, false);
		TestGame.Play("wait 3");
		Assert.True(Enemies.CurEnemy.MaxHP < bossHP);

		shown = TestGame.Play("press CanvasManager.OnFightBossBtn;wait 1;show");
		Assert.True(Enemies.CurEnemy.MaxHP == bossHP);
		Assert.Contains("CanvasManager/mBossTimerTxt", shown);
	}

	[Fact]
	public void DungeonBossKeepsItsHPWhenLeftAndShowsTheRewardWhenKilled()
	{
		TestGame.StartPastTutorial();
		TestGame.Play("press Gameplay.GoToDungeon;wait 1");
		Enemy boss = Enemies.CurEnemy;
		boss.Attacked(boss.MaxHP / 2, true);
		TapOrcNumber left = boss.CurHP;
		TestGame.Play("press CanvasManager.OnLeaveBossBtn;wait 1");
		// Leaving the dungeon keeps the boss's remaining HP in DungeonManager, and the next visit
		// restores it.
		Assert.True(Singleton<DungeonManager>.instance.mDungeonBossHP == left);

		TestGame.Play("press Gameplay.GoToDungeon;wait 1");
		Assert.True(Enemies.CurEnemy.CurHP == left);
		Enemies.CurEnemy.Attacked(left, true);
		string shown = TestGame.Play("wait 3;show");

		Assert.True(SingletonMono<PopupManager>.instance.mPopUpGetRewardDungeon.gameObject.activeSelf);
		Assert.Contains("CanvasManager/mEnemyCounterText: 0/10", shown);
		Assert.Equal(1, SingletonMono<Gameplay>.instance.Map);
	}
}
