using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using GFramework;
using UnityEngine;

/// <summary>
/// Keeps a field-by-field copy of the game state and moves it to and from PlayerPrefs. The usual
/// order is CollectInfoToSave to pull current values from the other managers, then SaveGame to
/// write them; LoadSave reads them back into the same public fields. The rest of the class are
/// helpers that go straight to PlayerPrefs: calendar-day checks for wish, deal and daily missions,
/// sound levels, and one-way flags for payment, second day and Giftiz, each using a marker string
/// whose emptiness means nothing was saved yet.
/// </summary>
public class SaveGameManager : Singleton<SaveGameManager>
{
    public List<int> mSGHeroActiveList = new List<int>();
    public List<int> mSGHeroDieList = new List<int>();
    public List<string> mSGHeroSaveList = new List<string>();
    public string mSGHeroesInfoStr = string.Empty;
    public int mSGCurrentHeroUnlocked = 0;
    /// <summary>
    /// Per-hero base damage as save strings, written in list order joined with ';' under
    /// SG_HEROES_BASE_DMG and split back in the same order by LoadSave.
    /// </summary>
    public List<string> mSGHeroesBaseDmg = new List<string>();
    public string mSGHeroesWeapon = string.Empty;

    public int mSGMCLevel = 0;
    public string mSGMCSkillLvl;
    public string mSGBaseDmg;
    public int mSGCurrentMap = 0;
    /// <summary>
    /// Currency amounts are kept as strings, filled by CollectInfoToSave from ToSaveString or
    /// ToString and written unchanged, so this class never parses them.
    /// </summary>
    public string mSGGold;
    public string mSGDiamond;
    public string mSGRelic;
    public int mSGHalloweenCandy = 0;
    public int mSGNoelCandy = 0;
    public string mSGTrophyDatas = string.Empty;
    public int mCurrentArtifactUnlock = 0;
    public string mSGArtifactsInfoStr = string.Empty;
    /// <summary>
    /// 1 when the guardian shield is on, else 0; CollectInfoToSave converts the bool this way and
    /// SaveGame stores it with SetInt.
    /// </summary>
    public int mSGOnGuardianShield = 0;
    public string mSGEndGuardianShieldTime;
    public int mSGAutoTapLvl = 0;

    public string mSGFreePeak;

    /// <summary>
    /// Suffix appended to the wish keys: SAVEDATEWISH holds the marker string, and DayWISH,
    /// MonthWISH and YearWISH hold the calendar date of the last wish.
    /// </summary>
    private string namesaveWish = "WISH";
    private int DayWish = 0;
    private int MonthWish = 0;
    private int YearWish = 0;

    /// <summary>
    /// Same key scheme as the wish group, plus TimeDealTIMEDEAL for the deal button's cooldown
    /// float.
    /// </summary>
    private string namesaveDeal = "TIMEDEAL";
    private int DayDeal = 0;
    private int MonthDeal = 0;
    private int YearDeal = 0;

    private string namesaveSound = "SOUND";
    private int isOnSoundMusic = 0;
    private int isOnSFX = 0;

    private int isPayment = 0;

    /// <summary>
    /// Set by DeleteSave; once true, SaveGame returns at once, so fields still held in memory
    /// cannot rewrite the keys just deleted. Nothing in this class sets it back to false.
    /// </summary>
    private bool mIsIgnoreSave = false;

	public string mSGTotalGold;
    public long mSGTotalHit = 0;
    public long mSGTotalEnemyKilled = 0;
    public long mSGTotalBossKilled = 0;
    public long mSGTotalCritHit = 0;
    public long mSGTotalTreasureOpened = 0;

    public int mSGHighestLevel = 0;
    public int mSGTotalRelic;

    public bool mSGDoneTutorial = false;

    public int mSGDungeonDay = 0;
    public string mSGDungeonTime;
    public string mSGDungeonBossHP;
    public int mSGDungeonMode = 0;

    public string mSGGameVersion;

    public string mSGDoubleFairyTime;

    /// <summary>
    /// Daily mission progress keyed 0 to 5; a value of -1 means the reward for that mission has
    /// been taken, and UpdateAction no longer adds to it.
    /// </summary>
    private Dictionary<int, int> mDicActionDailyMission = new Dictionary<int, int>();

    /// <summary>
    /// Calendar date of the last daily-mission stamp, filled by LoadSaveDailyMission or
    /// SetSaveDateDailyMission; CheckEndDailyMission compares against these in-memory values rather
    /// than rereading PlayerPrefs.
    /// </summary>
    private int DayDailyMission = 0;
    private int MonthDailyMission = 0;
    private int YearDailyMission = 0;

    public int mSGCollectedReward;

    public int mSGCurrentPetID;
    public string mSGPets;
    public int mSGPetSlots;
    public int mSGNumNormalEgg = 0;
    public int mSGNumLegendEgg = 0;
    public int mSGNumPrestiged;

    public int mSGDailyRewardDay = 0;
    public string mSGDailyRewardTime;

    public int mSGNoelCollectedReward;

    private int isCompleteGiftiz = 0;
    private string namesaveGiftiz = "GIFTIZ";

    /// <summary>
    /// Day of month stored by the first LoadIsSecondDay call, or -1 once a different day has been
    /// seen.
    /// </summary>
    private int isSecondDay = 0;
    private string nameSaveDailyMission = "SAVEDAILYMISSION";

