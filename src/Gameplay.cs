/*
 * Runs startup, touch input and map progress, and saves whenever the app loses focus, pauses or
 * quits. Start adjusts the camera, loads config and save, and then initialises the managers in an
 * order where later ones read earlier results. It ends either in the first-run tutorial fade or in
 * GoToNewMap(false). Update sends at most one new touch per frame to ProcessTouch. GoToNewMap
 * advances the map, grants relics and saves. The interrupt time written on pause and quit feeds
 * FreeGoldAfterInterrupt and GetOffTime on resume.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GFramework;
using DG.Tweening;

public class Gameplay : SingletonMono<Gameplay>
{
	public bool isUseAdBuddiz;
	public bool isUseGiftiz;
	public bool isUseAdsVideo;
	public bool isUseTrackingFlurry;
	[HideInInspector]
	public float timeCountAppearFullBanner;
	public float timeMaxAppearFullBanner = 600;
	[HideInInspector]
	public bool isStartedAppearFullBanner;

    public static string sGameVersion = "2.0.7";

    private int mCurrentMap = 1;

    private int mNumPrestige = 0;

    public GameObject mUserTapExf;
    public Image mBGFadeTutorial;
    public GameObject mTutorialStory;

	public static int MAP_BEGIN_GET_RELIS = 70;
	public GameObject mEfxGetDungeonReward;
	public GameObject mPanel;

	public int Map
	{
		get
		{
			return mCurrentMap;
		}
		set
		{
			mCurrentMap = value;
		}
	}

    public int NumPrestige
    {
        get
        {
            return mNumPrestige;
        }
        set
        {
            mNumPrestige = value;
        }
    }

    void Start()
    {
		// resolution-based
		float screenAspect = (float)Screen.width / Screen.height;
		// Scales the camera size by 0.75 / aspect. For example, on a 1080×1920 screen the aspect
		// is 0.5625, so the size grows by about 1.33.
		Camera.main.orthographicSize = 0.75f * Camera.main.orthographicSize / screenAspect;

		timeCountAppearFullBanner = Time.time;

        // Config and save load first. mCurrentMap is taken from the save before FairyManager.Init,
        // which reads Gameplay.Map, the map config and the saved fairy time.
        Singleton<ConfigManager>.instance.Init();
        
        Singleton<SaveGameManager>.instance.LoadSave();

        Singleton<FontSpriteManager>.instance.LoadFont("dmg_font");
        Singleton<FontSpriteManager>.instance.LoadFont("gold_font");

        mCurrentMap = Singleton<SaveGameManager>.instance.mSGCurrentMap;
        mNumPrestige = Singleton<SaveGameManager>.instance.mSGNumPrestiged;

        SingletonMono<GoldManager>.instance.Init();
        SingletonMono<EnemyManager>.instance.Init();
        SingletonMono<MainCharacter>.instance.InitMCSkill();
        Singleton<ArtifactManager>.instance.Init();
        Singleton<HeroManager>.instance.Init();
        SingletonMono<MainCharacter>.instance.Init();
        Singleton<TrophyManager>.instance.Init();
        SingletonMono<FairyManager>.instance.Init();
        SingletonMono<DiamondSkillManager>.instance.Init();
        SingletonMono<MapManager>.instance.Init();
        Singleton<GameParameter>.instance.Init();

		if (SingletonMono<CanvasManager> .instance.EnableDungeon)
			Singleton<DungeonManager>.instance.Init ();
		else {
			SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(false);
		}

		SingletonMono<CanvasManager>.instance.mUIPetTab.Init();
		Singleton<HalloweenManager>.instance.LoadSave();
		Singleton<NoelManager>.instance.LoadSave();
		if (SingletonMono<OnlineServiceManager>.instance.IsOnEventVeteran)
			Singleton<VeteranManager>.instance.Init();
		if (SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween)
			Singleton<HalloweenManager>.instance.EnableEvent();
		
		Singleton<SaveGameManager>.instance.LoadSaveDailyMission ();
		SingletonMono<PetManager>.instance.Init();

        Singleton<DailyRewardManager>.instance.Init();

        if (Singleton<SaveGameManager>.instance.mSGGameVersion != Gameplay.sGameVersion) {
            SingletonMono<PopupManager>.instance.mPopupChangelog.gameObject.SetActive(true);
        }

		// On a first run, this returns early because the tutorial flag is still false. The flag is
		// set just below.
		FreeGoldAfterInterrupt ();

        if (!Singleton<SaveGameManager>.instance.mSGDoneTutorial)
        {
            // The flag is set before the tutorial plays, which also enables timed fairies and
            // offline gold from then on.
            Singleton<SaveGameManager>.instance.mSGDoneTutorial = true;

            mBGFadeTutorial.gameObject.SetActive(true);
            mBGFadeTutorial.DOFade(1f, 0.5f).OnComplete(() => CompleteFakeBGIn());
        }
        else
        {
            GoToNewMap(false);

        }

		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.RefeshUI ();
    }

    private void CompleteFakeBGIn()
    {
        Instantiate(mTutorialStory, new Vector3(0, 0, -19.5f), Quaternion.identity);
    }

    void Update()
    {
        // Touches over UI and touches not in their Began phase are skipped. The first remaining
        // touch is handled, and any others that frame are ignored.
        foreach (var touch in Input.touches)
        {
            if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                continue;
            }

            if (touch.phase != TouchPhase.Began)
            {
                continue;
            }

            Vector3 worldPos = Camera.main.ScreenToWorldPoint(touch.position);
            ProcessTouch(new Vector2(worldPos.x, worldPos.y));

            break;
        }

        Singleton<HeroManager>.instance.Update();
    }

    private void ProcessTouch(Vector2 p)
    {
        // Only one collider is taken at the point. Every handler component found on that object is
        // called, so an object with several of them reacts to each.
        Collider2D col = Physics2D.OverlapPoint(p);
        if (col)
        {		
            CoinController cc = col.gameObject.GetComponent<CoinController>();
            if (cc)
            {
                cc.OnTouch();
            }

            DiamondController dc = col.gameObject.GetComponent<DiamondController>();
            if (dc)
            {
                dc.OnTouch();
            }

            HalloweenCandy hc = col.gameObject.GetComponent<HalloweenCandy>();
            if (hc)
            {
                hc.OnTouch();
            }

            NoelCandyController nc = col.gameObject.GetComponent<NoelCandyController>();
            if (nc)
            {
                nc.OnTouch();
            }

            FairyController fc = col.gameObject.GetComponent<FairyController>();
            if (fc)
            {
                fc.OnTouch();
            }
        }

		// The daily tap mission counts every non-UI tap. With auto tap on, the tap effect and
		// attack are skipped.
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.UpdateActionDLMission((int)DailyMissionManager.ActionDLMission.TAP);

        if (SingletonMono<DiamondSkillManager>.instance.mAutoTapEnable)
        {
            return;
        }

		PoolManager.Pools ["GAMEPLAY"].Spawn (mUserTapExf.transform, new Vector3 (p.x, p.y, -9f), Quaternion.identity);

		SingletonMono<MainCharacter> .instance.Attack ();
    }

	public void GoToNewMap(bool increMap = true)
	{
		if (increMap){
			mCurrentMap++;

			// A relic is granted on reaching multiples of 10 from map 70. For example, 69 to 70
			// pays one, and 70 to 71 pays none.
			if (mCurrentMap >= MAP_BEGIN_GET_RELIS && mCurrentMap % 10 == 0) {
				SingletonMono<GoldManager>.instance.AddRelic(1);
				SingletonMono<CanvasManager>.instance.mStageRelicInfo.SetActive(true);
			}

			if (Singleton<GameParameter>.instance.mHighestLevel < mCurrentMap)
            {
                Singleton<GameParameter>.instance.mHighestLevel = mCurrentMap;
            }

			// The dungeon button shows from map 40 when the dungeon is enabled, only while mDungeonTime
			// is not in the future.
			if (mCurrentMap >= 40 && SingletonMono<CanvasManager>.instance.EnableDungeon)
				SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(Singleton<DungeonManager>.instance.mDungeonTime.CompareTo(DateTime.Now) <= 0);
            
			// The save happens only when the map actually advances. A call with false from Start
			// or Prestige saves nothing here.
			ForceSaveGame ();
		}

		Singleton<TrophyManager>.instance.SetTrophyRecord("REACH_MAP", mCurrentMap);
		// The map and enemies are rebuilt on every call, including with false, which reloads the
		// current map.
		SingletonMono<MapManager>.instance.ChangeMap(increMap);
		SingletonMono<EnemyManager>.instance.PreLoadAllEnemy();

		SingletonMono<EnemyManager>.instance.CreateEnemy(true);
	}

	public void ForceSaveGame()
	{
		Singleton<SaveGameManager>.instance.CollectInfoToSave();
		Singleton<SaveGameManager>.instance.SaveGame();
	}

	public void GoToDungeon() {
		SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(false);
		SingletonMono<MapManager>.instance.GoToDungeon();
		SingletonMono<EnemyManager>.instance.CreateDungeonBoss();
	}

	void OnApplicationFocus(bool focusStatus){
		// Losing focus runs the same four save steps as pause and quit, so the interrupt time is
		// written before the app may be stopped.
		if (focusStatus == false){
			Singleton<SaveGameManager>.instance.CollectInfoToSave();
			Singleton<SaveGameManager>.instance.SaveGame();
			Singleton<SaveGameManager>.instance.SaveInterruptTime();
			Singleton<SaveGameManager> .instance.SetDealed ();
		}
	}

	void OnApplicationQuit()
	{
        Singleton<SaveGameManager>.instance.CollectInfoToSave();
        Singleton<SaveGameManager>.instance.SaveGame();
        Singleton<SaveGameManager>.instance.SaveInterruptTime();
        Singleton<SaveGameManager>.instance.SetDealed();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus){
			Singleton<SaveGameManager>.instance.CollectInfoToSave();
			Singleton<SaveGameManager>.instance.SaveGame();
			Singleton<SaveGameManager>.instance.SaveInterruptTime();
			Singleton<SaveGameManager> .instance.SetDealed ();
		}else
		{
			// On resume, the offline gold button is recomputed and the skill manager gets the
			// seconds spent away.
			FreeGoldAfterInterrupt();
            Singleton<MCSkillManager>.instance.UpdateOffTime((float)GetOffTime());
		}
	}
    /// <summary>
    /// Returns the number of seconds since the game was interrupted,
    /// or 0 if the saved time lies in the future.
    /// </summary>
    /// <returns></returns>
    public double GetOffTime()
    {
		DateTime savedTime = Singleton<SaveGameManager> .instance.GetInterruptTime ();
		if (savedTime.CompareTo (DateTime.Now) > 0) {
			return 0;
		}

        return DateTime.Now.Subtract(savedTime).TotalSeconds;
    }

	public int mOffTime;
	public void FreeGoldAfterInterrupt(){
        if (!Singleton<SaveGameManager>.instance.mSGDoneTutorial)
        {
            return;
        }

		// Without a saved active-hero list, no offline gold is offered.
		string heroActiveList = PlayerPrefs.GetString("HERO_ACTIVE_LIST");
		if (heroActiveList == string.Empty)
			return;
        
        // get time (minutes) have left game
        DateTime outTime = Singleton<SaveGameManager>.instance.GetInterruptTime();
        // The seconds are cast to int before the integer division by 60. For example, 119.9
        // seconds becomes 119 and then 1 minute. The result is capped at 1440, which is 24 hours.
        int time = (int)DateTime.Now.Subtract(outTime).TotalSeconds/60;
        if(time > 24*60)
        {
            time = 24*60;
        }

		mOffTime = time;

        // A saved time in the future gives a negative value, so the button stays hidden.
        SingletonMono<CanvasManager>.instance.mFreeGoldBtn.gameObject.SetActive(mOffTime > 0);
	}

    public void Prestige()
    {
        mCurrentMap = 1;
        // The map resets to 1 and is rebuilt without incrementing or saving.
        GoToNewMap(false);
    }

    public void AddGetWeaponEfx(Sprite s)
    {
        EfxGetWeapon efx = Instantiate(mEfxGetDungeonReward).GetComponent<EfxGetWeapon>();
        efx.mWeaponImage.sprite = s;
        // Passing false to SetParent keeps the local layout under mPanel. The next line then moves
        // the effect up 3.5 world units.
        efx.transform.SetParent(mPanel.transform, false);
        efx.transform.position += new Vector3(0, 3.5f, 0);
    }
}
