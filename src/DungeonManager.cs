/*
 * Runs a five-day dungeon cycle with three difficulty modes per day. Init restores day, mode, boss
 * HP and opening time from SaveGameManager, catches up on elapsed days, sets the dungeon button's
 * visibility and wires the fight button. Config records form one flat list indexed by mode *
 * DUNGEON_NUM_DAY + day. GetReward grants the current record's reward, moves to the next mode, and
 * after the last mode advances the day and the opening time before forcing a save.
 */
using UnityEngine;
using System.Globalization;
using System;
using System.Collections.Generic;
using TapOrcUtility;
using GFramework;

public class DungeonManager : Singleton<DungeonManager>
{
    /// <summary>
    /// Day index in the cycle, 0 to DUNGEON_NUM_DAY - 1.
    /// </summary>
    public int mCurrentDay;
    /// <summary>
    /// Opening time of the current day; the button shows once it is at or before now.
    /// </summary>
    public DateTime mDungeonTime;
    /// <summary>
    /// Mode 0 to MAX_DUNGEON_MODE; it indexes ModeNames and picks the block of config records.
    /// </summary>
    public int mDungeonMode;
    public static int DUNGEON_NUM_DAY = 5;
    static int MAX_DUNGEON_MODE = 2;
    string[] ModeNames = { "Normal", "Hard", "Hell" };
    public TapOrcNumber mDungeonBossHP = 0;

    public void Init()
    {
        mCurrentDay = Singleton<SaveGameManager>.instance.mSGDungeonDay;
        // Saved boss HP is kept only when the save's game version matches the current one;
        // otherwise it stays 0.
        if (Singleton<SaveGameManager>.instance.mSGDungeonBossHP != string.Empty && Singleton<SaveGameManager>.instance.mSGGameVersion == Gameplay.sGameVersion)
        {
            mDungeonBossHP = new TapOrcNumber(Singleton<SaveGameManager>.instance.mSGDungeonBossHP);
        }
        if (Singleton<SaveGameManager>.instance.mSGDungeonTime != string.Empty)
            mDungeonTime = DateTime.Parse(Singleton<SaveGameManager>.instance.mSGDungeonTime, CultureInfo.InvariantCulture);
        else
            mDungeonTime = DateTime.Now;
        mDungeonMode = Singleton<SaveGameManager>.instance.mSGDungeonMode;
        int skippedDays = 0;
        // This advances the dungeon time in whole days until it is within the last 24 hours;
        // skippedDays counts the days skipped.
        while (mDungeonTime.CompareTo(DateTime.Now.AddDays(-1)) <= 0)
        {
            skippedDays++;
            mDungeonTime = mDungeonTime.AddDays(1);
        }
        // However many days were skipped, the day advances by just one and only if a mode above 0
        // had been reached; the mode always returns to 0.
        if (skippedDays > 0)
        {
            if (mDungeonMode > 0)
            {
                mCurrentDay = (mCurrentDay + 1) % DUNGEON_NUM_DAY;
                mDungeonMode = 0;
            }
            mDungeonMode = 0;
        }
        // The button shows when the day's cooldown has elapsed, and only after map 40 or any
        // prestige.
        SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(
            mDungeonTime.CompareTo(DateTime.Now) <= 0
             && (SingletonMono<Gameplay>.instance.Map >= 40 || SingletonMono<Gameplay>.instance.NumPrestige > 0));
        InitUI();
    }
    public void RefreshUI()
    {
        PopUpInfoDungeon popupDungeon = SingletonMono<PopupManager>.instance.mPopUpInfoDungeon;
        for (int i = 0; i < DUNGEON_NUM_DAY; i++)
        {
            // Earlier days are marked complete, the current day gets the fight sprite and open
            // background, and later days hide the fight image.
            popupDungeon.mRewardUI[i].mCompleteTxt.gameObject.SetActive((mCurrentDay > i));
            popupDungeon.mRewardUI[i].mFightImage.gameObject.SetActive((mCurrentDay >= i));
            popupDungeon.mRewardUI[i].mFightImage.sprite = mCurrentDay == i ? popupDungeon.mFightSpr : popupDungeon.mCompleteSpr;
            popupDungeon.mRewardUI[i].mBGImage.sprite = mCurrentDay == i ? popupDungeon.mBGOpenDaySpr : popupDungeon.mBGCloseDaySpr;
        }
        popupDungeon.mBtnChooseModeTxt.text = ModeNames[mDungeonMode];
        popupDungeon.mNewIcon.SetActive(mDungeonMode > 0);

        List<ConfigDungeonRecord> records = Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();
        for (int i = 0; i < DUNGEON_NUM_DAY; i++)
        {
            popupDungeon.mRewardUI[i].mDayTxt.text = "Day " + (i + 1).ToString();
            // For example, Hard mode (1) on day 3 (index 2) reads record 1 * 5 + 2 = 7, so the
            // list needs at least 15 records.
            popupDungeon.mRewardUI[i].mRewardDescriptionTxt.text = records[mDungeonMode * DUNGEON_NUM_DAY + i].Description;
            popupDungeon.mRewardUI[i].mRewardValueTxt.text = "x" + records[mDungeonMode * DUNGEON_NUM_DAY + i].Num.ToString();
            popupDungeon.mRewardUI[i].mRewardValueTxt.gameObject.SetActive(records[mDungeonMode * DUNGEON_NUM_DAY + i].Num > 1);
            popupDungeon.mRewardUI[i].mRewardImage.sprite = Resources.Load<Sprite>("UIImage/" + records[mDungeonMode * DUNGEON_NUM_DAY + i].ImagePath);
        }
    }
    void InitUI()
    {
        List<ConfigDungeonRecord> records = Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();
        PopUpInfoDungeon popupDungeon = SingletonMono<PopupManager>.instance.mPopUpInfoDungeon;
        // Clearing listeners first keeps repeated Init calls from stacking several FightDungeon
        // handlers.
        popupDungeon.mFightBtn.onClick.RemoveAllListeners();
        popupDungeon.mFightBtn.onClick.AddListener(() => { FightDungeon(); });
        // Indexing by mCurrentDay alone reads the Normal mode block for the day's name.
        popupDungeon.mDayText.text = "Day " + (mCurrentDay + 1).ToString() + ": " + records[mCurrentDay].Name;
    }
    void FightDungeon()
    {
        SingletonMono<PopupManager>.instance.mPopUpInfoDungeon.gameObject.SetActive(false);
        SingletonMono<Gameplay>.instance.GoToDungeon();
    }
    public void InitAndShowPopupReward()
    {
        PopUpGetRewardDungeon popup = SingletonMono<PopupManager>.instance.mPopUpGetRewardDungeon;

        string rewardText = string.Empty;
        List<ConfigDungeonRecord> records = Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();
        Sprite spr = Resources.Load<Sprite>("UIImage/" + records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].ImagePath);
        // A reward string matching no case leaves the popup text empty.
        switch (records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Reward)
        {
            case "Diamond":
                rewardText = records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Num.ToString() + " Diamonds";
                break;
            case "Perk":
                rewardText = "Get random diamond skill";
                break;
            case "Fairy":
                rewardText = "Get 1 more fairy a day"; 
                break;
            case "Weapon":
                rewardText = "Hero's weapon upgrade!!";
                break;
            case "Eggs":
                rewardText = "Get Legendary Egg";
                break;
        }