    public string mDungeonBossHP;
    public string mDungeonBossTime;

    /// <summary>
    /// Keys read without a default fall back to Unity's defaults, 0 for GetInt and an empty string
    /// for GetString. The explicit defaults give a fresh save map 1, three pet slots, and -1 for
    /// pet ID, prestige count and both collected-reward fields. The three list fields are appended
    /// to, not cleared, so they keep whatever they already held.
    /// </summary>
    public void LoadSave()
    {
        mSGCurrentHeroUnlocked = PlayerPrefs.GetInt("CUR_HERO_UNLOCK");
        mSGHeroesInfoStr = PlayerPrefs.GetString("HEROES_INFO");
        string _save = PlayerPrefs.GetString("HERO_ACTIVE_LIST");
        // An empty string means no list was saved, because SaveGame writes "" for an empty list;
        // splitting "" would yield one empty piece, which int.Parse rejects.
        if (_save != string.Empty)
        {
            string[] _infoSplit = _save.Split(';');
            foreach (string _id in _infoSplit)
            {
                // Each piece must be a decimal integer; int.Parse throws on anything else, and the
                // rest of LoadSave does not run.
                int _heroID = int.Parse(_id);
                // Duplicates are dropped here, so "4;4;9" loads as [4, 9]; the die list below
                // keeps every entry.
                if (!mSGHeroActiveList.Contains(_heroID))
                    mSGHeroActiveList.Add(_heroID);
            }
        }
        _save = PlayerPrefs.GetString("HERO_DIE_LIST");
        if (_save != string.Empty)
        {
            string[] _infoSplit = _save.Split(';');
            foreach (string _id in _infoSplit)
            {
                mSGHeroDieList.Add(int.Parse(_id));
            }
        }
        mSGHeroesWeapon = PlayerPrefs.GetString("HEROES_WEAPON", string.Empty);
        mSGMCLevel = PlayerPrefs.GetInt("MC_LEVEL");
        mSGMCSkillLvl = PlayerPrefs.GetString("MC_SKILL_LVL");
        mSGCurrentMap = PlayerPrefs.GetInt("CURRENT_MAP", 1);
        mSGGold = PlayerPrefs.GetString("GOLD", "0");
        mSGDiamond = PlayerPrefs.GetString("DIAMOND", "0");
        mSGRelic = PlayerPrefs.GetString("RELIC", "0");
        mSGHalloweenCandy = PlayerPrefs.GetInt("HALLOWEEN_CANDY", 0);
        mSGNoelCandy = PlayerPrefs.GetInt("NOEL_CANDY", 0);
        mSGTrophyDatas = PlayerPrefs.GetString("SG_TROPHY_DATAS");
        mCurrentArtifactUnlock = PlayerPrefs.GetInt("SG_CURRENT_UNLOCKED_ARTIFACT");
        mSGArtifactsInfoStr = PlayerPrefs.GetString("ARTIFACTS_INFO");
        // Long counters are stored as strings and parsed with long.Parse; the "0" default covers a
        // missing key, but a non-numeric value throws.
        mSGTotalTreasureOpened = long.Parse(PlayerPrefs.GetString("SG_TOTAL_FAIRY", "0"));
        mSGTotalHit = long.Parse(PlayerPrefs.GetString("SG_TOTAL_HITS", "0"));
        mSGTotalEnemyKilled = long.Parse(PlayerPrefs.GetString("SG_TOTAL_MONSTER", "0"));
        mSGTotalBossKilled = long.Parse(PlayerPrefs.GetString("SG_TOTAL_BOSS", "0"));
        mSGTotalCritHit = long.Parse(PlayerPrefs.GetString("SG_TOTAL_CRIT_HIT", "0"));
        mSGHighestLevel = PlayerPrefs.GetInt("SG_HIGHEST_MAP", 0);
        mSGTotalGold = PlayerPrefs.GetString("SG_ALL_GOLD", "0");
        mSGTotalRelic = PlayerPrefs.GetInt("SG_ALL_RELIC", 0);
        mSGOnGuardianShield = PlayerPrefs.GetInt("SG_GUARDIAN_SHIELD", 0);
        mSGEndGuardianShieldTime = PlayerPrefs.GetString("SG_END_GUARDIAN_SHIELD");
        mSGAutoTapLvl = PlayerPrefs.GetInt("SG_AUTO_TAP_LVL", 0);
        mSGFreePeak = PlayerPrefs.GetString("SG_FREE_PEAK", string.Empty);
        // SaveGame stores this as 1 or 0; any non-zero value reads as true.
        mSGDoneTutorial = PlayerPrefs.GetInt("SG_TUTORIAL", 0) != 0;
        mSGDungeonDay = PlayerPrefs.GetInt("SG_DUNGEON_DAY", 0);
        mSGDungeonTime = PlayerPrefs.GetString("SG_DUNGEON_TIME", string.Empty);
        mSGDungeonBossHP = PlayerPrefs.GetString("SG_DUNGEON_BOSS_HP", string.Empty);
        mSGDungeonMode = PlayerPrefs.GetInt("SG_DUNGEON_MODE", 0);
        // Loaded here, but SaveGame writes the GAME_VERSION key from Gameplay.sGameVersion, not
        // from this field.
        mSGGameVersion = PlayerPrefs.GetString("GAME_VERSION", string.Empty);
        mSGBaseDmg = PlayerPrefs.GetString("SG_MC_BASE_DMG", "0");
        _save = PlayerPrefs.GetString("SG_HEROES_BASE_DMG");
        if (_save != string.Empty)
        {
            string[] _infoSplit = _save.Split(';');
            foreach (string _baseDmg in _infoSplit)
            {
                mSGHeroesBaseDmg.Add(_baseDmg);
            }
        }
        mSGDoubleFairyTime = PlayerPrefs.GetString("SG_DOUBLE_FAIRY_TIME", string.Empty);
        mSGCollectedReward = PlayerPrefs.GetInt("SG_HALLOWEEN_COLLECTED_REWARD", -1);
        mSGCurrentPetID = PlayerPrefs.GetInt("SG_CURRENT_PET_ID", -1);
        mSGPets = PlayerPrefs.GetString("SG_PETS", string.Empty);
        mSGPetSlots = PlayerPrefs.GetInt("SG_PET_SLOTS", 3);
        mSGNumNormalEgg = PlayerPrefs.GetInt("SG_NUM_NORMAL_EGG", 0);
        mSGNumLegendEgg = PlayerPrefs.GetInt("SG_NUM_LEGEND_EGG", 0);
        mSGNumPrestiged = PlayerPrefs.GetInt("SG_NUM_PRESTIGED", -1);
        mSGDailyRewardDay = PlayerPrefs.GetInt("SG_DAILY_REWARD_DAY", 0);
        mSGDailyRewardTime = PlayerPrefs.GetString("SG_DAILY_REWARD_TIME", string.Empty);
        mSGNoelCollectedReward = PlayerPrefs.GetInt("SG_NOEL_COLLECTED_REWARD", -1);
    }

