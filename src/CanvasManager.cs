/*
 * Drives the main game HUD: five tab panels with their buttons, the boss buttons, the free gold
 * button and the deal and first-purchase offers. Start binds each tab button to OnTabBtn with its
 * index and each panel's close button to OnTabBtn(-1), then fills two parallel lists in that same
 * index order. OnTabBtn uses mCurTab to hide the open panel before showing the next one. Most
 * input handlers do nothing until the tutorial is done. MapManager writes the map thumbnail and
 * label fields here directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
using DG.Tweening;
public class CanvasManager : GFramework.SingletonMono<CanvasManager> {
  public UIMCTab               mUIMCTab;
  public UIHeroTab             mUIHeroTab;
  public UIAntifactTab         mUIAntifactTab;
  public UIDiamondTab          mUIDiamondTab;
  public UIPetTab              mUIPetTab;

  public Button             mMCTabBtn;
  public Button             mHeroTabBtn;
  public Button             mAntifactTabBtn;
  public Button             mDiamondTabBtn;
  public Button             mPetTabBtn;

  /// <summary>
  /// Index i in this list and in mTabList belong to the same tab (0 MC, 1 Hero, 2 Antifact, 3
  /// Diamond, 4 Pet), so both must be filled in the same order.
  /// </summary>
  private List<Button>      mTabBtnList    = new List<Button>();
  private List<GameObject>  mTabList       = new List<GameObject>();
  /// <summary>
  /// -1 means no tab is open; any value outside 0..4 is treated the same way by OnTabBtn.
  /// </summary>
  private int               mCurTab        = -1;
  /// <summary>
  /// Resting Y of the tab buttons; a selected button is raised 25 units above it.
  /// </summary>
  private float             posYTab;

  public Slider             mEnemyHPBar;
  public Text               mEnemyName;
  public Text               mEnemyCurrentHP;

  public Image              mCoinIcon;
  public Text               mTotalGold;

  public Button             mFightBossBtn;
  public Button             mLeaveBossBtn;

  public Text               mEnemyCounterText;
  public Slider             mBossTimerSlider;
  public Text               mBossTimerTxt;

  public Button             mFreeGoldBtn;

  public Button             mDungeonBtn;
  public Button             mHalloweenBtn;
  
  public GameObject         mPreThumnaiBorder;
  public Image              mPreThumnaiImage;
  public Text               mPreMapTxt;
  
  public GameObject         mCurThumnaiBorder;
  public Image              mCurThumnaiImage;
  public Text               mCurMapTxt;

  public GameObject         mNextThumnaiBorder;
  public Image              mNextThumnaiImage;
  public Text               mNextMapTxt;

  public Text               mCurDPS;
  public Text               mCurHeroDPS;
  public Text               mCurTapDmg;
  public GameObject         iconNewWish;

  public Image              mFairyStatusImage;
  public Text               mFairyStatusText;
  public DealManager        ButtonDeal;
  public GameObject         ButtonFistPurchase;
  [HideInInspector]
  public bool               isShowUpdateGiftiz;
  public GameObject         IconNewDailyMission;

  public GameObject        mMCSkillGroup;
  public GameObject        mPetSkillGroup;
  public GameObject        mInforGroup;
  public GameObject        mStageRelicInfo;
  public GameObject        panelCheat;

  public bool              ShowCheat = false;

  public bool              EnableDungeon = false;
  // Use this for initialization
  void Start () {
    // Listeners are cleared before adding so the Inspector or a second Start cannot bind a button
    // to two tab ids.
    mMCTabBtn.onClick.RemoveAllListeners ();
    mMCTabBtn.onClick.AddListener (() => OnTabBtn (0));

    mUIMCTab.mCloseBtn.onClick.RemoveAllListeners ();
    mUIMCTab.mCloseBtn.onClick.AddListener (()=> OnTabBtn (-1));

    mHeroTabBtn.onClick.RemoveAllListeners ();
    mHeroTabBtn.onClick.AddListener (() => OnTabBtn (1));

    mUIHeroTab.mCloseBtn.onClick.RemoveAllListeners ();
    mUIHeroTab.mCloseBtn.onClick.AddListener (()=> OnTabBtn (-1));

    mAntifactTabBtn.onClick.RemoveAllListeners ();
    mAntifactTabBtn.onClick.AddListener (() => OnTabBtn (2));

    mUIAntifactTab.mCloseBtn.onClick.RemoveAllListeners ();
    mUIAntifactTab.mCloseBtn.onClick.AddListener (()=> OnTabBtn (-1));

    mDiamondTabBtn.onClick.RemoveAllListeners ();
    mDiamondTabBtn.onClick.AddListener (() => OnTabBtn (3));

    mUIDiamondTab.mCloseBtn.onClick.RemoveAllListeners ();
    mUIDiamondTab.mCloseBtn.onClick.AddListener (()=> OnTabBtn (-1));

    mPetTabBtn.onClick.RemoveAllListeners ();
    mPetTabBtn.onClick.AddListener (() => OnTabBtn (4));

    mUIPetTab.mCloseBtn.onClick.RemoveAllListeners ();
    mUIPetTab.mCloseBtn.onClick.AddListener (()=> OnTabBtn (-1));

    // The order here must match the ids passed to OnTabBtn above, or a button would open the wrong
    // panel.
    mTabBtnList.Add (mMCTabBtn);
    mTabBtnList.Add (mHeroTabBtn);
    mTabBtnList.Add (mAntifactTabBtn);
    mTabBtnList.Add(mDiamondTabBtn);
    mTabBtnList.Add (mPetTabBtn);

    mTabList.Add (mUIMCTab.gameObject);
    mTabList.Add (mUIHeroTab.gameObject);
    mTabList.Add (mUIAntifactTab.gameObject);
    mTabList.Add(mUIDiamondTab.gameObject);
    mTabList.Add (mUIPetTab.gameObject);

    // Only the MC button's height is read, so all five tab buttons are assumed to rest at the same
    // local Y.
    posYTab = mMCTabBtn.transform.localPosition.y;
		// checkShowDeal may turn the first-purchase button on, so the payment check must run after
		// it to hide it again.
		checkShowDeal();
		if(SaveGameManager.instance.LoadIsPayment()){
			ButtonFistPurchase.gameObject.SetActive(false);
		}
        if(SaveGameManager.instance.checkcanWish()){
            iconNewWish.SetActive(true);
		}
	}

	/// <summary>
	/// The deal button is shown only when the map is 60 or higher, or it is the second day, and it
	/// is not a veteran day; every other case shows the first-purchase button instead.
	/// </summary>
	public void checkShowDeal(){
        if(Gameplay.instance.Map>=60 || SaveGameManager.instance.LoadIsSecondDay()){
            if(!VeteranManager.instance.IsVeteranDay){
                ButtonDeal.gameObject.SetActive(true);
                ButtonFistPurchase.gameObject.SetActive(false);
            }else{
                ButtonDeal.gameObject.SetActive(false);
                ButtonFistPurchase.gameObject.SetActive(true);
            }
		} else {
            ButtonDeal.gameObject.SetActive(false);
            ButtonFistPurchase.gameObject.SetActive(true);
		}
	}

  /// <summary>
  /// Example: with tab 1 open, OnTabBtn(3) hides panel 1 and slides its button back to posYTab over
  /// 0.2 s, then shows panel 3, raises its button to posYTab + 25 and hides the skill and info
  /// groups. Passing -1 only closes the current tab and shows those groups again.
  /// </summary>
  public void OnTabBtn(int tabID){
    
    if (! SaveGameManager.instance.mSGDoneTutorial)
      return;
    if (mCurTab >= 0 && mCurTab < mTabBtnList.Count) {
      mTabList [mCurTab].SetActive (false);
      mTabBtnList [mCurTab].transform.DOLocalMoveY (posYTab, 0.2f);
    }
    mCurTab = tabID;
    if (mCurTab >= 0 && mCurTab < mTabBtnList.Count) {
      mTabList [mCurTab].SetActive (true);
      mTabBtnList [mCurTab].transform.DOLocalMoveY (posYTab + 25, 0.2f);
      mMCSkillGroup.SetActive(false);
      mPetSkillGroup.SetActive(false);
      mInforGroup.SetActive(false);
    }else{
      mMCSkillGroup.SetActive(true);
      mPetSkillGroup.SetActive(true);
      mInforGroup.SetActive(true);
		}
	}

  /// <summary>
  /// Starts the boss fight through EnemyManager, but only after the tutorial is done.
  /// </summary>
  public void OnFightBossBtn(){
    
    if (! SaveGameManager.instance.mSGDoneTutorial)
      return;
    EnemyManager.instance.FightBoss ();
  }

  /// <summary>
  /// Leaves the boss fight through EnemyManager, but only after the tutorial is done.
  /// </summary>
  public void OnLeaveBossBtn(){
    
    if (! SaveGameManager.instance.mSGDoneTutorial)
      return;
    EnemyManager.instance.LeaveBoss ();
  }

  /// <summary>
  /// The map's base free gold plus the sum of all hero levels, the map number and the map's level
  /// factor go into TapOrcPow. The result is scaled by the offline time and then by the offline
  /// gold bonus percent.
  /// </summary>
  public void OnFreeGoldBtn(){
    ConfigMapRecord mapRecord = ConfigManager.instance.configMap.GetConfigMap (Gameplay.instance.Map);
		int map = Gameplay.instance.Map;
		int baseFreeGold = mapRecord.BASE_FREE_GOLD;
		int lvlFreeGold = mapRecord.RID_LV_FREE_GOLD;
		TapOrcNumber freeGold = TapOrcNumber.TapOrcPow (baseFreeGold + HeroManager.instance.GetAllHeroLvl(), map, lvlFreeGold) * (Gameplay.instance.mOffTime);
    // Multiplying before dividing keeps the percent whole: a bonus of 20 makes (x * 120) / 100,
    // which is 120% of the amount.
    freeGold = (freeGold * (GameParameter.instance.mIncrOfflineGold + 100))/100;

    GoldManager.instance.AddFreeGold (freeGold, mFreeGoldBtn.transform.position);
    // The button hides itself after paying out, so each time it is shown it pays only once.
    mFreeGoldBtn.gameObject.SetActive(false);
  }
 }
