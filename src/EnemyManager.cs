using System.Collections.Generic;
using UnityEngine;
using GFramework;
using TapOrcUtility;

/// <summary>
/// Brings the enemies of the current map one after another, then its boss with a time limit; also
/// the dungeon boss. A killed enemy drops its gold and counts toward the map's boss.
/// </summary>
public class EnemyManager : SingletonMono<EnemyManager>
{
	/// <summary>
	/// Enemies to kill on a map before its boss comes, less the artifact bonus mDecMontersStage.
	/// </summary>
	public static int NUM_ENEMY_PER_MAP = 10;
	/// <summary>
	/// Seconds to kill a boss, the dungeon boss too.
	/// </summary>
	public static float BOSS_TIME = 30f;

	private Enemy mCurEnemy;

	/// <summary>
	/// Names from ConfigBGMap's ENEMY column; each is a prefab under mEnemyFolder.
	/// </summary>
	private string[] mEnemyNames = new string[0];
	private List<GameObject> mEnemyPrefabs = new List<GameObject>();
	private string mEnemyFolder = "Prefabs/Enemy/";

	private int mEnemyCounter;
	/// <summary>
	/// True while a boss (the map's or the dungeon's) is fought against the timer.
	/// </summary>
	private bool mIsBoss;
	private bool mIsDungeon;
	/// <summary>
	/// Set when the map's boss ran out of time or was left: enemies keep coming until FightBoss.
	/// </summary>
	private bool mIsBossFailed;
	/// <summary>
	/// A normal enemy that also drops a diamond at death (artifact DK's percent chance).
	/// </summary>
	private bool mIsDiamondMonster;
	private float mBossTimer;
	private float mFreezeTimer;

	public Enemy CurEnemy
	{
		get
		{
			return mCurEnemy;
		}
	}

	public TapOrcNumber EnemyGoldReward
	{
		get
		{
			return mCurEnemy.Gold;
		}
	}

	/// <summary>
	/// Runs before MapManager.Init. Like it, a saved map is rounded down to the first map of its
	/// group of five to find its ConfigBGMap row.
	/// </summary>
	public void Init()
	{
		int baseMap = ((SingletonMono<Gameplay>.instance.Map - 1) / 5) * 5 + 1;
		ConfigBGMapRecord config = Singleton<ConfigManager>.instance.configBGMap.GetOneConfigBGMap(baseMap);
		if (config != null)
		{
			mEnemyNames = config.ENEMY.Split(',');
		}
		LoadEnemyPrefabs();
		RefreshUI();
	}

	/// <summary>
	/// Like MapManager.ChangeMap, a map without its own ConfigBGMap row keeps the last map's
	/// enemies.
	/// </summary>
	public void PreLoadAllEnemy()
	{
		ConfigBGMapRecord config = Singleton<ConfigManager>.instance.configBGMap.GetOneConfigBGMap(SingletonMono<Gameplay>.instance.Map);
		if (config != null)
		{
			mEnemyNames = config.ENEMY.Split(',');
		}
		LoadEnemyPrefabs();
	}

	void LoadEnemyPrefabs()
	{
		mEnemyPrefabs.Clear();
		foreach (string enemyName in mEnemyNames)
		{
			mEnemyPrefabs.Add(Resources.Load<GameObject>(mEnemyFolder + enemyName.Trim()));
		}
	}

	/// <summary>
	/// Both events' managers call these for on and off alike; the folder follows the live event,
	/// and the next enemy made takes its look.
	/// </summary>
	public void SetEventHalloween()
	{
		SetEventFolder();
	}

	public void SetEventNoel()
	{
		SetEventFolder();
	}

	void SetEventFolder()
	{
		if (SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween)
		{
			mEnemyFolder = "Prefabs/Enemy/Halloween/";
		}
		else if (SingletonMono<OnlineServiceManager>.instance.IsOnEventNoel)
		{
			mEnemyFolder = "Prefabs/Enemy/Noel/";
		}
		else
		{
			mEnemyFolder = "Prefabs/Enemy/";
		}
		LoadEnemyPrefabs();
	}