        popup.mRewardTxt.text = rewardText;
        popup.mRewardImage.sprite = spr;
        popup.gameObject.SetActive(true);
    }
    public void GetReward()
    {
        List<ConfigDungeonRecord> records = Singleton<ConfigManager>.instance.configDungeon.GetConfigDungeon();
        switch (records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Reward)
        {
            case "Diamond":
                SingletonMono<GoldManager>.instance.AddDungeonDiamond(new Vector3(0, 5, -7), records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Num);
                break;
            case "Perk":
                SingletonMono<DiamondSkillManager>.instance.GetRandomPerkReward(records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Num);
                break;
            case "Fairy":
                SingletonMono<FairyManager>.instance.mDoubleFairyTime = DateTime.Now.AddDays(1);
                break;
            case "Weapon":
                Singleton<HeroManager>.instance.GetWeaponByDungeon();
                break;
            case "Eggs":
                SingletonMono<PetManager>.instance.AddLegendEgg(records[mDungeonMode * DUNGEON_NUM_DAY + mCurrentDay].Num);
                SingletonMono<Gameplay>.instance.AddGetWeaponEfx(Resources.Load<Sprite>("UIImage/DailyReward/LegendEgg"));
                break;
        }
        // Each clear moves to the next mode and resets the boss HP for the next fight.
        mDungeonMode++;
        mDungeonBossHP = 0;
        if (mDungeonMode > MAX_DUNGEON_MODE)
        {
            mDungeonMode = 0;
            mCurrentDay = (mCurrentDay + 1) % DUNGEON_NUM_DAY;
            // The opening time moves one day from its previous value, not from now, and the button
            // hides until then.
            mDungeonTime = mDungeonTime.AddDays(1);
            SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(false);
        }
        SingletonMono<Gameplay>.instance.ForceSaveGame();
    }

    public int GetTimeLeft()
    {
        // Returns the seconds from one day ago to mDungeonTime, or 0 once that time is older than
        // a day; for example an opening time two hours ahead gives 26 hours, 93600 seconds.
        if (mDungeonTime.CompareTo(DateTime.Now.AddDays(-1)) < 0) return 0;
        TimeSpan span = mDungeonTime.Subtract(DateTime.Now.AddDays(-1));

        return (int)span.TotalSeconds;
    }
}