    /// <summary>
    /// Writes every field under the keys LoadSave reads. Nothing is written while mIsIgnoreSave is
    /// set or before the tutorial is done, so this method does not persist progress made before the
    /// tutorial ends. It writes only what the fields hold, so CollectInfoToSave must run first for
    /// the values to be current.
    /// </summary>
    public void SaveGame()
    {
        if (mIsIgnoreSave || !mSGDoneTutorial)
            return;
        PlayerPrefs.SetInt("CUR_HERO_UNLOCK", mSGCurrentHeroUnlocked);
        // Lists become ';'-joined strings. For example, [3, 7] builds "3;7;", and the Remove below
        // trims the trailing ';' to "3;7", which LoadSave's Split(';') turns back into [3, 7]. An
        // empty list stays "".
        string _save = string.Empty;
        foreach (int _id in mSGHeroActiveList)
        {
            _save += _id.ToString() + ';';
        }
        if (_save.Length != 0)
            _save = _save.Remove(_save.Length - 1);
        PlayerPrefs.SetString("HERO_ACTIVE_LIST", _save);
        _save = string.Empty;
        foreach (int _id in mSGHeroDieList)
        {
            _save += _id.ToString() + ';';
        }
        if (_save.Length != 0)
            _save = _save.Remove(_save.Length - 1);
        PlayerPrefs.SetString("HERO_DIE_LIST", _save);
        PlayerPrefs.SetString("HEROES_INFO", mSGHeroesInfoStr);
        PlayerPrefs.SetString("HEROES_WEAPON", mSGHeroesWeapon);
        PlayerPrefs.SetInt("MC_LEVEL", mSGMCLevel);
        PlayerPrefs.SetString("MC_SKILL_LVL", mSGMCSkillLvl);
        PlayerPrefs.SetString("GOLD", mSGGold);
        PlayerPrefs.SetString("DIAMOND", mSGDiamond);
        PlayerPrefs.SetString("RELIC", mSGRelic);
        PlayerPrefs.SetInt("HALLOWEEN_CANDY", mSGHalloweenCandy);
        PlayerPrefs.SetInt("NOEL_CANDY", mSGNoelCandy);
        PlayerPrefs.SetInt("CURRENT_MAP", mSGCurrentMap);
        // The version saved is the running build's, taken from Gameplay rather than from
        // mSGGameVersion, so after the next load mSGGameVersion reports the build that last saved.
        PlayerPrefs.SetString("GAME_VERSION", Gameplay.sGameVersion);
        PlayerPrefs.SetString("SG_TROPHY_DATAS", mSGTrophyDatas);
        PlayerPrefs.SetInt("SG_CURRENT_UNLOCKED_ARTIFACT", mCurrentArtifactUnlock);
        PlayerPrefs.SetString("ARTIFACTS_INFO", mSGArtifactsInfoStr);
        PlayerPrefs.SetString("SG_TOTAL_FAIRY", mSGTotalTreasureOpened.ToString());
        PlayerPrefs.SetString("SG_TOTAL_HITS", mSGTotalHit.ToString());
        PlayerPrefs.SetString("SG_TOTAL_MONSTER", mSGTotalEnemyKilled.ToString());
        PlayerPrefs.SetString("SG_TOTAL_BOSS", mSGTotalBossKilled.ToString());
        PlayerPrefs.SetString("SG_TOTAL_CRIT_HIT", mSGTotalCritHit.ToString());
        PlayerPrefs.SetInt("SG_HIGHEST_MAP", mSGHighestLevel);
        PlayerPrefs.SetString("SG_ALL_GOLD", mSGTotalGold);
        PlayerPrefs.SetInt("SG_ALL_RELIC", mSGTotalRelic);
        PlayerPrefs.SetInt("SG_GUARDIAN_SHIELD", mSGOnGuardianShield);
        PlayerPrefs.SetString("SG_END_GUARDIAN_SHIELD", mSGEndGuardianShieldTime);
        PlayerPrefs.SetInt("SG_AUTO_TAP_LVL", mSGAutoTapLvl);
        PlayerPrefs.SetString("SG_FREE_PEAK", mSGFreePeak);
        PlayerPrefs.SetInt("SG_TUTORIAL", mSGDoneTutorial ? 1 : 0);
        PlayerPrefs.SetInt("SG_DUNGEON_DAY", mSGDungeonDay);
        PlayerPrefs.SetString("SG_DUNGEON_TIME", mSGDungeonTime);
        PlayerPrefs.SetString("SG_DUNGEON_BOSS_HP", mSGDungeonBossHP);
        PlayerPrefs.SetInt("SG_DUNGEON_MODE", mSGDungeonMode);
        PlayerPrefs.SetString("SG_MC_BASE_DMG", mSGBaseDmg);
        _save = string.Empty;
        // Same join as the ID lists; base damage strings must not contain ';', or LoadSave would
        // split them into extra entries.
        foreach (string _baseDmg in mSGHeroesBaseDmg)
        {
            _save += _baseDmg + ';';
        }
        if (_save.Length != 0)
            _save = _save.Remove(_save.Length - 1);
        PlayerPrefs.SetString("SG_HEROES_BASE_DMG", _save);
        PlayerPrefs.SetString("SG_DOUBLE_FAIRY_TIME", mSGDoubleFairyTime);
        PlayerPrefs.SetInt("SG_HALLOWEEN_COLLECTED_REWARD", mSGCollectedReward);
        PlayerPrefs.SetInt("SG_CURRENT_PET_ID", mSGCurrentPetID);
        PlayerPrefs.SetString("SG_PETS", mSGPets);
        PlayerPrefs.SetInt("SG_PET_SLOTS", mSGPetSlots);
        PlayerPrefs.SetInt("SG_NUM_NORMAL_EGG", mSGNumNormalEgg);
        PlayerPrefs.SetInt("SG_NUM_LEGEND_EGG", mSGNumLegendEgg);
        PlayerPrefs.SetInt("SG_NUM_PRESTIGED", mSGNumPrestiged);
        PlayerPrefs.SetInt("SG_DAILY_REWARD_DAY", mSGDailyRewardDay);
        PlayerPrefs.SetString("SG_DAILY_REWARD_TIME", mSGDailyRewardTime);
        PlayerPrefs.SetInt("SG_NOEL_COLLECTED_REWARD", mSGNoelCollectedReward);
    }

