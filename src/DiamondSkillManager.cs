/*
 * Runs the diamond-paid skills (giant, gold rain, guardian shield, cooldown refresh) and the
 * auto-tap upgrade. Init must run first: it loads the auto-tap sprites, restores the shield, free
 * perk counts and auto-tap level from SaveGameManager, and sets up the UI. Each skill first spends
 * a free perk from mFreePeak; with none left it charges 100 diamonds through GoldManager, or opens
 * the not-enough-diamonds popup and returns without effect. Update fires MainCharacter attacks for
 * auto-tap, ends the shield on the wall clock, and re-enables the gold rain button after its
 * cooldown. GetFreePeakSave writes mFreePeak in the same semicolon format Init reads.
 */
using UnityEngine;
using System.Globalization;
using System;
using DG.Tweening;
using UnityEngine.UI;
using GFramework;
public class DiamondSkillManager : SingletonMono<DiamondSkillManager> {

    /// <summary>
    /// The values index mFreePeak and the per-skill arrays mUsePeakTxt, mDiamondIcon and
    /// mPriceSkillTxt; EDT_Max is the count, 4.
    /// </summary>
    enum DiamondSkillType
    {
        EDT_RainGold = 0,
        EDT_Gaint = 1,
        EDT_RefreshSkill = 2,
        EDT_Shield = 3,
        EDT_Max = 4,
    }

    /// <summary>
    /// mAutoTapLvl runs from 0 to this value, so mAutoTapPrice and mTapsPerSecond each need five
    /// entries.
    /// </summary>
    static int sAutoTapMaxLvl = 4;
    /// <summary>
    /// Entry n is the diamond cost of going from level n to n+1; the last entry is what the price
    /// label shows at max level.
    /// </summary>
    public static int[] mAutoTapPrice = { 100, 200, 500, 1500, 0 };
    public bool mOnGaint = false;
    public bool mOnGuardianShield = false;
    public DateTime mEndGuardianShieldTime;
    public int mAutoTapLvl = 0;
    public bool mAutoTapEnable = false;
    /// <summary>
    /// Seconds accumulated toward the next auto tap; mTimeBetween2Tap is the interval, set by
    /// RefreshAutoTapRate.
    /// </summary>
    float mAutoTapTime = 0f;
    float mTimeBetween2Tap = 1f;
    float mTouchEfxTimer = 0f;
    public Button mAutoTapToggleBtn;
    public Image mAutoTapBtnImage;
    public Text mUpdateAutoTapValueText;
    public Button mBtnUpdateAutoTap;
    public Image mNewIconOnAutoTapBtn;
    public Image mNewIconOnUpgradeBtn;
    Sprite mAutoTapBtnEnableSpr;
    Sprite mAutoTapBtnDisableSpr;
    [SerializeField]
    public Text mAutoTapDescriptionTxt;
    public Text mIncrTapTxt;
    int[] mTapsPerSecond = {0, 4, 10, 18, 24};
    [SerializeField]
    public Text[] mUsePeakTxt;
    [SerializeField]
    public GameObject[] mDiamondIcon;
    [SerializeField]
    public Text[] mPriceSkillTxt;
    /// <summary>
    /// Free uses per skill granted by dungeon rewards, indexed by DiamondSkillType.
    /// </summary>
    int[] mFreePeak = new int[(int)DiamondSkillType.EDT_Max];
    /// <summary>
    /// Seconds left before the gold rain button becomes clickable again; zero means no cooldown.
    /// </summary>
    float mRainGoldTimer = 0f;
    public Button mRainGoldBtn;

