using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using GFramework;
using TapOrcUtility;

public class MCSkill
{
	private UIMCSkillElement mUITabElement;
	//avatar
	private Sprite mAvatar = null;
	private int mMCSkillID;
	private string mMCSkillName;
	private string mMCSkillDescription;
	private int mBaseDuration = 0;
	private int mBaseCooldown = 0;
	//Tang % thoi gian Skill
	public float mIncrDuration = 0;
	//Giảm time hồi skill
	public float mReduceCooldown = 0;

	//gia tiền nâng cấp
	private int BASE_S_G = 0;
	private int RID_LV_S_G = 0;
	private TapOrcNumber FACTOR_S_G;
	//BSV-BASE_S_V-RIV_S_V-FACTOR_S_V to calculate value and gold used to upgrade the skill
	private int BSV = 0;
	private int BASE_S_V = 0;
	private int RIV_S_V = 0;
	private int FACTOR_S_V = 0;
	private int MAX_LEVEL = 0; //Lv skill max

	//------------------
	//level của skill
	private int mMCSkillLevel = 0;
	//Giá trị của skill cần cho function
	private int mValue = 0;
	//Giá trị tăng lên cho level tiếp củe skill
	private int mIncrValue = 0;
	//số tiền phải trả khi upgrade
	private TapOrcNumber mGold2Upgrade;
	private bool mOnDuration = false;
	private bool mOnCooldown = false;
	private float mDurationTimer = 0;
	public float CooldownTimer
	{
		get
		{
			return mCooldownTimer >= 0 ? mCooldownTimer : 0;
		}
	}

	private float mCooldownTimer = 0;
	private int mMultiEffect = 1;
	private bool mActiveByFairy = false;
	private Sprite mDisableBtnSpr;
	private Sprite mEnableBtnSpr;

	//showprite and slider
	public MCSkillBtn mSkillBtn = null;
	private float mSkill2Timer = 0;

	public UIMCSkillElement UITabElement
	{
		set
		{
			mUITabElement = value;
		}
	}

	public Sprite SkillAvatar
	{
		get
		{
			return mAvatar;
		}
	}

	public int SkillID
	{
		get
		{
			return mMCSkillID;
		}
	}

	public string SkillName
	{
		get
		{
			return mMCSkillName;
		}
	}

	public int MCSkillLevel
	{
		get
		{
			return mMCSkillLevel;
		}
	}

	public int Value
	{
		get
		{
			// An unlearned skill has mValue 0, so this returns the value its first level would
			// give, for display and for effects.
			return mValue == 0 ? mIncrValue : mValue;
		}
	}

	public int MultilEffect
	{
		get
		{
			return mMultiEffect;
		}
		set
		{
			mMultiEffect = value;
		}
	}

	public void Init(ConfigMCSkillRecord config)
	{
		this.mMCSkillID = config.SKILL_ID;
		this.mMCSkillName = config.NAME;
		this.mMCSkillDescription = config.DESCRIPTION;
		this.mBaseDuration = config.DURATION;
		this.mBaseCooldown = config.COOL_DOWN;

		this.mAvatar = Resources.Load<Sprite>("UIImage/MCSkill/" + config.AVATAR);

		BASE_S_G = config.BASE_S_G;
		RID_LV_S_G = config.RID_LV_S_G;
		FACTOR_S_G = new TapOrcNumber(config.FACTOR_S_G);
		BSV = config.BVS;
		BASE_S_V = config.BASE_S_V;
		RIV_S_V = config.RID_LV_S_V;
		FACTOR_S_V = config.FACTOR_S_V;
		MAX_LEVEL = config.MAX_LEVEL;

		mValue = 0;
		mIncrValue = BSV;

		if (mSkillBtn != null)
		{
			this.mSkillBtn.mSkillBtnImage.sprite = Resources.Load<Sprite>("UIImage/MCSkill/cicle_" + config.AVATAR);
			this.mSkillBtn.mTimerTxt.gameObject.SetActive(false);
			mSkillBtn.mSkillBtn.onClick.RemoveAllListeners();
			mSkillBtn.mSkillBtn.onClick.AddListener(delegate { OnSkillBtn(); });
			this.mSkillBtn.gameObject.SetActive(false);
		}

		UpdateIncrValueAndGold();
		mEnableBtnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_upgrade_mc");
		mDisableBtnSpr = Resources.Load<Sprite>("UIImage/BtnImage/btn_unenable");
	}

