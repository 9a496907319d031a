/*
 * Holds the player's gold, diamond, relic and two candy balances. Init loads them from
 * SaveGameManager and writes them into many canvas and popup texts. The Add and Pay methods change
 * a balance and then call RefeshUI, which rewrites every display and asks the hero, skill,
 * artifact and event managers to refresh whatever depends on gold. The spawn methods leave
 * balances alone: they throw coin, diamond or candy pickups with a random upward force and store
 * the value on the pickup's controller, and HalloweenCandy later credits its value through
 * AddHalloweenCandy. Fairy and rain gold amounts come from the current map's config record.
 */
using System;
using FyberPlugin;
using GFramework;
using TapOrcUtility;
using UnityEngine;

public class GoldManager : SingletonMono<GoldManager>
{
	/// <summary>
	/// Starts at zero so the getter works before Init replaces it with the saved value.
	/// </summary>
	private TapOrcNumber mCurrentGold = new TapOrcNumber(0.0);

	/// <summary>
	/// Diamonds and relics are held as long but saved as strings, so Init parses them.
	/// </summary>
	private long mCurrentDiamond;

	private long mCurrentRelic;

	private int mCurrentHallowenCandy;

	private int mCurrentNoelCandy;

	/// <summary>
	/// Coins come from the GOLD pool, while diamonds and candy are instantiated fresh.
	/// </summary>
	public GameObject mCoinPrefab;

	/// <summary>
	/// World position that AddFreeGold coins tween toward; the other coin rewards leave mAutoTween
	/// off and get no target.
	/// </summary>
	public GameObject mCoinTarget;

	public GameObject mDiamondPrefab;

	/// <summary>
	/// Tween destination given to every spawned diamond.
	/// </summary>
	public GameObject mDiamondTarget;

	public GameObject mHalloweenCandyPrefab;

	public GameObject mNoelCandyPrefab;

	public TapOrcNumber CurrentGold
	{
		get
		{
			return mCurrentGold;
		}
	}

	public long CurrentDiamond
	{
		get
		{
			return mCurrentDiamond;
		}
	}

	public long CurrentRelic
	{
		get
		{
			return mCurrentRelic;
		}
	}

	public int CurrentHallowenCandy
	{
		get
		{
			return mCurrentHallowenCandy;
		}
	}

	public int CurrentNoelCandy
	{
		get
		{
			return mCurrentNoelCandy;
		}
	}

	/// <summary>
	/// Must run after SaveGameManager has loaded its values, since long.Parse throws a
	/// FormatException when the saved diamond or relic string is not a whole number. It writes
	/// fewer texts than RefeshUI and refreshes no other manager.
	/// </summary>
	public void Init()
	{
		mCurrentGold = new TapOrcNumber(Singleton<SaveGameManager>.instance.mSGGold);
		mCurrentDiamond = long.Parse(Singleton<SaveGameManager>.instance.mSGDiamond);
		mCurrentRelic = long.Parse(Singleton<SaveGameManager>.instance.mSGRelic);
		mCurrentHallowenCandy = Singleton<SaveGameManager>.instance.mSGHalloweenCandy;
		mCurrentNoelCandy = Singleton<SaveGameManager>.instance.mSGNoelCandy;
		SingletonMono<CanvasManager>.instance.mTotalGold.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIMCTab.mCurGoldTxt.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIHeroTab.mCurGoldTxt.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIAntifactTab.mCurRelicTxt.text = mCurrentRelic.ToString();
		SingletonMono<CanvasManager>.instance.mUIDiamondTab.txtDiamondTab.text = mCurrentDiamond.ToString();
		SingletonMono<CanvasManager>.instance.mUIPetTab.mCurrentDiamond.text = mCurrentDiamond.ToString();
		SingletonMono<PopupManager>.instance.mPopUpInfoTrophies.mDiamondValueTxt.text = mCurrentDiamond.ToString();
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.txtValueGolds.text = mCurrentGold.ToString();
		SingletonMono<PopupManager>.instance.mPopUpHalloween.mNumCurrentCandyTxt.text = mCurrentHallowenCandy.ToString();
		// The Noel popup shows the count with a " Candy" suffix, while the Halloween popup shows
		// the bare number.
		SingletonMono<PopupManager>.instance.mPopUpNoel.mNumCurrentCandyTxt.text = mCurrentNoelCandy + " Candy";
	}