    public void Init()
    {
        // SkillAutoTap and OnOffAutoTap assign these sprites, so they hold nothing until Init has
        // run.
        mAutoTapBtnEnableSpr = Resources.Load<Sprite>("UIImage/BtnImage/tap");
        mAutoTapBtnDisableSpr = Resources.Load<Sprite>("UIImage/BtnImage/tapDisable");
        mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;

        mOnGuardianShield = Singleton<SaveGameManager>.instance.mSGOnGuardianShield > 0;
        if (mOnGuardianShield)
        {
            // Parsed with the invariant culture; DateTime.Parse throws if the saved string is not
            // a valid date.
            mEndGuardianShieldTime = DateTime.Parse(Singleton<SaveGameManager>.instance.mSGEndGuardianShieldTime, CultureInfo.InvariantCulture);
            Singleton<HeroManager>.instance.EnableSheild(mOnGuardianShield);
        }

        // Counts are cleared first so that skills missing from the saved string stay at zero.
        for (int i = 0; i < (int)DiamondSkillType.EDT_Max; i++)
            mFreePeak[i] = 0;

        if (Singleton<SaveGameManager>.instance.mSGFreePeak != string.Empty)
        {
            // Entries follow the enum order, so "2;0;1" gives 2 gold rain, 0 giant, 1 refresh and
            // leaves shield at 0; entries past the fourth are ignored and a non-numeric entry
            // makes int.Parse throw.
            string[] peakList = Singleton<SaveGameManager>.instance.mSGFreePeak.Split(';');
            for (int i = 0; i < (int)DiamondSkillType.EDT_Max; i++)
            {
                if (i < peakList.Length)
                    mFreePeak[i] = int.Parse(peakList[i]);
            }
        }

        mAutoTapLvl = Singleton<SaveGameManager>.instance.mSGAutoTapLvl;
        // The saved level must be 0 to 4 or these array lookups go out of range.
        mUpdateAutoTapValueText.text = mAutoTapPrice[mAutoTapLvl].ToString();
        RefreshAutoTapRate();
        if (mAutoTapLvl > 0)
            mAutoTapToggleBtn.gameObject.SetActive(true);
        else
            mAutoTapToggleBtn.gameObject.SetActive(false);

        if (mAutoTapLvl == sAutoTapMaxLvl)
            mBtnUpdateAutoTap.gameObject.SetActive(false);
        // The label shows the gain of the next level, for example level 1 gives 10 - 4 = "+6
        // Tap/s".
        if (mAutoTapLvl < sAutoTapMaxLvl)
            mIncrTapTxt.text = "+" + ((mTapsPerSecond[mAutoTapLvl + 1] - mTapsPerSecond[mAutoTapLvl]).ToString() + " Tap/s");
        else
        {
            mIncrTapTxt.text = "Max Level";
            mBtnUpdateAutoTap.interactable = false;
        }

        RefreshUI();
    }

    void Update()
    {
        if (mAutoTapEnable)
        {
            mAutoTapTime += Time.deltaTime;
            if (mAutoTapTime >= mTimeBetween2Tap)
            {
                // Subtracting the interval instead of zeroing keeps the leftover time; at most one
                // Attack fires per frame.
                mAutoTapTime -= mTimeBetween2Tap;
                SingletonMono<MainCharacter>.instance.Attack();
            }
        }

        // Uses the wall clock, so a shield restored by Init ends at its saved time even across
        // sessions.
        if (mOnGuardianShield && mEndGuardianShieldTime.CompareTo(DateTime.Now) <= 0)
        {
            mOnGuardianShield = false;
            Singleton<HeroManager>.instance.EnableSheild(false);
        }

        if (mRainGoldTimer > 0f)
        {
            mRainGoldTimer -= Time.deltaTime;
            if (mRainGoldTimer <= 0f)
            {
                mRainGoldTimer = 0f;
                mRainGoldBtn.interactable = true;
            }
        }
    }

    public void SkillGaint()
    {
        if (mFreePeak[(int)DiamondSkillType.EDT_Gaint] > 0)
            mFreePeak[(int)DiamondSkillType.EDT_Gaint]--;
        else
        {
            if (SingletonMono<GoldManager>.instance.CurrentDiamond < 100)
            {
                SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
                return;
            }
            else
                SingletonMono<GoldManager>.instance.PayDiamond(100);
        }

        mOnGaint = true;
        // Tweens the character to double width and height over half a second.
        SingletonMono<MainCharacter>.instance.gameObject.transform.DOScale(new Vector3(2, 2, 1), 0.5f);

        RefreshUI();
    }