	int NumEnemyOfMap()
	{
		return Mathf.Max(1, NUM_ENEMY_PER_MAP - Singleton<GameParameter>.instance.mDecMontersStage);
	}

	/// <summary>
	/// Boss HP and gold grow with the map as the other formulas do: FACTOR * map + BASE^(map / RID_LV).
	/// </summary>
	TapOrcNumber GetBossHP(ConfigMapRecord config, int map)
	{
		return config.FACTOR_B_HP * map + TapOrcNumber.TapOrcPow(config.BASE_B_HP, map, config.RID_LV_B_HP);
	}

	TapOrcNumber GetBossGold(ConfigMapRecord config, int map)
	{
		return config.FACTOR_B_G * map + TapOrcNumber.TapOrcPow(config.BASE_B_G, map, config.RID_LV_B_G);
	}

	/// <summary>
	/// newMap starts the map's count from 0. Otherwise the boss comes once the count is full,
	/// unless it was failed or left.
	/// </summary>
	public void CreateEnemy(bool newMap)
	{
		if (newMap)
		{
			mEnemyCounter = 0;
			mIsBossFailed = false;
		}
		mIsDungeon = false;
		mIsBoss = !mIsBossFailed && mEnemyCounter >= NumEnemyOfMap();
		mIsDiamondMonster = false;

		int map = SingletonMono<Gameplay>.instance.Map;
		ConfigMapRecord config = Singleton<ConfigManager>.instance.configMap.GetConfigMap(map);
		TapOrcNumber hp = GetBossHP(config, map);
		TapOrcNumber gold = GetBossGold(config, map);
		if (mIsBoss)
		{
			mBossTimer = BOSS_TIME;
			mFreezeTimer = 0;
		}
		else
		{
			// A normal enemy has a share of the boss's HP and gold, e.g. FACTOR_E_HP 1 and
			// FACTOR_E_HP_2 10 give a tenth; a gold monster (artifact NM's percent chance) keeps
			// the boss's gold.
			hp = hp * config.FACTOR_E_HP / config.FACTOR_E_HP_2;
			if (Random.Range(0, 100) >= Singleton<GameParameter>.instance.mIncrGoldKingChange)
			{
				gold = gold * config.FACTOR_E_G_1 / config.FACTOR_E_G_2;
			}
			mIsDiamondMonster = Random.Range(0, 100) < Singleton<GameParameter>.instance.mIncrDiamondKingChange;
		}
		gold = gold * (100 + Singleton<GameParameter>.instance.mIncrEnemyGold + Singleton<GameParameter>.instance.mIncrEnemyGoldByArtifact) / 100;

		int index = Random.Range(0, mEnemyPrefabs.Count);
		SpawnEnemy(mEnemyPrefabs[index], mEnemyNames[index].Trim(), hp, hp, gold);
	}

	/// <summary>
	/// The dungeon boss looks like one of the map's enemies and bears the name of the day's
	/// dungeon. Its full HP is the map boss's times 10 for Normal, 20 for Hard, 30 for Hell; the HP
	/// left from an earlier fight is kept in DungeonManager.mDungeonBossHP, where 0 means a new boss.
	/// </summary>
	public void CreateDungeonBoss()
	{
		if (mIsBoss && !mIsDungeon)
		{
			mIsBossFailed = true;
		}
		mIsDungeon = true;
		mIsBoss = true;
		mBossTimer = BOSS_TIME;
		mFreezeTimer = 0;

		DungeonManager dungeon = Singleton<DungeonManager>.instance;
		int map = SingletonMono<Gameplay>.instance.Map;
		TapOrcNumber maxHP = GetBossHP(Singleton<ConfigManager>.instance.configMap.GetConfigMap(map), map) * 10 * (dungeon.mDungeonMode + 1);
		if (dungeon.mDungeonBossHP <= 0 || dungeon.mDungeonBossHP > maxHP)
		{
			dungeon.mDungeonBossHP = maxHP;
		}
		string bossName = Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon()[dungeon.mDungeonMode * DungeonManager.DUNGEON_NUM_DAY + dungeon.mCurrentDay].Name;
		SpawnEnemy(mEnemyPrefabs[Random.Range(0, mEnemyPrefabs.Count)], bossName, maxHP, dungeon.mDungeonBossHP, 0);
	}

