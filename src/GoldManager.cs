using System;
using FyberPlugin;
using GFramework;
using TapOrcUtility;
using UnityEngine;

/// <summary>
/// Holds the live currency balances; SaveGameManager supplies them in Init, and every change goes
/// through RefeshUI so all screens match.
/// </summary>
public class GoldManager : SingletonMono<GoldManager>
{
	private TapOrcNumber mCurrentGold = new TapOrcNumber(0.0);

	private long mCurrentDiamond;

	private long mCurrentRelic;

	private int mCurrentHallowenCandy;

	private int mCurrentNoelCandy;

	public GameObject mCoinPrefab;

	public GameObject mCoinTarget;

	public GameObject mDiamondPrefab;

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

	public void Init()
	{
		mCurrentGold = new TapOrcNumber(Singleton<SaveGameManager>.instance.mSGGold);
		// Diamond and relic are saved as strings; long.Parse throws if a saved value is empty or
		// not numeric.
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
		// The Noel counter carries a " Candy" suffix; the Halloween counter shows the bare number.
		SingletonMono<PopupManager>.instance.mPopUpNoel.mNumCurrentCandyTxt.text = mCurrentNoelCandy + " Candy";
	}

	/// <summary>
	/// Runs after every balance change and rewrites every currency label, so a new label showing a
	/// balance belongs here and, if shown from the start, in Init too.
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
		// The badge shows only while auto tap is unbought and diamonds cover its first price.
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
		SingletonMono<MainCharacter>.instance.RefreshUIByGold();
		Singleton<MCSkillManager>.instance.RefreshUIByGold();
		Singleton<HeroManager>.instance.RefreshUIByGold();
		SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUIByGold();
		Singleton<ArtifactManager>.instance.UpdateUIByGold();
		SingletonMono<PopupManager>.instance.mPopUpHalloween.mNumCurrentCandyTxt.text = mCurrentHallowenCandy.ToString();
		// Called on every refresh, even outside the event; HalloweenManager returns early until it
		// is inited and the event is live.
		Singleton<HalloweenManager>.instance.RefreshRewardBtn();
		SingletonMono<PopupManager>.instance.mPopUpNoel.mNumCurrentCandyTxt.text = mCurrentNoelCandy + " Candy";
		Singleton<NoelManager>.instance.RefreshRewardBtn();
	}

	public void AddHalloweenCandyReward(int num)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(mHalloweenCandyPrefab);
		gameObject.transform.position = new Vector3(0f, 5f, -7f);
		float num2 = 1f;
		// The random sign sends the pickup left or right; the horizontal force is always 70 to 200
		// in size, never near zero.
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			num2 = -1f;
		}
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * num2, UnityEngine.Random.Range(750f, 850f)));
		HalloweenCandy component = gameObject.GetComponent<HalloweenCandy>();
		component.mCandyValue = num;
	}

	public void AddNoelCandyReward(int num)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(mNoelCandyPrefab);
		gameObject.transform.position = new Vector3(0f, 5f, -7f);
		float num2 = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			num2 = -1f;
		}
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * num2, UnityEngine.Random.Range(750f, 850f)));
		NoelCandyController component = gameObject.GetComponent<NoelCandyController>();
		component.mCandyValue = num;
	}

	public void AddEnemyGoldReward(TapOrcNumber gold)
	{
		// Coins come from the GOLD pool, so every field a coin uses is set again on each spawn.
		Transform transform = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
		transform.transform.position = new Vector3(0f, 5f, -7f);
		float num = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			num = -1f;
		}
		transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * num, UnityEngine.Random.Range(750f, 850f)));
		CoinController component = transform.GetComponent<CoinController>();
		component.BaseGold = gold;
		component.mAutoTween = false;
		// Stamps the coin with the prestige count current at spawn.
		component.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
		component.Init();
	}

	public void AddRandomEggFromBoss(int num)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(mHalloweenCandyPrefab);
		gameObject.transform.position = new Vector3(0f, 5f, -7f);
		float num2 = 1f;
		if (UnityEngine.Random.Range(0f, 1f) <= 0.5f)
		{
			num2 = -1f;
		}
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(70f, 200f) * num2, UnityEngine.Random.Range(750f, 850f)));
		HalloweenCandy component = gameObject.GetComponent<HalloweenCandy>();
		component.mCandyValue = num;
	}

	public void AddFreeGold(TapOrcNumber gold, Vector3 startPos)
	{
		// Splits the payout over five coins, or one when gold is under 5: 100 gold gives five
		// coins of 20.
		int num = 5;
		if (gold < num)
		{
			num = 1;
		}
		for (int i = 0; i < num; i++)
		{
			Transform transform = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			transform.transform.position = startPos;
			transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController component = transform.GetComponent<CoinController>();
			component.BaseGold = gold / num;
			// These coins tween from startPos to the gold counter target; fairy and rain coins
			// fall without a tween.
			component.mAutoTween = true;
			component.mStartPos = startPos;
			component.mTargetPos = mCoinTarget.transform.position;
			component.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			component.Init();
		}
	}

	public void AddGold(TapOrcNumber gold)
	{
		// The lifetime total grows only here; PayGold and Prestige lower the current balance but
		// leave the total alone.
		Singleton<GameParameter>.instance.mTotalGold += gold;
		mCurrentGold += gold;
		RefeshUI();
	}

	/// <summary>
	/// No balance check here or in PayRelic and PayDiamond; callers must confirm the player can
	/// afford the cost, or the balance goes negative.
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

	public void AddFairyGold(TapOrcNumber gold, Vector3 pos)
	{
		// Seven coins share the payout, or a single coin when it is under 7.
		int num = 7;
		if (gold < num)
		{
			num = 1;
		}
		for (int i = 0; i < num; i++)
		{
			Transform transform = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			transform.transform.position = pos;
			transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController component = transform.GetComponent<CoinController>();
			component.BaseGold = gold / num;
			component.mAutoTween = false;
			component.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			component.Init();
		}
	}

	public void AddFairyDiamond(Vector3 pos)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(mDiamondPrefab);
		gameObject.transform.position = pos;
		// Diamonds are instantiated rather than pooled, and each carries its value toward the
		// diamond target.
		gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(450f, 550f)));
		DiamondController component = gameObject.GetComponent<DiamondController>();
		component.mStartPos = pos;
		component.mTargetPos = mDiamondTarget.transform.position;
		component.mDiamondValue = 1;
	}

	public void AddDungeonDiamond(Vector3 pos, int num)
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(mDiamondPrefab);
			gameObject.transform.position = pos;
			gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(450f, 550f)));
			DiamondController component = gameObject.GetComponent<DiamondController>();
			component.mStartPos = pos;
			component.mTargetPos = mDiamondTarget.transform.position;
			// The five diamonds share num, the first num % 5 of them one more: num 12 gives
			// 3, 3, 2, 2, 2.
			component.mDiamondValue = num / 5 + (i < num % 5 ? 1 : 0);
		}
	}

	public void Prestige()
	{
		// Only current gold resets; diamonds, relics, candy and the lifetime gold total carry
		// over.
		mCurrentGold = 0;
		RefeshUI();
	}

	public TapOrcNumber GetFairyGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int baseF = configMap.BASE_F;
		int ridLvF = configMap.RID_LV_F;
		int factorFG = configMap.FACTOR_F_G;
		int map = SingletonMono<Gameplay>.instance.Map;
		TapOrcNumber tapOrcNumber = factorFG * map + TapOrcNumber.TapOrcPow(baseF, map, ridLvF);
		return tapOrcNumber *= n;
	}

	public TapOrcNumber GetRainGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int map = SingletonMono<Gameplay>.instance.Map;
		int baseFreeGold = configMap.BASE_FREE_GOLD;
		int ridLvFreeGold = configMap.RID_LV_FREE_GOLD;
		// Same formula as AddRainGold; change both together so the amount reported matches the
		// coins dropped.
		TapOrcNumber tapOrcNumber = TapOrcNumber.TapOrcPow(baseFreeGold + Singleton<HeroManager>.instance.GetAllHeroLvl(), map, ridLvFreeGold) * n;
		return tapOrcNumber;
	}

	public void AddRainGold(int n)
	{
		ConfigMapRecord configMap = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
		int map = SingletonMono<Gameplay>.instance.Map;
		int baseFreeGold = configMap.BASE_FREE_GOLD;
		int ridLvFreeGold = configMap.RID_LV_FREE_GOLD;
		TapOrcNumber tapOrcNumber = TapOrcNumber.TapOrcPow(baseFreeGold + Singleton<HeroManager>.instance.GetAllHeroLvl(), map, ridLvFreeGold) * n;
		// Thirty coins share the total, or one coin when it is under 30.
		int num = 30;
		if (tapOrcNumber < 30)
		{
			num = 1;
		}
		for (int i = 0; i < num; i++)
		{
			Transform transform = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
			transform.transform.position = new Vector3(0f, 5f, -7f);
			transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(750f, 850f)));
			CoinController component = transform.GetComponent<CoinController>();
			component.BaseGold = tapOrcNumber / num;
			component.mAutoTween = false;
			component.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
			component.Init();
		}
	}

	public void AddDiamond(long diamond)
	{
		// Zero and negative amounts are ignored and trigger no refresh.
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
			Singleton<GameParameter>.instance.mTotalRelic += (int)relic;
			mCurrentRelic += relic;
			// The trophy tracks the current relic balance, not the lifetime total.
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

	public void AddDiamondFromPet(Vector3 pos)
	{
		// Unlike fairy diamonds, no force is applied, so this diamond starts at pos without a
		// launch.
		GameObject gameObject = UnityEngine.Object.Instantiate(mDiamondPrefab);
		gameObject.transform.position = pos;
		DiamondController component = gameObject.GetComponent<DiamondController>();
		component.mStartPos = pos;
		component.mTargetPos = mDiamondTarget.transform.position;
		component.mDiamondValue = 1;
	}
}
