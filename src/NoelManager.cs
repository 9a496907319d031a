/*
 * Runs the Christmas event's candy-milestone rewards: Init copies five reward tiers from the
 * config into a list, fills the event popup once, and then RefreshUI and RefreshRewardBtn repaint
 * that popup against the player's current candy count. mCollectedReward is the index of the last
 * tier claimed (-1 when none), loaded from the save by LoadSave. GetReward pays out the next tier
 * and then saves. EnableEvent runs Init on first use, so the popup text is built only once per
 * session. EnableEvent and DisableEvent both switch scene assets between the event and normal
 * look.
 */
using System.Collections.Generic;
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class NoelManager : Singleton<NoelManager>
{
    /// <summary>
    /// Number of reward tiers read from the config and shown in the popup; the config must hold at
    /// least this many records.
    /// </summary>
    private static int MAX_REWARD = 5;

    private bool mIsInited = false;
    private List<NoelReward> mRewards = null;
    /// <summary>
    /// Index of the highest tier already claimed, so the next claimable tier is mCollectedReward +
    /// 1; -1 means nothing claimed yet.
    /// </summary>
    public int mCollectedReward = -1;

    public void LoadSave()
    {
        mCollectedReward = Singleton<SaveGameManager>.instance.mSGNoelCollectedReward;
    }

    /// <summary>
    /// The mIsInited guard matters because InitUI replaces the "%s" placeholder in the description
    /// text, and a second pass would find no placeholder left.
    /// </summary>
    public void Init()
    {
        if (mIsInited)
        {
            return;
        }

        mRewards = new List<NoelReward>();
        //ConfigNoel
        List<ConfigNoelRecord> records = Singleton<ConfigManager>.instance.configNoel.GetConfigNoel();
        // Tier i is taken from record i, so the config order sets the order in which tiers unlock.
        for (int i = 0; i < MAX_REWARD; i++)
        {
            NoelReward reward = new NoelReward();
            reward.mNumCandy2GetReward = records[i].NumCandy;
            reward.mRewardType = records[i].Reward;
            reward.mNumReward = records[i].NumReward;
            reward.mDescription = records[i].Description;
            reward.mImagePath = records[i].ImagePath;

            mRewards.Add(reward);
        }

        InitUI();

        // mIsInited is set before RefreshRewardBtn runs because that method returns at once while
        // the flag is false.
        mIsInited = true;

        RefreshRewardBtn();
    }

    public void DisableEvent()
    {
        SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(false);
        SingletonMono<FairyManager>.instance.ReloadPrefabFairy("Prefabs/Fairy/fairy","FairyIcon/icon_fairy");
        SingletonMono<EnemyManager>.instance.SetEventNoel();
        SingletonMono<MapManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.CheckBGHalloween();
    }

    public void EnableEvent()
    {
        if (!mIsInited)
        {
            Init();
        }
        // Init runs before the button is shown, so the popup is filled before the player can open
        // it.
        SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(true);
        SingletonMono<FairyManager>.instance.ReloadPrefabFairy("Prefabs/Fairy/Noel/fairy","FairyIcon/Noel/icon_fairy");
        SingletonMono<EnemyManager>.instance.SetEventNoel();
        SingletonMono<MapManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.CheckBGHalloween();
    }

    private void InitUI()
    {
        PopupNoel lNoelPopUp = SingletonMono<PopupManager>.instance.mPopUpNoel;
        lNoelPopUp.Init();

        string lDes = string.Empty;
        for (int i = 0;i < MAX_REWARD;i++)
        {
            lNoelPopUp.mUIElements[i].mNumCandyTxt.text = mRewards[i].mNumCandy2GetReward.ToString() + " Candy";
            lNoelPopUp.mUIElements[i].mRewardImage.sprite = Resources.Load<Sprite>("UIImage/" + mRewards[i].mImagePath);
            lNoelPopUp.mUIElements[i].mNumRewardTxt.text = "x" + mRewards[i].mNumReward.ToString();
            lDes = lDes + mRewards[i].mNumCandy2GetReward.ToString() + "/";
        }
        // Drops the trailing "/" left by the loop; for example, thresholds 10 and 20 build
        // "10/20/", which becomes "10/20".
        lDes = lDes.Substring(0,lDes.Length - 1);
        lNoelPopUp.mNoelDescriptionTxt.text = lNoelPopUp.mNoelDescriptionTxt.text.Replace("%s",lDes);
    }

    public void RefreshUI()
    {
        PopupNoel lNoelPopUp = SingletonMono<PopupManager>.instance.mPopUpNoel;

        for (int i = 0; i < MAX_REWARD; i++)
        {
            // A tier's background is white once the candy count reaches its threshold and grey
            // before that, whether or not the tier has been claimed.
            if (SingletonMono<GoldManager>.instance.CurrentNoelCandy >= mRewards[i].mNumCandy2GetReward)
            {
                lNoelPopUp.mUIElements[i].mBGImage.color = Color.white;
            }
            else
            {
                lNoelPopUp.mUIElements[i].mBGImage.color = Color.gray;
            }
            
            // Marks every tier up to and including the last claimed one; with mCollectedReward =
            // 1, tiers 0 and 1 show the collected mark and the rest do not.
            lNoelPopUp.mUIElements[i].mCollectedImage.gameObject.SetActive(mCollectedReward >= i);
        }

    }

    public void RefreshRewardBtn()
    {
        // mRewards is still null before Init, so the early return also keeps the lookup below from
        // running on an empty list.
        if (!SingletonMono<OnlineServiceManager>.instance.IsOnEventNoel || !mIsInited)
        {
            return;
        }

        // Uses the same test as GetReward: the button is active only while unclaimed tiers remain
        // and the candy count covers the next tier's threshold.
        if (mCollectedReward < MAX_REWARD - 1 &&
            SingletonMono<GoldManager>.instance.CurrentNoelCandy >= mRewards[mCollectedReward + 1].mNumCandy2GetReward)
        {
            SingletonMono<PopupManager>.instance.mPopUpNoel.mCollectRewardBtn.interactable = true;
        }
        else
        {
            SingletonMono<PopupManager>.instance.mPopUpNoel.mCollectRewardBtn.interactable = false;
        }
    }

    public void GetReward()
    {
        // The mCollectedReward < MAX_REWARD - 1 check keeps mCollectedReward + 1 at or below the
        // last index, 4.
        if (mCollectedReward < MAX_REWARD - 1 && SingletonMono<GoldManager>.instance.CurrentNoelCandy >= mRewards[mCollectedReward + 1].mNumCandy2GetReward)
        {
            bool success = true;
            switch (mRewards[mCollectedReward + 1].mRewardType)
            {
                case "Diamond":
                    SingletonMono<GoldManager>.instance.AddDungeonDiamond(new Vector3(0,5,-7),mRewards[mCollectedReward + 1].mNumReward);
                    break;
                
                case "Relic":
                    break;

                case "Weapon":
                    Singleton<HeroManager>.instance.GetWeaponByDungeon();
                    break;

                case "LegendEgg":
                    SingletonMono<PetManager>.instance.AddLegendEgg(1);
                    SingletonMono<Gameplay>.instance.AddGetWeaponEfx(Resources.Load<Sprite>("UIImage/DailyReward/LegendEgg"));
                    break;

                case "NormalEgg":
                    SingletonMono<PetManager>.instance.AddNormalEgg(1);
                    SingletonMono<Gameplay>.instance.AddGetWeaponEfx(Resources.Load<Sprite>("UIImage/DailyReward/Egg"));
                    break;

                case "Pet":
                    // With no free pet slot the tier is not counted as claimed, so the player can
                    // claim it again after making room.
                    if (SingletonMono<PetManager>.instance.IsFullSlot())
                    {
                        success = false;
                        //Full slot popup
                        SingletonMono<PopupManager>.instance.mPopUpFullSlotPet.gameObject.SetActive(true);
                    }
                    else
                    {
                        SingletonMono<PetManager>.instance.GetNoelPet();
                        SingletonMono<Gameplay>.instance.AddGetWeaponEfx(Resources.Load<Sprite>("UIImage/PetAvatar/Noely"));
                    }
                    
                    break;
            }
            
            // Progress advances by one tier per successful claim and is saved immediately, so a
            // payout cannot be repeated after a reload.
            if (success)
            {
                mCollectedReward++;
                SingletonMono<PopupManager>.instance.mPopUpNoel.gameObject.SetActive(false);
                SingletonMono<Gameplay>.instance.ForceSaveGame();
            }

            
        }
    }
}