	void SpawnEnemy(GameObject prefab, string enemyName, TapOrcNumber maxHP, TapOrcNumber curHP, TapOrcNumber gold)
	{
		if (mCurEnemy)
		{
			Destroy(mCurEnemy.gameObject);
		}
		mCurEnemy = Instantiate(prefab).GetComponent<Enemy>();
		mCurEnemy.Init(enemyName, maxHP, curHP, gold);
		RefreshUI();
	}

	public void FightBoss()
	{
		if (mIsBoss)
			return;
		mIsBossFailed = false;
		mEnemyCounter = NumEnemyOfMap();
		CreateEnemy(false);
	}

	/// <summary>
	/// Back to the map's enemies; from the dungeon, back to the map with the boss's HP kept.
	/// </summary>
	public void LeaveBoss()
	{
		if (!mIsBoss)
			return;
		if (mIsDungeon)
		{
			LeaveDungeon();
		}
		else
		{
			mIsBossFailed = true;
		}
		CreateEnemy(false);
	}

	/// <summary>
	/// Leaving unbeaten: the dungeon can be fought again.
	/// </summary>
	void LeaveDungeon()
	{
		mIsDungeon = false;
		SingletonMono<MapManager>.instance.LeaveDungeon();
		SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(true);
	}

	/// <summary>
	/// A pet skill: the boss timer stops for the given seconds.
	/// </summary>
	public void FreezeBoss(int seconds)
	{
		if (mIsBoss)
		{
			mFreezeTimer = seconds;
		}
	}

	/// <summary>
	/// A pet skill: deals the given percent of the enemy's max HP.
	/// </summary>
	public void Backstab(int percent)
	{
		if (mCurEnemy)
		{
			mCurEnemy.Attacked(mCurEnemy.MaxHP * percent / 100, false);
		}
	}

	/// <summary>
	/// Gameplay.Prestige then goes to map 1, whose first enemy starts a new count.
	/// </summary>
	public void Prestige()
	{
		if (mIsDungeon)
		{
			LeaveDungeon();
		}
		mIsBoss = false;
		mIsBossFailed = false;
		mEnemyCounter = 0;
		RefreshUI();
	}

	void Update()
	{
		// The timer stops while frozen and once the boss is dying.
		if (!mIsBoss || !mCurEnemy || !mCurEnemy.CanAttacked())
			return;

		if (mFreezeTimer > 0)
		{
			mFreezeTimer -= Time.deltaTime;
			return;
		}

		mBossTimer -= Time.deltaTime;
		if (mBossTimer <= 0)
		{
			mBossTimer = 0;
			// The boss that wins kills one of the heroes, unless the guardian shield is on.
			Singleton<HeroManager>.instance.KillRandomHero(mCurEnemy.Name);
			LeaveBoss();
			return;
		}
		RefreshBossTimerUI();
	}

