/*
 * Spawns fairies on a timer and turns tapped treasures into rewards. Update launches a fairy along
 * mFairyPath every 40 seconds once map 10 is reached and the tutorial is done. While
 * mDoubleFairyTime lies ahead, a mirrored bonus fairy flies at the same time. GetRandomReward
 * rolls one reward for the first treasure of each spawn cycle and plain gold for any later one.
 * Every reward shows the shared status image and text, which Update hides when mFairyStatusTimer
 * runs out. Init must run before the first spawn, because it loads the prefab and builds the
 * mirrored path.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using GFramework;

public class FairyManager : SingletonMono<FairyManager>
{
    /// <summary>
    /// Ten waypoints, all at z -8, followed with CatmullRom smoothing. The bonus path is this route
    /// with each x negated.
    /// </summary>
    public static Vector3[] mFairyPath = {
        new Vector3(-1.421485f, 12.227f, -8f),
        new Vector3(2.905652f, 6.954863f, -8f),
        new Vector3(2.476801f, 3.164991f, -8f),
        new Vector3(3.164991f, 2.230869f, -8f),
        new Vector3(-4.128758f, 6.610439f, -8f),
        new Vector3(2.973362f, 6.900509f, -8f),
        new Vector3(2.038905f, 2.816633f, -8f),
        new Vector3(-2.23422f, 2.011665f, -8f),
        new Vector3(-4.249907f, 6.271181f, -8f),
        new Vector3(-3.433754f, 12.14089f, -8f)
    };

    private GameObject mFairyPrefab;
    private Vector3[] mBonusFairyPath;

    private FairyController mFairy;
    private FairyController mBonusFairy;

    /// <summary>
    /// Counts up only while the map and tutorial conditions hold, and resets only when a fairy
    /// spawns.
    /// </summary>
    private float mFairyTimer;

    private float mFairyStatusTimer;
    /// <summary>
    /// Cleared at each timed spawn and set by the first treasure roll, so the bonus fairy and pet
    /// fairies of that cycle fall through to plain gold.
    /// </summary>
    private bool mHasGetRandomReward;

    // Number calculated
    private int BASE_F = 378;
    /// <summary>
    /// These defaults are overwritten in Init from the current map's config record.
    /// </summary>
    private int RIV_LV_F = 15;
    private int FACTOR_F_G = 11;

    // A second fairy is spawned while this time lies in the future.
    public DateTime mDoubleFairyTime;

    public Image mFairyIconImage;

    /// <summary>
    /// Kept so AddGold can place gold at the last treasure, even when AddGold runs later from a
    /// video callback.
    /// </summary>
    private Vector3 tempTreasurePos;

    private FairyController mFairyFromPet;

    public void ReloadPrefabFairy(string prefabPath, string iconPath)
    {
        mFairyPrefab = Resources.Load<GameObject>(prefabPath);
        mFairyIconImage.sprite = Resources.Load<Sprite>(iconPath);
    }
    
    public void Init()
    {
        if (SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween)
        {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/Halloween/witch");
        }
        else
        {
            mFairyPrefab = Resources.Load<GameObject>("Prefabs/Fairy/fairy");
        }
        
        // Gameplay.Map, the config and the save must already be loaded when this runs.
        ConfigMapRecord mapRecord = Singleton<ConfigManager>.instance.configMap.GetConfigMap(SingletonMono<Gameplay>.instance.Map);
        BASE_F = mapRecord.BASE_F;
        RIV_LV_F = mapRecord.RID_LV_F;
        FACTOR_F_G = mapRecord.FACTOR_F_G;

		// Mirrors the route across x = 0. For example, the waypoint (2.905652, 6.954863) becomes
		// (-2.905652, 6.954863).
		mBonusFairyPath = new Vector3[mFairyPath.Length];
		for (int i = 0; i < mFairyPath.Length; i++) {
			mBonusFairyPath [i] = new Vector3 (-mFairyPath [i].x, mFairyPath [i].y, mFairyPath [i].z);
		}

        // With no saved time, the value is "now". The later check needs a time strictly in the
        // future, so no bonus fairy appears.
        if(Singleton<SaveGameManager>.instance.mSGDoubleFairyTime == string.Empty)
        {
            mDoubleFairyTime = DateTime.Now;
        }
        else
        {
            mDoubleFairyTime = DateTime.Parse(Singleton<SaveGameManager>.instance.mSGDoubleFairyTime, CultureInfo.InvariantCulture);
        }
    }

    void Update()
    {
        if (SingletonMono<Gameplay>.instance.Map >= 10 && Singleton<SaveGameManager>.instance.mSGDoneTutorial)
        {
            mFairyTimer += Time.deltaTime;
            // mFairy becomes null once OnDone destroys the fairy, so at most one timed fairy flies
            // at a time.
            if (mFairyTimer >= 40 && mFairy == null)
            {
                mHasGetRandomReward = false;
                mFairyTimer = 0;
                mFairy = Instantiate(mFairyPrefab).GetComponent<FairyController>();
                mFairy.StartFairy(mFairyPath);

                if (mDoubleFairyTime.CompareTo(DateTime.Now) > 0)
                {
                    mBonusFairy = Instantiate(mFairyPrefab).GetComponent<FairyController>();
                    // The 180-degree turn about y makes the fairy face the way its mirrored path
                    // runs.
                    mBonusFairy.transform.Rotate(0f, 180f, 0f);
                    mBonusFairy.StartFairy(mBonusFairyPath);
                }
            }
        }

        // Counts down only while the status image is shown, so each reward restarts the display
        // with a fresh 2 or 10 seconds.
        if (SingletonMono<CanvasManager>.instance.mFairyStatusImage.gameObject.activeSelf)
        {
            mFairyStatusTimer -= Time.deltaTime;
            if (mFairyStatusTimer <= 0)
            {
                DisableFairyStatus();
            }
        }
    }

    public string GetGoldVideoFairy(int addGold) {
		int mapCurr = SingletonMono<Gameplay>.instance.Map;
		// The sum of FACTOR_F_G times the map and TapOrcPow(BASE_F, map, RIV_LV_F) is then scaled
		// by the percent bonuses and by addGold. For example, bonuses totalling 25 give base × 125
		// / 100 × addGold.
		TapOrcUtility.TapOrcNumber gold = FACTOR_F_G * mapCurr + TapOrcUtility.TapOrcNumber.TapOrcPow (BASE_F, mapCurr, RIV_LV_F);
		// calculate bonus increment
		gold = gold * (100 + Singleton<GameParameter>.instance.mIncrFairyGold + Singleton<GameParameter>.instance.mIncrFairyGoldByArtifact + Singleton<GameParameter>.instance.mIncrFairyGoldByPet) / 100 * addGold;

		return gold.ToString ();
	}

    public void AddGoldFairy(int addGold)
	{
		// An argument of 1 pays at once. With ads enabled, any other value shows a video, and a
		// completed video pays 50 times the base whatever value was passed.
		if (SingletonMono<Gameplay>.instance.isUseAdsVideo && addGold != 1) {
			SingletonMono<AdsManager>.instance.ShowVideo (AddGoldAfterWatch);
		}

		if (addGold == 1) {
			AddGold (addGold);
		}
	}

	public void AddGoldAfterWatch(AdsManager.AdsVideoEndError error) {
		// Any video error pays nothing.
		if (error == AdsManager.AdsVideoEndError.None) {
			AddGold (50);
			return;
		}
	}

	private void AddGold(int addGold) {
		int mapCurr = SingletonMono<Gameplay>.instance.Map;
		TapOrcUtility.TapOrcNumber gold = FACTOR_F_G * mapCurr + TapOrcUtility.TapOrcNumber.TapOrcPow(BASE_F, mapCurr, RIV_LV_F);
		// calculate bonus increment
		gold = gold * (100 + Singleton<GameParameter>.instance.mIncrFairyGold + Singleton<GameParameter>.instance.mIncrFairyGoldByArtifact + Singleton<GameParameter>.instance.mIncrFairyGoldByPet) / 100 * addGold;
		SingletonMono<GoldManager>.instance.AddFairyGold(gold, tempTreasurePos);

		SingletonMono<CanvasManager>.instance.mFairyStatusImage.gameObject.SetActive(true);
		SingletonMono<CanvasManager>.instance.mFairyStatusText.gameObject.SetActive(true);
		SingletonMono<CanvasManager>.instance.mFairyStatusText.text = "+" + gold.ToString();
		mFairyStatusTimer = 2f;
	}

    public void GetRandomReward(Vector3 treasurePos)
    {
        tempTreasurePos = treasurePos;
        Singleton<GameParameter>.instance.mTotalTreasureOpened++;
		// Every treasure still counts toward mTotalTreasureOpened before this early return.
		if (mHasGetRandomReward)
		{
			AddGold (1);
			return;
		}

		mHasGetRandomReward = true;
        // The draw covers [0, 1]. Up to 0.35 pays gold (35%), up to 0.40 pays a diamond (5%), and
        // up to 0.60 is the video branch (20%). The rest activates the fairy skill when allowed
        // and otherwise pays gold.
        var random = UnityEngine.Random.Range(0f, 1f);

		if(random <= 0.35f) {
			AddGold (1);
		} else if (random <= 0.40f) {
            SingletonMono<GoldManager>.instance.AddFairyDiamond(treasurePos);

			SingletonMono<CanvasManager>.instance.mFairyStatusImage.gameObject.SetActive(true);
			SingletonMono<CanvasManager>.instance.mFairyStatusText.gameObject.SetActive(true);
			SingletonMono<CanvasManager>.instance.mFairyStatusText.text = "+1 Diamond";
			mFairyStatusTimer = 2f;
		} else if (random <= 0.60f) {
            // Gold is the fallback whenever the video offer can't be shown: ads off, no video
            // available, or an exception from the availability check.
            if (SingletonMono<Gameplay>.instance.isUseAdsVideo) {
                try {
                    if (SingletonMono<AdsManager>.instance.IsVideoAvaiable()) {
                        SingletonMono<PopupManager>.instance.popUpQuestionVideo.ActivePopUp(true);
                    }
                    else
                    {
                        AddGold(1);
                    }
                } catch (Exception) {
                    AddGold(1);
                }
            } else {
                AddGold(1);
            }

		} else if (Singleton<MCSkillManager>.instance.CanActiveSkillByFairy()) {
			Singleton<MCSkillManager>.instance.ActiveFairySkill();
			SingletonMono<CanvasManager>.instance.mFairyStatusImage.gameObject.SetActive(true);
			SingletonMono<CanvasManager>.instance.mFairyStatusText.gameObject.SetActive(true);
			// A longer timer keeps the status visible for 10 seconds, which AddGold's 2 seconds
			// would override.
			mFairyStatusTimer = 10f;
		} else {
			AddGold (1);
		}
    }

    private void DisableFairyStatus()
    {
        SingletonMono<CanvasManager>.instance.mFairyStatusImage.gameObject.SetActive(false);
        SingletonMono<CanvasManager>.instance.mFairyStatusText.gameObject.SetActive(false);
    }

    public void SetFairyStatus(string s)
    {
        SingletonMono<CanvasManager>.instance.mFairyStatusText.text = s;
    }

    public void Prestige()
    {
        // Only the timed fairy is destroyed. Bonus and pet fairies keep flying until their paths
        // end.
        if (mFairy)
        {
            Destroy(mFairy.gameObject);
        }
    }

    public void CallFairyFromPet()
    {
        // Pet fairies use the mirrored path, are not limited by the timer, and do not reset
        // mHasGetRandomReward.
        mFairyFromPet = Instantiate(mFairyPrefab).GetComponent<FairyController>();
        mFairyFromPet.transform.Rotate(0f, 180f, 0f);
        mFairyFromPet.StartFairy(mBonusFairyPath);
    }
}