	/// <summary>
	/// Called after every balance change so that all displays match the fields. It also recomputes
	/// the button states that depend on the new amounts.
	/// </summary>
	public void RefeshUI()
	{
		SingletonMono<CanvasManager>.instance.mTotalGold.text = mCurrentGold.ToString();
		SingletonMono<PopupManager>.instance.mPopUpInfoTrophies.mDiamondValueTxt.text = mCurrentDiamond.ToString();
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.txtValueDiamonds.text = mCurrentDiamond.ToString();
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.txtValueGolds.text = mCurrentGold.ToString();
		SingletonMono<PopupManager>.instance.popUpWish.textValueDiamond.text = mCurrentDiamond.ToString();
		SingletonMono<PopupManager>.instance.popUpWish.textValueGold.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIMCTab.mCurGoldTxt.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIHeroTab.mCurGoldTxt.text = mCurrentGold.ToString();
		SingletonMono<CanvasManager>.instance.mUIAntifactTab.mCurRelicTxt.text = mCurrentRelic.ToString();
		SingletonMono<CanvasManager>.instance.mUIDiamondTab.txtDiamondTab.text = mCurrentDiamond.ToString();
		// The new-item markers show only while auto-tap is unbought (level 0) and diamonds reach
		// its first price. With a price of 50, holding 50 diamonds shows them and holding 49 hides
		// them.
		if (SingletonMono<DiamondSkillManager>.instance.mAutoTapLvl == 0 && mCurrentDiamond >= DiamondSkillManager.mAutoTapPrice[0])
		{
			SingletonMono<DiamondSkillManager>.instance.mNewIconOnUpgradeBtn.gameObject.SetActive(true);
			SingletonMono<CanvasManager>.instance.mUIDiamondTab.mNewIcon.gameObject.SetActive(true);
		}
		else
		{
			SingletonMono<DiamondSkillManager>.instance.mNewIconOnUpgradeBtn.gameObject.SetActive(false);
			SingletonMono<CanvasManager>.instance.mUIDiamondTab.mNewIcon.gameObject.SetActive(false);
		}
		SingletonMono<CanvasManager>.instance.mUIPetTab.mCurrentDiamond.text = mCurrentDiamond.ToString();
		// Each of these managers re-checks what the new gold amount lets the player buy.
		SingletonMono<MainCharacter>.instance.RefreshUIByGold();
		Singleton<MCSkillManager>.instance.RefreshUIByGold();
		Singleton<HeroManager>.instance.RefreshUIByGold();
		SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUIByGold();
		Singleton<ArtifactManager>.instance.UpdateUIByGold();
		SingletonMono<PopupManager>.instance.mPopUpHalloween.mNumCurrentCandyTxt.text = mCurrentHallowenCandy.ToString();
		Singleton<HalloweenManager>.instance.RefreshRewardBtn();
		SingletonMono<PopupManager>.instance.mPopUpNoel.mNumCurrentCandyTxt.text = mCurrentNoelCandy + " Candy";
		Singleton<NoelManager>.instance.RefreshRewardBtn();
	}