	/// <summary>
	/// Called at the killing blow, while the die animation starts: drops and counts.
	/// </summary>
	public void OnEnemyDie(Enemy enemy)
	{
		if (enemy != mCurEnemy)
			return;

		if (mIsDungeon)
		{
			// The button comes back for the next mode; collecting the reward hides it once the
			// day's modes are done.
			SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(true);
			Singleton<DungeonManager>.instance.mDungeonBossHP = 0;
			Singleton<DungeonManager>.instance.InitAndShowPopupReward();
		}
		else
		{
			SingletonMono<GoldManager>.instance.AddEnemyGoldReward(enemy.Gold);
			bool onEvent = SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween || SingletonMono<OnlineServiceManager>.instance.IsOnEventNoel;
			if (mIsBoss)
			{
				Singleton<GameParameter>.instance.mTotalBossKilled++;
				if (onEvent)
				{
					SingletonMono<GoldManager>.instance.AddRandomEggFromBoss(0);
				}
			}
			else
			{
				Singleton<GameParameter>.instance.mTotalEnemyKilled++;
				SingletonMono<PopupManager>.instance.popUpDailyMissionManager.UpdateActionDLMission((int)DailyMissionManager.ActionDLMission.KILL_ENEMY);
				if (mIsDiamondMonster)
				{
					SingletonMono<GoldManager>.instance.AddFairyDiamond(enemy.transform.position);
				}
				if (mEnemyCounter < NumEnemyOfMap())
				{
					mEnemyCounter++;
				}
				if (SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween)
				{
					SingletonMono<GoldManager>.instance.AddHalloweenCandyReward(1);
				}
				if (SingletonMono<OnlineServiceManager>.instance.IsOnEventNoel)
				{
					SingletonMono<GoldManager>.instance.AddNoelCandyReward(1);
				}
			}
		}
		RefreshUI();
	}

	/// <summary>
	/// Called when the die animation ends: a boss killed in time advances the map, the dungeon boss
	/// goes back to the map, any other brings the next enemy.
	/// </summary>
	public void OnEnemyDisappear(Enemy enemy)
	{
		if (enemy != mCurEnemy)
			return;

		if (mIsDungeon)
		{
			SingletonMono<MapManager>.instance.LeaveDungeon();
			CreateEnemy(false);
		}
		else if (mIsBoss)
		{
			SingletonMono<Gameplay>.instance.GoToNewMap();
		}
		else
		{
			CreateEnemy(false);
		}
	}

	/// <summary>
	/// The dungeon boss's HP is kept on every hit, so a save mid-fight keeps it.
	/// </summary>
	public void RefreshHPUI()
	{
		if (mIsDungeon)
		{
			Singleton<DungeonManager>.instance.mDungeonBossHP = mCurEnemy.CurHP;
		}
		// The bar's share is taken in percent, as TapOrcNumber holds no values below 1.
		SingletonMono<CanvasManager>.instance.mEnemyHPBar.value = (mCurEnemy.CurHP * 100 / mCurEnemy.MaxHP).ToFloat() / 100f;
		SingletonMono<CanvasManager>.instance.mEnemyCurrentHP.text = mCurEnemy.CurHP.ToString();
	}

	void RefreshBossTimerUI()
	{
		SingletonMono<CanvasManager>.instance.mBossTimerSlider.value = mBossTimer / BOSS_TIME;
		SingletonMono<CanvasManager>.instance.mBossTimerTxt.text = Utility.Float2TimeStr(mBossTimer);
	}

	void RefreshUI()
	{
		CanvasManager canvas = SingletonMono<CanvasManager>.instance;
		canvas.mEnemyCounterText.gameObject.SetActive(!mIsBoss);
		canvas.mEnemyCounterText.text = mEnemyCounter + "/" + NumEnemyOfMap();
		canvas.mBossTimerSlider.gameObject.SetActive(mIsBoss);
		canvas.mBossTimerTxt.gameObject.SetActive(mIsBoss);
		canvas.mLeaveBossBtn.gameObject.SetActive(mIsBoss);
		canvas.mFightBossBtn.gameObject.SetActive(!mIsBoss && mIsBossFailed);
		RefreshBossTimerUI();
		if (mCurEnemy)
		{
			canvas.mEnemyName.text = mCurEnemy.Name;
			RefreshHPUI();
		}
	}
}