	/// <summary>
	/// Nhấn nút active skill
	/// </summary>
	private void OnSkillBtn()
	{
		mSkillBtn.mSkillBtn.interactable = false;
		mSkillBtn.mTimerTxt.gameObject.SetActive(true);
		mSkillBtn.mDurationSlider.gameObject.SetActive(true);
		SingletonMono<PopupManager>.instance.popUpDailyMissionManager.UpdateActionDLMission(1); //tính nhiệm vụ
		// The pending multiplier is used by this one activation only, then reset to 1 for the next
		// one.
		this.mMultiEffect = Singleton<MCSkillManager>.instance.mMutilEffValue;
		Singleton<MCSkillManager>.instance.mMutilEffValue = 1;

		switch (mMCSkillID)
		{
			case 0:
				SingletonMono<MainCharacter>.instance.ActiveSkill1();
				Singleton<TrophyManager>.instance.AddTrophyRecord("USE_SKILL_1", 1);
				break;
			case 1:
				SingletonMono<MainCharacter>.instance.mMCSkill2Efx.SetActive(true);
				Singleton<TrophyManager>.instance.AddTrophyRecord("USE_SKILL_2", 1);
				break;
			case 2:
				SingletonMono<MainCharacter>.instance.mMCSkill3Efx.SetActive(true);
				break;
			case 3:
				SingletonMono<MainCharacter>.instance.mMCSkill4Efx.SetActive(true);
				Singleton<TrophyManager>.instance.AddTrophyRecord("USE_SKILL_4", 1);
				// With mValue 50 and multiplier 2, attack speed is 1 + 100/100 = 2.
				// OnEndSkillDuration sets it back to 1.
				Singleton<HeroManager>.instance.HeroAttackSpeed = 1 + this.mValue*mMultiEffect / 100f;
				break;
			case 4:
				SingletonMono<MainCharacter>.instance.mMCSkill5Efx.SetActive(true);
				break;
			case 5:
				break;
			case 6:
				break;
		}
		// Both timers are set here. The cooldown only counts down after the duration ends, because
		// Update ticks cooldown in an else-if branch.
		mOnDuration = true;
		mDurationTimer = GetDuration();
		mCooldownTimer = GetCooldown();
		SingletonMono<TOSoundManager>.instance.PlaySFX("ActiveSkillActivated", false, 0f);
		Singleton<MCSkillManager>.instance.mLastSkillID = mMCSkillID;
	}

	/// <summary>
	/// Update các giá trị giá tiền và giá trị tăng thêm
	/// </summary>
	private void UpdateIncrValueAndGold()
	{
		//update giá trị
		if (mMCSkillLevel > 0)
		{
			// The power is a float, and the result is cut to an int before FACTOR_S_V is added.
			// With BASE_S_V 2, level 3 and RIV_S_V 2, this gives (int)2^(4/2) = 4 + FACTOR_S_V.
			// RIV_S_V is used as a divisor.
			mIncrValue = (int)(Mathf.Pow(BASE_S_V, (float)(mMCSkillLevel + 1) / RIV_S_V)) + FACTOR_S_V;
		}
		else
		{
			mIncrValue = BSV;
		}

		// The price depends on mMCSkillLevel + 1. Call this after every level change, or the shown
		// price and the check against it go stale.
		mGold2Upgrade = TapOrcNumber.TapOrcPow(BASE_S_G, (mMCSkillLevel + 1) * 2, RID_LV_S_G) + FACTOR_S_G * (mMCSkillLevel + 1);
	}