    /// <summary>
    /// Copies the current state from the other managers into the save fields and converts each
    /// value to the type SaveGame stores. Big numbers go through ToSaveString, times through
    /// ToString with the invariant culture, and the shield bool becomes 0 or 1. Every referenced
    /// manager instance must exist when this is called. It writes nothing to PlayerPrefs.
    /// </summary>
    public void CollectInfoToSave()
    {
        mSGCurrentHeroUnlocked = HeroManager.instance.UnlockedHeroes;
        // The three list fields take whatever the managers' properties return, replacing the lists
        // LoadSave filled.
        mSGHeroActiveList = HeroManager.instance.HeroesActiveIDList;
        mSGHeroDieList = HeroManager.instance.HeroesDieIDList;
        mSGHeroesInfoStr = HeroManager.instance.GetHeroesInfo();
        mSGHeroesWeapon = HeroManager.instance.GetHeroesWeaponInfo();
        mCurrentArtifactUnlock = ArtifactManager.instance.NumArtifactBuyed();
        mSGArtifactsInfoStr = ArtifactManager.instance.GetArtifactSaveInfo();
        mSGMCLevel = MainCharacter.instance.MCLevel;
        mSGMCSkillLvl = MCSkillManager.instance.GetSaveString();
        mSGCurrentMap = Gameplay.instance.Map;
        mSGGold = GoldManager.instance.CurrentGold.ToSaveString();
        mSGDiamond = GoldManager.instance.CurrentDiamond.ToString();
        mSGRelic = GoldManager.instance.CurrentRelic.ToString();
        mSGHalloweenCandy = GoldManager.instance.CurrentHallowenCandy;
        mSGNoelCandy = GoldManager.instance.CurrentNoelCandy;
        mSGTrophyDatas = TrophyManager.instance.GetSaveString();
        mSGTotalTreasureOpened = GameParameter.instance.mTotalTreasureOpened;
        mSGTotalHit = GameParameter.instance.mTotalHit;
        mSGTotalEnemyKilled = GameParameter.instance.mTotalEnemyKilled;
        mSGTotalBossKilled = GameParameter.instance.mTotalBossKilled;
        mSGTotalCritHit = GameParameter.instance.mTotalCritHit;
        mSGHighestLevel = GameParameter.instance.mHighestLevel;
        mSGTotalGold = GameParameter.instance.mTotalGold.ToSaveString();
        mSGTotalRelic = GameParameter.instance.mTotalRelic;
        // Reset to 0 first, so a shield that is off is stored as 0 even if the field held 1.
        mSGOnGuardianShield = 0;
        if (DiamondSkillManager.instance.mOnGuardianShield)
            mSGOnGuardianShield = 1;
        // The invariant culture keeps the text independent of the device's regional date format.
        mSGEndGuardianShieldTime = DiamondSkillManager.instance.mEndGuardianShieldTime.ToString(CultureInfo.InvariantCulture);
        mSGAutoTapLvl = DiamondSkillManager.instance.mAutoTapLvl;
        mSGFreePeak = DiamondSkillManager.instance.GetFreePeakSave();
        mSGDungeonDay = DungeonManager.instance.mCurrentDay;
        mSGDungeonTime = DungeonManager.instance.mDungeonTime.ToString(CultureInfo.InvariantCulture);
        mSGDungeonBossHP = DungeonManager.instance.mDungeonBossHP.ToSaveString();
        mSGDungeonMode = DungeonManager.instance.mDungeonMode;
        mSGBaseDmg = MainCharacter.instance.MCBaseDame.ToSaveString();
        mSGHeroesBaseDmg = HeroManager.instance.GetBaseDmgToSave();
        mSGDoubleFairyTime = FairyManager.instance.mDoubleFairyTime.ToString(CultureInfo.InvariantCulture);
        mSGCollectedReward = HalloweenManager.instance.mCollectedReward;
        mSGCurrentPetID = PetManager.instance.CurrentPetID;
        mSGPets = PetManager.instance.GetSaveString();
        mSGPetSlots = PetManager.instance.NumSlot;
        mSGNumNormalEgg = PetManager.instance.NumNormalEgg;
        mSGNumLegendEgg = PetManager.instance.NumLegendEgg;
        mSGNumPrestiged = Gameplay.instance.NumPrestige;
        mSGDailyRewardDay = DailyRewardManager.instance.mCurrentDay;
        mSGDailyRewardTime = DailyRewardManager.instance.mDailyRewardDay.ToString(CultureInfo.InvariantCulture);
        mSGNoelCollectedReward = NoelManager.instance.mCollectedReward;
    }

