/*
 * Runs the 20-day daily reward calendar. Init loads the claimed-day count and the last claim time
 * from the save, draws all 20 reward slots in the popup, and opens the popup when a reward is due.
 * The collect button calls OnBtnReward, which grants the reward for the current day index,
 * advances the day and stamps the claim time.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;
using System.Collections.Generic;
using GFramework;
using System;

public class DailyRewardManager : Singleton<DailyRewardManager> {
    /// <summary>
    /// Number of rewards already claimed, and also the index of the next one.
    /// </summary>
    public int mCurrentDay;
    public DateTime mDailyRewardDay;
    public void Init()
    {
        PopUpDailyReward popUp = SingletonMono<PopupManager>.instance.mPopUpDailyReward;
        mCurrentDay = Singleton<SaveGameManager>.instance.mSGDailyRewardDay;
        // With no saved time, the last claim is set to a day ago, so the popup opens on first
        // launch.
        if (Singleton<SaveGameManager>.instance.mSGDailyRewardTime != string.Empty)
            mDailyRewardDay = DateTime.Parse(Singleton<SaveGameManager>.instance.mSGDailyRewardTime, CultureInfo.InvariantCulture);
        else mDailyRewardDay = DateTime.Now.AddDays(-1);
        List<ConfigDailyRewardRecord> confs = Singleton<ConfigManager>.instance.configDailyReward.GetConfigDailyRewards();
        // Fills exactly 20 slots. Days after the current one are grayed, and days before it are
        // marked collected.
        for (int i = 0; i < 20; i++)
        {
            popUp.mRewardImages[i].sprite = Resources.Load<Sprite>(confs[i].IMAGE_PATH);
            if (i > mCurrentDay) popUp.mRewardImages[i].color =  Color.gray;
            popUp.mRewardNumTxts[i].text = "x" + confs[i].NUM.ToString();
            popUp.mCollectedImage[i].SetActive(i < mCurrentDay);
        }
        popUp.mCollectBtn.onClick.RemoveAllListeners();
        popUp.mCollectBtn.onClick.AddListener(() => { OnBtnReward(); });
        if (mCurrentDay < 20)
        {
            // Opens only when fewer than 20 rewards have been claimed and at least 24 hours have
            // passed since the last claim.
            if (mDailyRewardDay.CompareTo(DateTime.Now.AddDays(-1)) <= 0)
            {
                popUp.gameObject.SetActive(true);
            }
        }
    }
    private void OnBtnReward()
    {
        // The reward is looked up by the current day index. An unmatched REWARD code grants
        // nothing, but the day still advances.
        ConfigDailyRewardRecord cfg = Singleton<ConfigManager>.instance.configDailyReward.GetConfigDailyReward(mCurrentDay);
        switch (cfg.REWARD)
        {
        case "GOLD":
            SingletonMono<GoldManager>.instance.AddRainGold(cfg.NUM);
                break;
        case "EGG":
            SingletonMono<PetManager>.instance.AddNormalEgg(cfg.NUM);
                break;
        case "DIAMOND":
            SingletonMono<GoldManager>.instance.AddDiamond(cfg.NUM);
            break;
        case "WAEPON":
            Singleton<HeroManager>.instance.GetWeaponByDungeon();
            break;
        case "PEAK":
            SingletonMono<DiamondSkillManager>.instance.GetRandomPerkReward(1);
            break;
        case "RELIC":
            SingletonMono<GoldManager>.instance.AddRelic(cfg.NUM);
            break;
        case "LEGEND_EGG":
            SingletonMono<PetManager>.instance.AddLegendEgg(cfg.NUM);
            break;
        }
        mCurrentDay++;
        mDailyRewardDay = DateTime.Now;
        SingletonMono<PopupManager>.instance.mPopUpDailyReward.gameObject.SetActive(false);
    }
}