	public void RefeshUI()
	{
		mUITabElement.mSkillLevelTxt.text = mMCSkillLevel.ToString();
		mUITabElement.mGoldValueTxt.text = mGold2Upgrade.ToString();
		mUITabElement.mSkillDescription.text = mMCSkillDescription.Replace("%d", this.Value.ToString());
		string des = "%";
		if (this.mMCSkillID == 0)
		{
			des = "x";
		}
		// Skill 0 shows its gain as a multiplier ("x") and the others as a percentage.
		mUITabElement.mLevelUpIncrValueTxt.text = "+" + mIncrValue.ToString() + des;
    }

	/// <summary>
	/// Hàm này sẽ được gọi nếu currentGold thay đổi
	/// </summary>
	public void RefreshUIByGold()
	{
		// "Learn" is set only when the skill is unlearned and the hero is high enough. Otherwise
		// the text set by InitUI stays.
		if (SingletonMono<MainCharacter>.instance.MCLevel >= MCSkillManager.sLearnSkillLvl[mMCSkillID] && mMCSkillLevel == 0)
		{
			mUITabElement.mLevelUpTxt.text = "Learn";
		}

		if (SingletonMono<MainCharacter>.instance.MCLevel >= MCSkillManager.sLearnSkillLvl[mMCSkillID]
			&& SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Upgrade
			&& mMCSkillLevel < MAX_LEVEL)
		{
            mUITabElement.mUpgradeBtnImage.sprite = mEnableBtnSpr;
		}
		else
		{
            mUITabElement.mUpgradeBtnImage.sprite = mDisableBtnSpr;
		}

		if (HaveNewIcon())
		{
			mUITabElement.mNewIcon.SetActive(true);
			CanvasManager.instance.mUIMCTab.mNewIcon.SetActive(true);
		}
        else
        {
			mUITabElement.mNewIcon.SetActive(false);
            // The tab-wide icon is cleared only when no skill and no main-character upgrade still
            // wants it.
            if(!Singleton<MCSkillManager>.instance.HaveNewIcon()&&!SingletonMono<MainCharacter>.instance.HaveNewIcon())
            {
				CanvasManager.instance.mUIMCTab.mNewIcon.SetActive(false);
            }
		}
	}

	/// <summary>
	/// Hàm này sẽ dc gọi for refresh ui
	/// </summary>
	public void InitUI()
	{
		mUITabElement.mAvatar.sprite = this.mAvatar;
		if (mMCSkillLevel == 0)
		{
			mUITabElement.mAvatar.color = Color.gray;
		}
		else
		{
			mUITabElement.mAvatar.color = Color.white;
		}
        mUITabElement.mUpgradeBtnImage.sprite = mDisableBtnSpr;

        mUITabElement.mSkillNameTxt.text = this.mMCSkillName;
        // RefeshUI at the end of this method rewrites this text using Value.
        mUITabElement.mSkillDescription.text = mMCSkillDescription.Replace("%d", mValue.ToString());

		// The last skill ID is the one that opens the prestige popup. It has no gold price and no
		// per-level gain to show.
		if (mMCSkillID == MCSkillManager.NUM_MC_SKILL - 1)
		{
			mUITabElement.mCoinIcon.gameObject.SetActive(false);
			mUITabElement.mGoldValueTxt.gameObject.SetActive(false);
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mPrestigeBtn.onClick.RemoveAllListeners();
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mPrestigeBtn.onClick.AddListener(delegate {
				SingletonMono<MainCharacter>.instance.OnPrestigeBtn();
			});
		}

		if (mMCSkillLevel == 0)
		{
			mUITabElement.mLevelUpTxt.text = "Level " + MCSkillManager.sLearnSkillLvl[mMCSkillID];
		}
		else
		{
			mUITabElement.mLevelUpTxt.text = "Level up";
		}

		if (mMCSkillID == MCSkillManager.NUM_MC_SKILL - 1)
		{
			mUITabElement.mLevelUpIncrValueTxt.gameObject.SetActive(false);
		}

		mUITabElement.mRowBtn.onClick.RemoveAllListeners();
		mUITabElement.mRowBtn.onClick.AddListener(delegate { OnRowBtn(); });
		mUITabElement.mUpgradeBtn.onClick.RemoveAllListeners();
		mUITabElement.mUpgradeBtn.onClick.AddListener(delegate { OnUpgradeBtn(); });
		RefeshUI();
	}