    /// <summary>
    /// Stores the local time in the invariant culture under FREE_GOLD_TIME; GetInterruptTime parses
    /// it back with the same culture.
    /// </summary>
    public void SaveInterruptTime()
    {
        PlayerPrefs.SetString("FREE_GOLD_TIME", DateTime.Now.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Returns the time saved by SaveInterruptTime. If there is none but SYSTEM_TIME exists, it
    /// returns one day ago so the caller sees a full day elapsed. Otherwise it returns now, meaning
    /// nothing elapsed. The string is written and parsed in the invariant culture, so a change of
    /// the device's language or region reads it the same.
    /// </summary>
    public DateTime GetInterruptTime()
    {
        string _save = PlayerPrefs.GetString("FREE_GOLD_TIME");
        if (_save != string.Empty)
        {
            return DateTime.Parse(_save, CultureInfo.InvariantCulture);
        }
        else
        {
            if (PlayerPrefs.GetString("SYSTEM_TIME") != string.Empty)
            {
                return DateTime.Now.AddDays(-1);
            }
        }
        return DateTime.Now;
    }

    /// <summary>
    /// Removes every PlayerPrefs key, including the sound, deal, wish, daily mission and flag keys,
    /// not only those SaveGame writes. It then blocks SaveGame in this instance from then on.
    /// </summary>
    public void DeleteSave()
    {
        PlayerPrefs.DeleteAll();
        mIsIgnoreSave = true;
    }

    /// <summary>
    /// Writes the marker and today's day, month and year. The marker text is only ever tested for
    /// emptiness, so its culture-dependent format does not matter.
    /// </summary>
    private void SaveDateWish()
    {
        PlayerPrefs.SetString("SAVEDATE" + namesaveWish, System.DateTime.Now.ToString());
        DayWish = System.DateTime.Now.Day;
        PlayerPrefs.SetInt("Day" + namesaveWish, DayWish);
        MonthWish = System.DateTime.Now.Month;
        PlayerPrefs.SetInt("Month" + namesaveWish, MonthWish);
        YearWish = System.DateTime.Now.Year;
        PlayerPrefs.SetInt("Year" + namesaveWish, YearWish);
    }

    /// <summary>
    /// With no saved wish, the fields become today's date but nothing is written, so the marker
    /// stays empty.
    /// </summary>
    public void LoadDateWish()
    {
        if (PlayerPrefs.GetString("SAVEDATE" + namesaveWish) == string.Empty)
        {
            Debug.Log("No Save Wish");
            DayWish = System.DateTime.Now.Day;
            MonthWish = System.DateTime.Now.Month;
            YearWish = System.DateTime.Now.Year;
        }
        else
        {
            DayWish = PlayerPrefs.GetInt("Day" + namesaveWish);
            MonthWish = PlayerPrefs.GetInt("Month" + namesaveWish);
            YearWish = PlayerPrefs.GetInt("Year" + namesaveWish);
        }
    }

    public void SetWished()
    {
        SaveDateWish();
    }

    /// <summary>
    /// Returns true when no wish was ever saved or when the saved calendar date differs from today;
    /// the time of day is ignored. Example: saved on day 14, a check on day 15 of the same month
    /// gives true, and a check on day 14 of the same month and year gives false. Nothing is
    /// recorded here; SetWished must be called to start the next wait.
    /// </summary>
    public bool checkcanWish()
    {
        if (PlayerPrefs.GetString("SAVEDATE" + namesaveWish) == string.Empty)
            return true;
        LoadDateWish();

        // Together with the next branch this covers every difference: the same month and year with
        // another day, or another month or year.
        if (MonthWish == System.DateTime.Now.Month && YearWish == System.DateTime.Now.Year && DayWish != System.DateTime.Now.Day)
        {
            return true;
        }
        else if (MonthWish != System.DateTime.Now.Month || YearWish != System.DateTime.Now.Year)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Besides the date, this stores the deal button's current cooldown, so
    /// CanvasManager.instance.ButtonDeal must exist when it runs.
    /// </summary>
    private void SaveDateDeal()
    {
        PlayerPrefs.SetString("SAVEDATE" + namesaveDeal, System.DateTime.Now.ToString());
        DayDeal = System.DateTime.Now.Day;
        PlayerPrefs.SetInt("Day" + namesaveDeal, DayDeal);
        MonthDeal = System.DateTime.Now.Month;
        PlayerPrefs.SetInt("Month" + namesaveDeal, MonthDeal);
        YearDeal = System.DateTime.Now.Year;
        PlayerPrefs.SetInt("Year" + namesaveDeal, YearDeal);
        PlayerPrefs.SetFloat("TimeDeal" + namesaveDeal, CanvasManager.instance.ButtonDeal.mCooldownTimerDeal);
    }

    /// <summary>
    /// With no saved deal, this resets the cooldown to the full mTimerDeal and saves at once, so
    /// the marker exists from then on; otherwise it restores the saved date and cooldown.
    /// </summary>
    public void LoadDateDeal()
    {
        string _save = PlayerPrefs.GetString("SAVEDATE" + namesaveDeal);
        if (_save == string.Empty)
        {
            Debug.Log("No Save Deal");
            DayDeal = System.DateTime.Now.Day;
            MonthDeal = System.DateTime.Now.Month;
            YearDeal = System.DateTime.Now.Year;

            CanvasManager.instance.ButtonDeal.mCooldownTimerDeal = CanvasManager.instance.ButtonDeal.mTimerDeal;
            SetDealed();
        }
        else
        {
            DayDeal = PlayerPrefs.GetInt("Day" + namesaveDeal);
            MonthDeal = PlayerPrefs.GetInt("Month" + namesaveDeal);
            YearDeal = PlayerPrefs.GetInt("Year" + namesaveDeal);

            CanvasManager.instance.ButtonDeal.mCooldownTimerDeal = PlayerPrefs.GetFloat("TimeDeal" + namesaveDeal);
        }
    }

    public void SetDealed()
    {
        SaveDateDeal();
    }

    /// <summary>
    /// With no marker, this saves the current date and cooldown and returns true. Otherwise it
    /// reloads the saved date and cooldown before comparing.
    /// </summary>
    public bool checkcanDeal()
    {
        if (PlayerPrefs.GetString("SAVEDATE" + namesaveDeal) == string.Empty)
        {
            SaveDateDeal();
            return true;
        }
        LoadDateDeal();

        // A different calendar date resets the cooldown to mTimerDeal and allows the deal.
        if (MonthDeal == System.DateTime.Now.Month && YearDeal == System.DateTime.Now.Year && DayDeal != System.DateTime.Now.Day)
        {
            CanvasManager.instance.ButtonDeal.mCooldownTimerDeal = CanvasManager.instance.ButtonDeal.mTimerDeal;
            return true;
        }
        else if (MonthDeal != System.DateTime.Now.Month || YearDeal != System.DateTime.Now.Year)
        {
            CanvasManager.instance.ButtonDeal.mCooldownTimerDeal = CanvasManager.instance.ButtonDeal.mTimerDeal;
            return true;
        }
        else if (MonthDeal == System.DateTime.Now.Month && YearDeal == System.DateTime.Now.Year)
        {
            if (DayDeal == System.DateTime.Now.Day && CanvasManager.instance.ButtonDeal.mCooldownTimerDeal <= CanvasManager.instance.ButtonDeal.mTimerDeal)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rewrites the marker and both levels together on every change.
    /// </summary>
    private void SaveSound()
    {
        PlayerPrefs.SetString("SAVEDATE" + namesaveSound, System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("OnSoundMusic" + namesaveSound, isOnSoundMusic);
        PlayerPrefs.SetInt("OnSFX" + namesaveSound, isOnSFX);
    }

    /// <summary>
    /// The first load stores the defaults 2 and 3 immediately, so every later call reads them back
    /// from PlayerPrefs.
    /// </summary>
    public void LoadSaveSound()
    {
        string _save = PlayerPrefs.GetString("SAVEDATE" + namesaveSound);
        if (_save == string.Empty)
        {
            Debug.Log("No Save Sound");
            isOnSoundMusic = 2;
            isOnSFX = 3;
            SaveSound();
        }
        else
        {
            isOnSoundMusic = PlayerPrefs.GetInt("OnSoundMusic" + namesaveSound);
            isOnSFX = PlayerPrefs.GetInt("OnSFX" + namesaveSound);
        }
    }

    public int isCheckSoundMusic()
    {
        return isOnSoundMusic;
    }

    public int isCheckSFX()
    {
        return isOnSFX;
    }

    /// <summary>
    /// Takes the level as given, with no range check, and persists it at once.
    /// </summary>
    public void SetOnSoudnMusic(int levelSoundMusic)
    {
        isOnSoundMusic = levelSoundMusic;
        SaveSound();
    }

    /// <summary>
    /// Same as SetOnSoudnMusic, but for the effects level.
    /// </summary>
    public void SetOnSFX(int levelSFX)
    {
        isOnSFX = levelSFX;
        SaveSound();
    }

    /// <summary>
    /// Returns true only when the marker exists and the stored flag is 1; a missing marker or any
    /// other stored value gives false.
    /// </summary>
    public bool LoadIsPayment()
    {
        if (PlayerPrefs.GetString("SAVEDATEPAYMENT") == string.Empty)
        {
            Debug.Log("No Save Payment");
            return false;
        }
        else
        {
            isPayment = PlayerPrefs.GetInt("isPaymentPAYMENT"); // 1 : true
            if (isPayment == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the flag to 1 along with a marker; nothing in this class clears it except DeleteSave's
    /// DeleteAll.
    /// </summary>
    public void SetSaveIsPayment()
    {
        isPayment = 1;
        PlayerPrefs.SetString("SAVEDATEPAYMENT", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("isPaymentPAYMENT", isPayment);
    }

    /// <summary>
    /// The first call stores today's day of month and returns false. Later calls return true once
    /// the stored value is a different day or -1, and they store -1, so every call after that is
    /// true too, since no day of month equals -1. Example: first run on day 14 stores 14; another
    /// call that day gives false; a call on day 15 stores -1 and gives true. Only the day of month
    /// is compared, so day 14 of a later month still reads as the first day if nothing ran in
    /// between.
    /// </summary>
    public bool LoadIsSecondDay()
    {
        if (PlayerPrefs.GetString("SAVEDATESECOND") == string.Empty)
        {
            SetSaveIsSecondDay(System.DateTime.Now.Day);
            Debug.Log("No Save SecondDay");
            return false;
        }
        else
        {
            isSecondDay = PlayerPrefs.GetInt("isSecondDaySECONDDAY");
            if (isSecondDay != System.DateTime.Now.Day || isSecondDay == -1)
            {
                SetSaveIsSecondDay(-1);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes a marker plus the given value; callers in this class pass either today's day of month
    /// or -1.
    /// </summary>
    public void SetSaveIsSecondDay(int daySave)
    {
        PlayerPrefs.SetString("SAVEDATESECOND", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("isSecondDaySECONDDAY", daySave);
    }

    /// <summary>
    /// Restores daily mission progress, resetting it when nothing was saved or the saved date
    /// differs from today. On reset, all six counters become 0 and are written at once; otherwise
    /// the six counts are parsed from the stored list. Either way, the date is stamped at the end,
    /// which also fills the in-memory date fields that CheckEndDailyMission relies on, so this
    /// should run before that method.
    /// </summary>
    public void LoadSaveDailyMission()
    {
        bool isNewDay = false;

        if (PlayerPrefs.GetString(nameSaveDailyMission) != string.Empty)
        {
            DayDailyMission = PlayerPrefs.GetInt("Day" + nameSaveDailyMission);
            MonthDailyMission = PlayerPrefs.GetInt("Month" + nameSaveDailyMission);
            YearDailyMission = PlayerPrefs.GetInt("Year" + nameSaveDailyMission);

            // Together these two tests mean the saved calendar date is not today.
            if (MonthDailyMission == System.DateTime.Now.Month && YearDailyMission == System.DateTime.Now.Year && DayDailyMission != System.DateTime.Now.Day)
            {
                isNewDay = true;
            }
            else if (MonthDailyMission != System.DateTime.Now.Month || YearDailyMission != System.DateTime.Now.Year)
            {
                isNewDay = true;
            }
        }

        if (PlayerPrefs.GetString(nameSaveDailyMission) == string.Empty || isNewDay)
        {
            Debug.Log("No Save DAILYMISSION");

            // Missions are the fixed keys 0 to 5; ContainsKey lets this loop both reset existing
            // entries and create missing ones.
            for (int i = 0; i < 6; i++)
            {
                if (mDicActionDailyMission.ContainsKey(i))
                {
                    mDicActionDailyMission[i] = 0;
                }
                else
                {
                    mDicActionDailyMission.Add(i, 0);
                }
            }

            SetSaveActionDailyMission();
        }
        else
        {
            string _save = PlayerPrefs.GetString(nameSaveDailyMission + "LIST_ACTION_MISSION");
            if (_save != string.Empty)
            {
                // SetSaveActionDailyMission always writes six entries, so indexes 0 to 5 exist; a
                // shorter list would make _infoSplit[i] throw IndexOutOfRangeException.
                string[] _infoSplit = _save.Split(';');

                for (int i = 0; i < 6; i++)
                {
                    int _count = int.Parse(_infoSplit[i]);

                    if (mDicActionDailyMission.ContainsKey(i))
                    {
                        mDicActionDailyMission[i] = _count;
                    }
                    else
                    {
                        mDicActionDailyMission.Add(i, _count);
                    }
                }
            }
        }

        // Stamps today even when progress was only restored, so the next new-day test counts from
        // this load.
        SetSaveDateDailyMission();
    }

    /// <summary>
    /// Resets all six counters and stamps today when the in-memory date differs from today. It
    /// reads the date fields, not PlayerPrefs. If LoadSaveDailyMission has not run, those fields
    /// are 0, month 0 never matches, and progress is reset. With no marker, it defers to
    /// LoadSaveDailyMission.
    /// </summary>
    public void CheckEndDailyMission()
    {
        if (PlayerPrefs.GetString(nameSaveDailyMission) != string.Empty)
        {
            if (MonthDailyMission == System.DateTime.Now.Month && YearDailyMission == System.DateTime.Now.Year && DayDailyMission != System.DateTime.Now.Day)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (mDicActionDailyMission.ContainsKey(i))
                    {
                        mDicActionDailyMission[i] = 0;
                    }
                    else
                    {
                        mDicActionDailyMission.Add(i, 0);
                    }
                }

                // The date stamp and the counters are saved together, so a restart sees both the
                // new day and the zeroed counts.
                SetSaveDateDailyMission();
                SetSaveActionDailyMission();
            }
            else if (MonthDailyMission != System.DateTime.Now.Month || YearDailyMission != System.DateTime.Now.Year)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (mDicActionDailyMission.ContainsKey(i))
                    {
                        mDicActionDailyMission[i] = 0;
                    }
                    else
                    {
                        mDicActionDailyMission.Add(i, 0);
                    }
                }

                SetSaveDateDailyMission();
                SetSaveActionDailyMission();
            }
        }
        else
        {
            LoadSaveDailyMission();
        }
    }

    /// <summary>
    /// Returns the stored count, -1 for a mission whose reward was taken, or 0 for a key outside
    /// the dictionary.
    /// </summary>
    public int getCurActionMission(int id)
    {
        if (mDicActionDailyMission.ContainsKey(id))
        {
            return mDicActionDailyMission[id];
        }
        return 0;
    }

    /// <summary>
    /// Adds value to a mission's count unless the key is unknown or the reward was taken (-1).
    /// Example: key 2 at 3 with value 1 becomes 4. The list is written on every call, even when
    /// nothing changed.
    /// </summary>
    public void UpdateAction(int key, int value)
    {
        if (mDicActionDailyMission.ContainsKey(key) && getCurActionMission(key) != -1)
        {
            mDicActionDailyMission[key] = mDicActionDailyMission[key] + value;
        }

        SetSaveActionDailyMission();
    }

    /// <summary>
    /// Marks the mission claimed with -1, which stops UpdateAction from adding to it until the next
    /// day's reset sets it back to 0.
    /// </summary>
    public void GetRewardDailyMission(int key)
    {
        if (mDicActionDailyMission.ContainsKey(key))
        {
            mDicActionDailyMission[key] = -1;
        }

        SetSaveActionDailyMission();
    }

    /// <summary>
    /// Writes the marker and today's date. This is the only method that updates the stored date, so
    /// SetSaveActionDailyMission alone never starts a new day.
    /// </summary>
    public void SetSaveDateDailyMission()
    {
        PlayerPrefs.SetString(nameSaveDailyMission, System.DateTime.Now.ToString());
        DayDailyMission = System.DateTime.Now.Day;
        PlayerPrefs.SetInt("Day" + nameSaveDailyMission, DayDailyMission);
        MonthDailyMission = System.DateTime.Now.Month;
        PlayerPrefs.SetInt("Month" + nameSaveDailyMission, MonthDailyMission);
        YearDailyMission = System.DateTime.Now.Year;
        PlayerPrefs.SetInt("Year" + nameSaveDailyMission, YearDailyMission);
    }

    /// <summary>
    /// Serializes keys 0 to 5 in order, writing missing keys as "0" and trimming the last ';'.
    /// Example: {0: 2, 1: -1} gives "2;-1;0;0;0;0". It also rewrites the marker, so the load path
    /// treats progress as saved.
    /// </summary>
    public void SetSaveActionDailyMission()
    {
        PlayerPrefs.SetString(nameSaveDailyMission, System.DateTime.Now.ToString());
        string _save = string.Empty;
        for (int i = 0; i < 6; i++)
        {
            if (mDicActionDailyMission.ContainsKey(i))
            {
                _save += mDicActionDailyMission[i].ToString() + ';';
            }
            else
            {
                _save += "0" + ';';
            }
        }
        if (_save.Length != 0)
            _save = _save.Remove(_save.Length - 1);
        PlayerPrefs.SetString(nameSaveDailyMission + "LIST_ACTION_MISSION", _save);
    }

    /// <summary>
    /// Same pattern as LoadIsPayment: true only when the GIFTIZ marker exists and the stored flag
    /// is 1.
    /// </summary>
    public bool LoadIsCompleteGiftiz()
    {
        if (PlayerPrefs.GetString(namesaveGiftiz) == string.Empty)
        {
            return false;
        }
        else
        {
            isCompleteGiftiz = PlayerPrefs.GetInt("isCompleteGiftiz" + namesaveGiftiz); // 1 : true
            if (isCompleteGiftiz == 1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the flag to 1 along with a marker; only DeleteSave's DeleteAll clears it.
    /// </summary>
    public void SetSaveIsCompleteGiftiz()
    {
        isCompleteGiftiz = 1;
        PlayerPrefs.SetString(namesaveGiftiz, System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("isCompleteGiftiz" + namesaveGiftiz, isCompleteGiftiz);
    }
}