	/// <summary>
	/// Spawns the candy at (0, 5, -7) and throws it up with a vertical force of 750 to 850 and a
	/// sideways force of 70 to 200, to the left or right on an even coin flip. The candy credits
	/// its value through AddHalloweenCandy after it collides and a short random delay passes.
	/// </summary>
	public void AddHalloweenCandyReward(int candyValue)
	{
		GameObject candy = UnityEngine.Object.Instantiate(mHalloweenCandyPrefab);
		candy.transform.position = new Vector3(0f, 5f, -7f);
		float direction = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			direction = -1f;
		}
		candy.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * direction, UnityEngine.Random.Range(750f, 850f)));
		candy.GetComponent<HalloweenCandy>().mCandyValue = candyValue;
	}

	/// <summary>
	/// Uses the same launch as the Halloween candy; NoelCandyController receives the value.
	/// </summary>
	public void AddNoelCandyReward(int candyValue)
	{
		GameObject candy = UnityEngine.Object.Instantiate(mNoelCandyPrefab);
		candy.transform.position = new Vector3(0f, 5f, -7f);
		float direction = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			direction = -1f;
		}
		candy.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * direction, UnityEngine.Random.Range(750f, 850f)));
		candy.GetComponent<NoelCandyController>().mCandyValue = candyValue;
	}

	/// <summary>
	/// Spawns one pooled coin holding the whole amount. The controller fields are set before Init
	/// so that it starts with them. CheckNumber records the prestige count at spawn time.
	/// </summary>
	public void AddEnemyGoldReward(TapOrcNumber gold)
	{
		Transform coin = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
		coin.position = new Vector3(0f, 5f, -7f);
		float direction = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			direction = -1f;
		}
		coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * direction, UnityEngine.Random.Range(750f, 850f)));
		CoinController coinController = coin.GetComponent<CoinController>();
		coinController.BaseGold = gold;
		coinController.mAutoTween = false;
		coinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
		coinController.Init();
	}

	/// <summary>
	/// Uses the Halloween candy prefab. A candyValue of 0 makes HalloweenCandy.OnDone add one
	/// normal egg instead of candy.
	/// </summary>
	public void AddRandomEggFromBoss(int candyValue)
	{
		GameObject candy = UnityEngine.Object.Instantiate(mHalloweenCandyPrefab);
		candy.transform.position = new Vector3(0f, 5f, -7f);
		float direction = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			direction = -1f;
		}
		candy.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * direction, UnityEngine.Random.Range(750f, 850f)));
		candy.GetComponent<HalloweenCandy>().mCandyValue = candyValue;
	}

	/// <summary>
	/// Splits the gold over five coins that tween from startPos to the coin target, or over one
	/// coin when the amount is below five. For example, 100 gives five coins of 20, and 3 gives one
	/// coin of 3.
	/// </summary>
	public void AddFreeGold(TapOrcNumber gold, Vector3 startPos)
	{
		int coinCount = 5;
		if (gold < coinCount)
		{
			coinCount = 1;
		}
		for (int i = 0; i < coinCount; i++)
		{
			Transform coin = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			coin.position = startPos;
			coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController coinController = coin.GetComponent<CoinController>();
			coinController.BaseGold = gold / coinCount;
			coinController.mAutoTween = true;
			coinController.mStartPos = startPos;
			coinController.mTargetPos = mCoinTarget.transform.position;
			coinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			coinController.Init();
		}
	}

	/// <summary>
	/// Gold is also added to the lifetime total in GameParameter, which PayGold and Prestige leave
	/// unchanged.
	/// </summary>
	public void AddGold(TapOrcNumber gold)
	{
		Singleton<GameParameter>.instance.mTotalGold += gold;
		mCurrentGold += gold;
		RefeshUI();
	}

	/// <summary>
	/// Lowers only the current balance, not the lifetime total.
	/// </summary>
	public void PayGold(TapOrcNumber gold)
	{
		mCurrentGold -= gold;
		RefeshUI();
	}

	public void PayRelic(long relic)
	{
		mCurrentRelic -= relic;
		RefeshUI();
	}

	/// <summary>
	/// Works like AddFreeGold but with seven coins and no tween: 70 gold gives seven coins of 10,
	/// and 6 gold gives one coin of 6.
	/// </summary>
	public void AddFairyGold(TapOrcNumber gold, Vector3 pos)
	{
		int coinCount = 7;
		if (gold < coinCount)
		{
			coinCount = 1;
		}
		for (int i = 0; i < coinCount; i++)
		{
			Transform coin = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			coin.position = pos;
			coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController coinController = coin.GetComponent<CoinController>();
			coinController.BaseGold = gold / coinCount;
			coinController.mAutoTween = false;
			coinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			coinController.Init();
		}
	}

	/// <summary>
	/// Spawns one diamond worth 1, thrown with a lower vertical force (450 to 550) than coins and
	/// tweened to mDiamondTarget.
	/// </summary>
	public void AddFairyDiamond(Vector3 pos)
	{
		GameObject diamond = UnityEngine.Object.Instantiate(mDiamondPrefab);
		diamond.transform.position = pos;
		diamond.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(450f, 550f)));
		DiamondController diamondController = diamond.GetComponent<DiamondController>();
		diamondController.mStartPos = pos;
		diamondController.mTargetPos = mDiamondTarget.transform.position;
		diamondController.mDiamondValue = 1;
	}

	/// <summary>
	/// Always spawns five diamonds, so totals below five leave some worth 0: a total of 3 gives 1,
	/// 1, 1, 0, 0.
	/// </summary>
	public void AddDungeonDiamond(Vector3 pos, int totalDiamonds)
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject diamond = UnityEngine.Object.Instantiate(mDiamondPrefab);
			diamond.transform.position = pos;
			diamond.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(450f, 550f)));
			DiamondController diamondController = diamond.GetComponent<DiamondController>();
			diamondController.mStartPos = pos;
			diamondController.mTargetPos = mDiamondTarget.transform.position;
			// The five diamonds share totalDiamonds, the first totalDiamonds % 5 of them one more:
			// 12 gives 3, 3, 2, 2, 2.
			diamondController.mDiamondValue = totalDiamonds / 5 + (i < totalDiamonds % 5 ? 1 : 0);
		}
	}

	/// <summary>
	/// Resets only gold; diamonds, relics and candy carry over.
	/// </summary>
	public void Prestige()
	{
		mCurrentGold = 0;
		RefeshUI();
	}

	/// <summary>
	/// Reads the current map's config and returns (FACTOR_F_G times map, plus TapOrcPow(BASE_F,
	/// map, RID_LV_F)), multiplied by n.
	/// </summary>
	public TapOrcNumber GetFairyGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int baseF = configMap.BASE_F;
		int ridLvF = configMap.RID_LV_F;
		int factorFG = configMap.FACTOR_F_G;
		int map = SingletonMono<Gameplay>.instance.Map;
		return (factorFG * map + TapOrcNumber.TapOrcPow(baseF, map, ridLvF)) * n;
	}

	/// <summary>
	/// Computes the same total that AddRainGold pays out, with the summed hero levels added to the
	/// base.
	/// </summary>
	public TapOrcNumber GetRainGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int map = SingletonMono<Gameplay>.instance.Map;
		int baseFreeGold = configMap.BASE_FREE_GOLD;
		int ridLvFreeGold = configMap.RID_LV_FREE_GOLD;
		return TapOrcNumber.TapOrcPow(baseFreeGold + Singleton<HeroManager>.instance.GetAllHeroLvl(), map, ridLvFreeGold) * n;
	}

	/// <summary>
	/// Splits the rain total over 30 coins dropped from (0, 5, -7), or over one coin when the total
	/// is below 30; 300 gives thirty coins of 10.
	/// </summary>
	public void AddRainGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int map = SingletonMono<Gameplay>.instance.Map;
		int baseFreeGold = configMap.BASE_FREE_GOLD;
		int ridLvFreeGold = configMap.RID_LV_FREE_GOLD;
		TapOrcNumber totalGold = TapOrcNumber.TapOrcPow(baseFreeGold + Singleton<HeroManager>.instance.GetAllHeroLvl(), map, ridLvFreeGold) * n;
		int coinCount = 30;
		if (totalGold < 30)
		{
			coinCount = 1;
		}
		for (int i = 0; i < coinCount; i++)
		{
			Transform coin = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			coin.position = new Vector3(0f, 5f, -7f);
			coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController coinController = coin.GetComponent<CoinController>();
			coinController.BaseGold = totalGold / coinCount;
			coinController.mAutoTween = false;
			coinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			coinController.Init();
		}
	}

	/// <summary>
	/// Zero and negative amounts are ignored and trigger no refresh.
	/// </summary>
	public void AddDiamond(long diamond)
	{
		if (diamond > 0)
		{
			mCurrentDiamond += diamond;
			RefeshUI();
		}
	}

	public void AddRelic(long relic)
	{
		if (relic > 0)
		{
			// The lifetime total and the trophy record take int casts, while the balance itself
			// stays long.
			Singleton<GameParameter>.instance.mTotalRelic += (int)relic;
			mCurrentRelic += relic;
			Singleton<TrophyManager>.instance.SetTrophyRecord("RELICS", (int)mCurrentRelic);
			RefeshUI();
		}
	}

	public void AddHalloweenCandy(int candy)
	{
		if (candy > 0)
		{
			mCurrentHallowenCandy += candy;
			RefeshUI();
		}
	}

	public void AddNoelCandy(int candy)
	{
		if (candy > 0)
		{
			mCurrentNoelCandy += candy;
			RefeshUI();
		}
	}

	public void PayDiamond(long diamond)
	{
		mCurrentDiamond -= diamond;
		RefeshUI();
	}

	/// <summary>
	/// No force is added, so the diamond starts at pos without being thrown.
	/// </summary>
	public void AddDiamondFromPet(Vector3 pos)
	{
		GameObject diamond = UnityEngine.Object.Instantiate(mDiamondPrefab);
		diamond.transform.position = pos;
		DiamondController diamondController = diamond.GetComponent<DiamondController>();
		diamondController.mStartPos = pos;
		diamondController.mTargetPos = mDiamondTarget.transform.position;
		diamondController.mDiamondValue = 1;
	}
}