	private void OnRowBtn()
	{
		SingletonMono<PopupManager>.instance.mPopUpInfoSkillMC.Init(mMCSkillID);
		SingletonMono<PopupManager>.instance.mPopUpInfoSkillMC.gameObject.SetActive(true);
	}

	private void OnUpgradeBtn()
	{
		//không đủ tiền level không đủ hoặc skill level đủ lớn return
		if (SingletonMono<GoldManager>.instance.CurrentGold < mGold2Upgrade
			|| SingletonMono<MainCharacter>.instance.MCLevel < MCSkillManager.sLearnSkillLvl[mMCSkillID]
			|| mMCSkillLevel >= MAX_LEVEL)
		{
			return;
		}

		// The last skill never levels up. A tap only fills and opens the prestige confirmation
		// popup, and then returns.
		if (mMCSkillID == MCSkillManager.NUM_MC_SKILL - 1)
		{
			if (SingletonMono<MainCharacter>.instance.MCLevel < MCSkillManager.sLearnSkillLvl[mMCSkillID])
			{
				return;
			}
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.gameObject.SetActive(true);
			// Integer division: hero levels plus MC level of 2500 gives 2. With
			// mIncrRelicWhenPresgite 50, that becomes 2 + 2*50/100 = 3.
			int tempHeroLvl2Relic = (Singleton<HeroManager>.instance.GetAllHeroLvl() + SingletonMono<MainCharacter>.instance.MCLevel) / 1000;
			tempHeroLvl2Relic += tempHeroLvl2Relic * Singleton<GameParameter>.instance.mIncrRelicWhenPresgite / 100;

			int stage2Relic = SingletonMono<Gameplay>.instance.Map;
			// Below stage 80 the exponent is 0, so 3^0 still gives 1 relic. Stage 200 gives
			// (int)3^2 = 9.
			if (stage2Relic < 80)
			{
				stage2Relic = 0;
			}
			int base2RelicFromStage = 3;
			int ridLevel2RelicFromStage = 100;
			int tempStage2Relic = (int)Mathf.Pow(base2RelicFromStage, (float)stage2Relic / ridLevel2RelicFromStage);
			tempStage2Relic += tempStage2Relic * Singleton<GameParameter>.instance.mIncrRelicWhenPresgite / 100;

			int fullHeroPrestigeBonusRelic2Receive = 0;
			if (Singleton<HeroManager>.instance.FullHeroLive())
			{
				// With a full team alive, this bonus doubles the stage and hero-level relics.
				fullHeroPrestigeBonusRelic2Receive = tempStage2Relic + tempHeroLvl2Relic;
			}

			int relic2Receive = tempHeroLvl2Relic + tempStage2Relic + fullHeroPrestigeBonusRelic2Receive;
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mHeroLevelBonusTxt.text = tempHeroLvl2Relic.ToString();
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mStageBonusTxt.text = tempStage2Relic.ToString();
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mFullTeamBonusTxt.text = '+' + fullHeroPrestigeBonusRelic2Receive.ToString();
			SingletonMono<PopupManager>.instance.mPopUpQuestionPrestige.mTotalTxt.text = relic2Receive.ToString();
			// The main character keeps this total for when the prestige is confirmed.
			SingletonMono<MainCharacter>.instance.mRelicWhenPrestige = relic2Receive;
			return;
		}

		if (mMCSkillLevel == 0)
		{
			mUITabElement.mLevelUpTxt.text = "Level Up";
			mSkillBtn.gameObject.SetActive(true);
			mUITabElement.mAvatar.color = Color.white;
		}

		if (mMCSkillLevel < MAX_LEVEL)
		{
			mMCSkillLevel++;
			// Keep this price before UpdateIncrValueAndGold overwrites mGold2Upgrade with the
			// price of the next level.
			TapOrcNumber decrGold = mGold2Upgrade;
			// This must come before UpdateIncrValueAndGold, so the gain added is the one computed
			// for the previous level.
			mValue += mIncrValue;

			UpdateIncrValueAndGold();
			SingletonMono<GoldManager>.instance.PayGold(decrGold);
		}

		RefeshUI();
    }