    public void SkillGoldRain()
    {
        if (mFreePeak[(int)DiamondSkillType.EDT_RainGold] > 0)
            mFreePeak[(int)DiamondSkillType.EDT_RainGold]--;
        else
        {
            if (SingletonMono<GoldManager>.instance.CurrentDiamond < 100)
            {
                SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
                return;
            }
            else
                SingletonMono<GoldManager>.instance.PayDiamond(100);
        }
        // Gold rain also starts a 5 second cooldown on its button, counted down in Update.
        SingletonMono<GoldManager>.instance.AddRainGold(300);
        mRainGoldTimer = 5f;
        mRainGoldBtn.interactable = false;
        RefreshUI();
    }
    public void SkillGuardianShield() 
    {
        // An active shield returns before any perk or diamonds are spent.
        if (mOnGuardianShield) return;
        if (mFreePeak[(int)DiamondSkillType.EDT_Shield] > 0)
            mFreePeak[(int)DiamondSkillType.EDT_Shield]--;
        else
        {
            if (SingletonMono<GoldManager>.instance.CurrentDiamond < 100)
            {
                SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
                return;
            }
            else
                SingletonMono<GoldManager>.instance.PayDiamond(100);
        }
        
        mOnGuardianShield = true;
        // The shield lasts one real day from activation.
        mEndGuardianShieldTime = DateTime.Now.AddDays(1);
        Singleton<HeroManager>.instance.EnableSheild(true);
        RefreshUI();
    }
    public void SkillRefesh() 
    {
        if (mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill] > 0)
            mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill]--;
        else
        {
            if (SingletonMono<GoldManager>.instance.CurrentDiamond < 100)
            {
                SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
                return;
            }
            else
                SingletonMono<GoldManager>.instance.PayDiamond(100);
        }
        RefreshUI();
        // Skill cooldowns are reset only after a perk or 100 diamonds have been spent.
        Singleton<MCSkillManager>.instance.ResetCountdownAllSkill();
    }
    public void SkillAutoTap() 
    {
        // The price charged is the one for the current level, so level 0 costs 100 to reach level
        // 1 at 4 taps per second.
        if (SingletonMono<GoldManager>.instance.CurrentDiamond < mAutoTapPrice[mAutoTapLvl])
        {
            SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.SetActivePopUp(true);
            return;
        }
        SingletonMono<GoldManager>.instance.PayDiamond(mAutoTapPrice[mAutoTapLvl]);
        if (mAutoTapLvl >= sAutoTapMaxLvl) return;
        // The first purchase reveals the toggle button with its new icon.
        if (mAutoTapLvl == 0)
        {
            mAutoTapToggleBtn.gameObject.SetActive(true);
            mNewIconOnAutoTapBtn.gameObject.SetActive(true);
            mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;
        }
        mAutoTapLvl++;
        // After the level rises, the label shows the cost of the next upgrade.
        mUpdateAutoTapValueText.text = mAutoTapPrice[mAutoTapLvl].ToString();
        RefreshAutoTapRate();
        if (mAutoTapLvl < sAutoTapMaxLvl)
            mIncrTapTxt.text = "+" + ((mTapsPerSecond[mAutoTapLvl + 1] - mTapsPerSecond[mAutoTapLvl]).ToString() + " Tap/s");
        else
            mIncrTapTxt.text = "Max Level";

        if (mAutoTapLvl == sAutoTapMaxLvl)
            mBtnUpdateAutoTap.interactable = false;
    }
    /// <summary>
    /// The level's rate plus the pet's; the interval is its reciprocal, for example level 2 with a
    /// pet bonus of 2 gives 1/12 s. A total of zero makes the division infinite, so no tap ever fires.
    /// </summary>
    public void RefreshAutoTapRate()
    {
        mTimeBetween2Tap = 1 / (float)(mTapsPerSecond[mAutoTapLvl] + Singleton<GameParameter>.instance.mIncrAutoTapByPet);
        mAutoTapDescriptionTxt.text = "Auto Tap %d Tap/s".Replace("%d", (mTapsPerSecond[mAutoTapLvl] + Singleton<GameParameter>.instance.mIncrAutoTapByPet).ToString());
    }
    /// <summary>
    /// Toggling hides the new icon and keeps the screen awake while auto-tap is on.
    /// </summary>
    public void OnOffAutoTap() 
    {
        mNewIconOnAutoTapBtn.gameObject.SetActive(false);
        mAutoTapEnable = !mAutoTapEnable;
        mAutoTapBtnImage.sprite = mAutoTapEnable ? mAutoTapBtnEnableSpr : mAutoTapBtnDisableSpr;
        Screen.sleepTimeout = mAutoTapEnable ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
    }

    public void GetRandomPerkReward(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Each perk goes to a random skill; the integer Random.Range excludes its upper bound,
            // so the index is 0 to 3 and one skill may get several.
            mFreePeak[UnityEngine.Random.Range(0, (int)DiamondSkillType.EDT_Max)]++;
        }
        RefreshUI();
    }

    /// <summary>
    /// For each skill, shows its free count with the diamond icon hidden while free perks remain,
    /// otherwise the 100 diamond price with the icon.
    /// </summary>
    public void RefreshUI()
    {
        if (mFreePeak[(int)DiamondSkillType.EDT_Gaint] > 0)
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_Gaint].text = "Free(Dungeon Reward)";
            mDiamondIcon[(int)DiamondSkillType.EDT_Gaint].SetActive(false);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_Gaint].text = mFreePeak[(int)DiamondSkillType.EDT_Gaint].ToString();
        }
        else
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_Gaint].text = "Use Perk";
            mDiamondIcon[(int)DiamondSkillType.EDT_Gaint].SetActive(true);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_Gaint].text = "100";
        }

        if (mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill] > 0)
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_RefreshSkill].text = "Free(Dungeon Reward)";
            mDiamondIcon[(int)DiamondSkillType.EDT_RefreshSkill].SetActive(false);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_RefreshSkill].text = mFreePeak[(int)DiamondSkillType.EDT_RefreshSkill].ToString();
        }
        else
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_RefreshSkill].text = "Use Perk";
            mDiamondIcon[(int)DiamondSkillType.EDT_RefreshSkill].SetActive(true);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_RefreshSkill].text = "100";
        }

        if (mFreePeak[(int)DiamondSkillType.EDT_RainGold] > 0)
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_RainGold].text = "Free(Dungeon Reward)";
            mDiamondIcon[(int)DiamondSkillType.EDT_RainGold].SetActive(false);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_RainGold].text = mFreePeak[(int)DiamondSkillType.EDT_RainGold].ToString();
        }
        else
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_RainGold].text = "Use Perk";
            mDiamondIcon[(int)DiamondSkillType.EDT_RainGold].SetActive(true);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_RainGold].text = "100";
        }

        if (mFreePeak[(int)DiamondSkillType.EDT_Shield] > 0)
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_Shield].text = "Free(Dungeon Reward)";
            mDiamondIcon[(int)DiamondSkillType.EDT_Shield].SetActive(false);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_Shield].text = mFreePeak[(int)DiamondSkillType.EDT_Shield].ToString();
        }
        else
        {
            mUsePeakTxt[(int)DiamondSkillType.EDT_Shield].text = "Use Perk";
            mDiamondIcon[(int)DiamondSkillType.EDT_Shield].SetActive(true);
            mPriceSkillTxt[(int)DiamondSkillType.EDT_Shield].text = "100";
        }
    }

    public string GetFreePeakSave()
    {
        string ret = string.Empty;
        for (int i = 0; i < (int)DiamondSkillType.EDT_Max; i++)
        {
            ret += (mFreePeak[i].ToString() + ';');
        }
        // Drops the trailing separator, for example counts {2,0,1,0} give "2;0;1;0".
        if (ret.Length > 0) ret = ret.Remove(ret.Length - 1);
        return ret;
    }
}
