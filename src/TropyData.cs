/*
 * Holds one trophy's progress over six levels: the current value, the level reached and the number
 * of level rewards claimed, plus per-level targets and diamond rewards parsed from ';'-separated
 * config strings. UpdateUI renders this into the attached UIPopUpInfoTrophiesElement and enables
 * the reward button while levels reached exceed rewards claimed, and OnBtnReward claims the next
 * reward. GetSaveString serializes the three progress fields.
 */
using UnityEngine;
using TapOrcUtility;
using GFramework;

public class TropyData {
	/// <summary>
	/// Also the length of mTargetValue and mRewardDiamond and the number of config entries read.
	/// </summary>
	public static int MAX_TROPHY_LVL	= 6;
	public long  		mCurrentValue;  
	public int 			mCurrentLvl;    
	/// <summary>
	/// Count of claimed level rewards; a reward is pending while it is below mCurrentLvl.
	/// </summary>
	public int			mCurrentReward;
    public long[]    	mTargetValue;    
	public int[]		mRewardDiamond;
	public UIPopUpInfoTrophiesElement mTrophyUI;

    // Doesn't need to re-save
	public string 		mName = null;
    public Sprite      mAvatar;
    private Sprite   mEnableBtnSpr = null;
    private Sprite   mDisableBrnSpr = null;


    public TropyData (string mission, string reward, string name, string avatarSprName) {
        mEnableBtnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_upgrade_hero");
        mDisableBrnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_unenable");

        mCurrentValue = 0;
        mCurrentLvl = 0;
		mCurrentReward = 0;
		mTargetValue = new long[MAX_TROPHY_LVL];
		mRewardDiamond = new int[MAX_TROPHY_LVL];

        // Both strings need at least MAX_TROPHY_LVL entries; any beyond that are ignored.
        string[] mInitTarget = mission.Split(';');
        string[] mInitReward = reward.Split(';');
		for (int i =0;i < MAX_TROPHY_LVL;i++) {
			mTargetValue[i] = long.Parse(mInitTarget[i]);
			mRewardDiamond[i] = int.Parse(mInitReward[i]);
        }

        mName = name;
        mAvatar = Resources.Load<Sprite>("UIImage/TrophyImage/" + avatarSprName);
    }

	public void OnBtnReward() {
		// The button's sprite doubles as its enabled state, which UpdateUI sets.
		if (mTrophyUI.mRewardBtnImage.sprite == mDisableBrnSpr) {
			return;
		}
		// Pays the next unclaimed level's diamonds, e.g. at level 3 with reward 1 it pays
		// mRewardDiamond[1] and moves the reward count to 2.
		SingletonMono<PopupManager>.instance.mPopUpInfoTrophies.AddDiamondEfx(mTrophyUI.mRewardBtn.gameObject.transform.position, 
			mRewardDiamond[mCurrentReward]);
		mCurrentReward++;
		UpdateUI();
		Singleton<TrophyManager>.instance.UpdateNewIconUI();

        // Starts the full-banner timer on Gameplay, or restarts it once its interval has passed.
        if (SingletonMono<Gameplay>.instance.isUseAdBuddiz) {
            if (Time.time - SingletonMono<Gameplay>.instance.timeCountAppearFullBanner > SingletonMono<Gameplay>.instance.timeMaxAppearFullBanner ||
                !SingletonMono<Gameplay>.instance.isStartedAppearFullBanner)
            {
                SingletonMono<Gameplay>.instance.timeCountAppearFullBanner = Time.time;
                SingletonMono<Gameplay>.instance.isStartedAppearFullBanner = true;
            }
        }
    }


	public void InitUI () {
		mTrophyUI.mRewardBtn.onClick.AddListener(
			() => {
				OnBtnReward();
			}
		);
		mTrophyUI.mTrophyImage.sprite = mAvatar;
	}


	public void UpdateUI () {
		// Indices clamp to the last level once all six are reached, so a maxed trophy shows its
		// final target and reward.
		mTrophyUI.mTrophyNameTxt.text 		= mName.Replace("%d", mTargetValue[mCurrentLvl >= MAX_TROPHY_LVL ? MAX_TROPHY_LVL-1 : mCurrentLvl].ToString() );
		mTrophyUI.mDiamondRewardTxt.text 	= mRewardDiamond[mCurrentReward >= MAX_TROPHY_LVL ? MAX_TROPHY_LVL-1 : mCurrentReward].ToString();
        mTrophyUI.mCurrentValueTxt.text = new TapOrcNumber(mCurrentValue).ToString() + "/" +
            new TapOrcNumber(mTargetValue[mCurrentLvl >= MAX_TROPHY_LVL ? MAX_TROPHY_LVL - 1 : mCurrentLvl]).ToString();


		if (mCurrentLvl > mCurrentReward ) {
			mTrophyUI.mRewardBtnImage.sprite = mEnableBtnSpr;
		} else {
			mTrophyUI.mRewardBtnImage.sprite = mDisableBrnSpr;
		}
		// UI star 
		for(int i=0;i<mCurrentLvl;i++) {
			mTrophyUI.mStarList[i].SetActive(true);
		}
		// Full lv
		if (mCurrentLvl >= MAX_TROPHY_LVL) {
            mTrophyUI.mCurrentValueTxt.gameObject.SetActive(false);
		}
	}


	public bool HaveTrophyReward () {
		return (mCurrentLvl > mCurrentReward);
	}


	public void IncreLvl () {
		// Caps the level at MAX_TROPHY_LVL.
		if (mCurrentLvl <= MAX_TROPHY_LVL - 1) {
			mCurrentLvl++;
		}
	}

	public bool CanIncrLvl () {
		return (mCurrentLvl <= MAX_TROPHY_LVL - 1);
	}


	public string GetSaveString () {
		return mCurrentValue.ToString() + '-'
			+ mCurrentLvl.ToString() + '-'
				+ mCurrentReward.ToString();

	}
}