	public bool IsActive()
	{
		return mOnDuration;
	}

	public string GetDescription()
	{
		return mMCSkillDescription.Replace("%d", mValue.ToString());
	}

	//tính thời gian
	public int GetDuration()
	{
		// mIncrDuration is a fraction. A base of 30 with 0.5 gives 45, and the cast drops any
		// fraction.
		return (int)(mBaseDuration * (1 + mIncrDuration));
	}

	public int GetCooldown()
	{
		return (int)(mBaseCooldown * (1 - mReduceCooldown));
	}

	public void Update(float dt)
	{
		if (mOnDuration)
		{
			mDurationTimer -= dt;
			if (mActiveByFairy)
			{
				if (mDurationTimer <= 0)
				{
					mOnDuration = false;
					mActiveByFairy = false;
					OnEndSkillDuration();
					// A fairy activation starts no cooldown. The button is enabled again unless a
					// cooldown was already running.
					mSkillBtn.mSkillBtn.interactable = !mOnCooldown;
				}
				else
				{
					int buffValue = (mValue == 0 ? mIncrValue : mValue);
					string disStr = this.mMCSkillDescription.Replace("%d", buffValue.ToString());
					// The fairy status shows the remaining seconds as two digits.
					SingletonMono<FairyManager>.instance.SetFairyStatus(disStr + "  " + mDurationTimer.ToString("00"));
				}
			}
			else
			{
				//end duration
				if (mDurationTimer <= 0)
				{
					mOnDuration = false;
					mOnCooldown = true;
					// mDurationTimer is zero or negative here; the overshoot counts against the
					// cooldown.
					mCooldownTimer += mDurationTimer;
					OnEndSkillDuration();
					mSkillBtn.mDurationSlider.gameObject.SetActive(false);
					mSkillBtn.mCooldownSlider.gameObject.SetActive(true);
				}
				else
				{
					mSkillBtn.mDurationSlider.value = mDurationTimer / GetDuration();
					mSkillBtn.mTimerTxt.text = Utility.Float2TimeStr(mDurationTimer,false);
				}
			}

			//skill 2
			this.mSkill2Timer += dt;
			float spawValue = mValue;
			if (mValue == 0)
			{
				spawValue = mIncrValue;
			}
			// spawValue is clone attacks per second: value 4 gives one every 0.25 s. The leftover
			// time is kept, so the rate holds across frames.
			if (mMCSkillID == 1 && mSkill2Timer >= 1 / spawValue)
			{
				mSkill2Timer -= 1 / spawValue;
				SingletonMono<MainCharacter>.instance.CloneAttack();
			}
		}
		else if (mOnCooldown)
		{
			mCooldownTimer -= dt;
			if (mCooldownTimer <= 0)
			{
				mOnCooldown = false;
				mSkillBtn.mSkillBtn.interactable = true;
				mSkillBtn.mCooldownSlider.gameObject.SetActive(false);
				mSkillBtn.mTimerTxt.gameObject.SetActive(false);
			}
			else
			{
				// The slider fills from 0 to 1 as the cooldown runs out.
				mSkillBtn.mCooldownSlider.value = 1 - mCooldownTimer / GetCooldown();
				mSkillBtn.mTimerTxt.text = Utility.Float2TimeStr(mCooldownTimer,false);
			}
		}
	}

	//hàm này function end duration skill
	private void OnEndSkillDuration()
	{
		switch (mMCSkillID)
		{
			case 0:
				break;
			case 1:
				SingletonMono<MainCharacter>.instance.mMCSkill2Efx.SetActive(false);
				break;
			case 2:
				SingletonMono<MainCharacter>.instance.mMCSkill3Efx.SetActive(false);
				break;
			case 3:
				SingletonMono<MainCharacter>.instance.mMCSkill4Efx.SetActive(false);
				Singleton<HeroManager>.instance.HeroAttackSpeed = 1;
				break;
			case 4:
				SingletonMono<MainCharacter>.instance.mMCSkill5Efx.SetActive(false);
				break;
			case 5:
				break;
			case 6:
				break;
		}
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi dùng skill 6
	/// </summary>
	public void FairyActive()
	{
		mActiveByFairy = true;
		mOnDuration = true;
		// A fairy activation always lasts 10 s and uses a multiplier of 1, whatever GetDuration
		// and the pending multiplier are.
		mDurationTimer = 10; //skill
		mSkillBtn.mSkillBtn.interactable = false;
		this.mMultiEffect = 1;
		switch (mMCSkillID)
		{
			case 0:
				break;
			case 1:
				SingletonMono<MainCharacter>.instance.mMCSkill2Efx.SetActive(true);
				break;
			case 2:
				SingletonMono<MainCharacter>.instance.mMCSkill3Efx.SetActive(true);
				break;
			case 3:
				SingletonMono<MainCharacter>.instance.mMCSkill4Efx.SetActive(true);
				if(mValue == 0)
				{
					Singleton<HeroManager>.instance.HeroAttackSpeed = 1 + this.mIncrValue / 100f;
				}
				else
				{
					Singleton<HeroManager>.instance.HeroAttackSpeed = 1 + this.mValue / 100f;
				}
				break;
			case 4:
				SingletonMono<MainCharacter>.instance.mMCSkill5Efx.SetActive(true);
				break;
			case 5:
				break;
			case 6:
				break;
		}
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi khởi tạo game
	/// </summary>
	/// <param name="level">Level.</param>
	public void SetLevel(int level)
	{
		if (level > MAX_LEVEL)
		{
			level = MAX_LEVEL;
		}
		//if level > 0; truong hop skill co level hon 0 khi load da cai
		if (level > 0)
		{
			mSkillBtn.gameObject.SetActive(true);
		}
		// Levels are replayed from 0, so mValue, mIncrValue and the price come out as if bought
		// one by one. mValue is not reset here, so it must be 0 before the call, as Init and
		// Prestige ensure.
		this.mMCSkillLevel = 0;
		for (int i = 0; i < level; i++)
		{
			mMCSkillLevel++;
			mValue += mIncrValue;
			UpdateIncrValueAndGold();
        }
	}

    /// <summary>
    /// Hàm nay dc gọi khi khởi tạo game
    /// </summary>
    /// <param name="time">Time.</param>
	public void SetCooldownTime(float time)
	{
		mCooldownTimer = time;
		mOnCooldown = time > 0;
		if (mOnCooldown)
		{
			mSkillBtn.mSkillBtn.interactable = false; 
			mSkillBtn.mTimerTxt.gameObject.SetActive(true);
			mSkillBtn.mCooldownSlider.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Hàm này sẽ del level = 0, revert value, param thuong
	/// </summary>
	public void Prestige()
	{
		mMCSkillLevel = 0;
		mValue = 0;

		SetLevel(0);
		// The last skill has no button, so its button is left untouched.
		if(mMCSkillID < MCSkillManager.NUM_MC_SKILL - 1) //không setactive skill LR
		{
			mSkillBtn.gameObject.SetActive(false);
		}	
		mCooldownTimer = 0;
		UpdateIncrValueAndGold();
		RefeshUI();
    }

	/// <summary>
	/// Hàm này dc gọi for reset thời gian hồi skill
	/// </summary>
	public void ResetCooldown()
	{
		mCooldownTimer = 0;
	}

	/// <summary>
	/// Hàm này sẽ return có new icon hay khoog
	/// </summary>
	/// <returns><c>true</c>, if new icon was haved, <c>false</c> otherwise.</returns>
	public bool HaveNewIcon()
	{
		int mcLevel = SingletonMono<MainCharacter>.instance.MCLevel;
		// Only an unlearned skill that is affordable and unlocked by hero level shows the new
		// icon.
		return ((mMCSkillLevel == 0 //UI check
				 && SingletonMono<GoldManager>.instance.CurrentGold >= mGold2Upgrade)//check gold
				&& (!(mcLevel < MCSkillManager.sLearnSkillLvl[mMCSkillID])));//check level
	}

	/// <summary>
	/// Update thời gian skill khi bị pausegame
	/// </summary>
	/// <param name="offTime">Off time.</param>
	public void UpdateOffTime(float offTime)
	{
		// Offline time is not taken off a running duration. Only a cooldown is reduced.
		if (mOnDuration)
		{
		}
		else if (mOnCooldown)
		{
			mCooldownTimer -= offTime;
		}
	}
} //end class

public class MCSkillManager : Singleton<MCSkillManager>
{
	/// <summary>
	/// Skills are indexed by SKILL_ID everywhere. The skill count, the sLearnSkillLvl length and
	/// the config records must stay in step.
	/// </summary>
	public static int NUM_MC_SKILL = 7;
	public static int[] sLearnSkillLvl = new int[]{ 50, 100, 200, 300, 400, 500, 600};
	private List<MCSkill> mMCSkillList = new List<MCSkill>();
	/// <summary>
	/// -1 means no skill has been activated yet. RefreshLastSkill ignores it.
	/// </summary>
	public int mLastSkillID = -1;

	//skill 6
	public int mMutilEffValue = 1;

	/// <summary>
	/// Hàm này sẽ khởi tạo data, load save game
	/// </summary>
	/// <param name="btns">Buttons.</param>
	public void Init(MCSkillBtn[] btns)
	{
		List<ConfigMCSkillRecord> configMCSkillRecList = Singleton<ConfigManager>.instance.configMCSkill.GetConfigMCSkill();
		// The save string holds "level-cooldown" pairs in SKILL_ID order, for example "3-0-1-12.5"
		// for skills 0 and 1.
		string[] mcSkillLvlSaveData = Singleton<SaveGameManager>.instance.mSGMCSkillLvl.Split('-');
		float offTime = 0;
		offTime = (float)SingletonMono<Gameplay>.instance.GetOffTime();
		foreach (ConfigMCSkillRecord rec in configMCSkillRecList)
		{
			MCSkill skill = new MCSkill();

			// The last skill gets no button, so its mSkillBtn stays null.
			if (rec.SKILL_ID != NUM_MC_SKILL - 1)
			{
				skill.mSkillBtn = btns[rec.SKILL_ID];
			}
			skill.Init(rec);
			// If a skill has no saved pair, it keeps its defaults from Init.
			if (mcSkillLvlSaveData.Length > 2 * rec.SKILL_ID + 1)
			{
				skill.SetLevel(int.Parse(mcSkillLvlSaveData[2 * rec.SKILL_ID]));
				// Time spent away is taken off the saved cooldown, and the result is clamped at 0.
				float timeLeft = float.Parse(mcSkillLvlSaveData[2 * rec.SKILL_ID + 1], CultureInfo.InvariantCulture) - offTime;
				if (timeLeft < 0)
				{
					timeLeft = 0;
				}
				skill.SetCooldownTime(timeLeft);
			}
			this.mMCSkillList.Add(skill);
		}
		SingletonMono<PopupManager>.instance.mPopUpInfoAllSkillMC.Init();
	}


	public bool IsSkillActive(int skillID)
	{
		return mMCSkillList[skillID].IsActive();
	}

	public int GetSkillValue(int skillID)
	{
		return this.mMCSkillList[skillID].Value;
	}

	public int GetMultiEffectValue(int skillID)
	{
		return mMCSkillList[skillID].MultilEffect;
	}

	public MCSkill GetSkill(int skillID)
	{
		if (skillID < 0 || skillID >= MCSkillManager.NUM_MC_SKILL)
		{
			return null;
		}
		return mMCSkillList[skillID];
	}

	public List<MCSkill> GetSkillList()
	{
		return mMCSkillList;
	}

	/// <summary>
	/// Update lại giao diện khi thay đổi gold
	/// </summary>
	public void RefreshUIByGold()
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.RefreshUIByGold();
		}
	}

	/// <summary>
	/// Hàm này sẽ dc skert tra khi skill6 xài dc không
	/// </summary>
	/// <returns><c>true</c>, if skill6 was cased, <c>false</c> otherwise.</returns>
	public bool CanActiveSkillByFairy()
	{
		//check skill multi
		if (mMutilEffValue > 1)
		{
			return false;
		}
		foreach (MCSkill skill in this.mMCSkillList)
		{
			// Only skill IDs 1 to 5 can be picked, and only if not already running.
			if (skill.SkillID >= 1 //Không get được skill 1
				&& skill.SkillID <= 5
				&& !skill.IsActive())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi nhân6
	/// </summary>
	public void ActiveFairySkill()
	{
		List<int> skillIDs = new List<int>();
		foreach (MCSkill skill in mMCSkillList)
		{
			if (skill.SkillID >= 1 && skill.SkillID <= 5
				&& !skill.IsActive()) //ko get dc skill dang xai
			{
				skillIDs.Add(skill.SkillID);
			}
		}
		//random for skill to active
		int id = UnityEngine.Random.Range(0, skillIDs.Count);
		mMCSkillList[skillIDs[id]].FairyActive();
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi del skill cooldown
	/// </summary>
	public void ResetCountdownAllSkill()
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.ResetCooldown();
		}
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi thoat game bat suspend
	/// </summary>
	/// <returns>The save string.</returns>
	public string GetSaveString()
	{
		string saveStr = string.Empty;
		for (int i = 0; i < mMCSkillList.Count; i++)
		{
			// CooldownTimer is clamped at 0, so a negative remainder is never saved. Pairs are
			// written in list order, which matches how Init reads them.
			saveStr += '-' + mMCSkillList[i].MCSkillLevel.ToString() + '-' + mMCSkillList[i].CooldownTimer.ToString(CultureInfo.InvariantCulture);
		}

		// This drops the leading '-' added by the first pair.
		return saveStr.Remove(0, 1);
	}

	public void Update(float dt)
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.Update(dt);
		}
	}

	/// <summary>
	/// Hàm này sẽ dc gọi khi prestige
	/// </summary>
	public void Prestige()
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.Prestige();
		}
	}

	/// <summary>
	/// Hàm này sẽ trả về có icon new hay không
	/// </summary>
	/// <returns><c>true</c>, if new icon was haved, <c>false</c> otherwise.</returns>
	public bool HaveNewIcon()
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			if (skill.HaveNewIcon())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Tang thoi gian active skill
	/// </summary>
	/// <param name="skillID">Skill I.</param>
	/// <param name="incrValue">Incr value.</param>
	public void IncrDuration(int skillID, int incrValue)
	{
		// incrValue is a percentage: 20 adds 0.2, i.e. +20% duration. Repeated calls add up.
		mMCSkillList[skillID].mIncrDuration += incrValue / 100.0f;
	}

	/// <summary>
	/// Giảm thời gian hồi skill
	/// </summary>
	/// <param name="skillID">Skill I.</param>
	/// <param name="incrValue">Incr value.</param>
	public void ReduceCooldown(int skillID, int incrValue)
	{
		// incrValue is a percentage that adds to the fraction taken off the base cooldown.
		mMCSkillList[skillID].mReduceCooldown += incrValue / 100.0f;
	}

	/// <summary>
	/// Giảm thời gian hồi tất cả skill
	/// </summary>
	/// <param name="value">Value.</param>
	public void ReduceCooldownAllSkill(int value)
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.mReduceCooldown += value / 100.0f;
		}
	}

	/// <summary>
	/// Hàm này dc gọi for update taoh gian sau khi tt game
	/// </summary>
	/// <param name="offTime">Off time.</param>
	public void UpdateOffTime(float offTime)
	{
		foreach (MCSkill skill in this.mMCSkillList)
		{
			skill.UpdateOffTime(offTime);
		}
	}

	/// <summary>
	/// Reast lai skill cuoi xai
	/// </summary>
	public void RefreshLastSkill()
	{
		if (mLastSkillID < 0 || mLastSkillID >= mMCSkillList.Count)
		{
			return;
		}
		mMCSkillList[mLastSkillID].ResetCooldown();
	}

	/// <summary>
	/// Mutils the effect skill.
	/// </summary>
	/// <param name="multiValue">Multi value.</param>
	public void MutilEffectSkill(int multiValue)
	{
		this.mMutilEffValue = multiValue;
	}
}
