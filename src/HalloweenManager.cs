/*
 * Runs the Halloween event's five candy-threshold rewards, which are built from the first five
 * config rows on the first Init and shown in the Halloween popup. mCollectedReward is the index of
 * the last claimed reward, or -1 when none has been claimed, and LoadSave restores it. Rewards are
 * claimed strictly in order and claiming spends no candy, so each threshold is compared with the
 * running candy total. EnableEvent and DisableEvent switch the button and the fairy prefab.
 * GoldManager calls RefreshRewardBtn on every balance change, and that call waits until Init has
 * built the list.
 */
using System.Collections.Generic;
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class HalloweenManager : Singleton<HalloweenManager>
{
	private bool mIsInited;

	private List<HalloweenReward> mRewards;

	/// <summary>
	/// A value of -1 means nothing is claimed; 2 means rewards 0, 1 and 2 are claimed and reward 3
	/// is next.
	/// </summary>
	public int mCollectedReward = -1;

	private static int MAX_REWARD = 5;

	public void LoadSave()
	{
		mCollectedReward = Singleton<SaveGameManager>.instance.mSGCollectedReward;
	}

	/// <summary>
	/// Runs once. InitUI must follow the list build because it reads mRewards, and mIsInited is set
	/// before RefreshRewardBtn so that call is not skipped.
	/// </summary>
	public void Init()
	{
		if (!mIsInited)
		{
			mRewards = new List<HalloweenReward>();
			List<ConfigHalloweenRecord> configHalloween = Singleton<ConfigManager>.instance.configHalloween.GetConfigHalloween();
			for (int i = 0; i < MAX_REWARD; i++)
			{
				HalloweenReward halloweenReward = new HalloweenReward();
				halloweenReward.mNumCandy2GetReward = configHalloween[i].NumCandy;
				halloweenReward.mRewardType = configHalloween[i].Reward;
				halloweenReward.mNumReward = configHalloween[i].NumReward;
				halloweenReward.mDescription = configHalloween[i].Description;
				halloweenReward.mImagePath = configHalloween[i].ImagePath;
				mRewards.Add(halloweenReward);
			}
			InitUI();
			mIsInited = true;
			RefreshRewardBtn();
		}
	}

	/// <summary>
	/// Differs from EnableEvent in hiding the button, bringing back the plain fairy and skipping the lazy Init.
	/// </summary>
	public void DisableEvent()
	{
		SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(false);
		SingletonMono<FairyManager>.instance.ReloadPrefabFairy("Prefabs/Fairy/fairy", "FairyIcon/icon_fairy");
		SingletonMono<EnemyManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.CheckBGHalloween();
	}

	public void EnableEvent()
	{
		if (!mIsInited)
		{
			Init();
		}
		SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(true);
		SingletonMono<FairyManager>.instance.ReloadPrefabFairy("Prefabs/Fairy/Halloween/witch", "FairyIcon/icon_fairy");
		SingletonMono<EnemyManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.SetEventHalloween();
		SingletonMono<MapManager>.instance.CheckBGHalloween();
	}

	/// <summary>
	/// Joins the thresholds with slashes and drops the trailing one, so 10, 20, 40, 60 and 100
	/// become "10/20/40/60/100", which replaces %s in the description.
	/// </summary>
	private void InitUI()
	{
		PopUpHalloween mPopUpHalloween = SingletonMono<PopupManager>.instance.mPopUpHalloween;
		mPopUpHalloween.Init();
		string candyThresholds = string.Empty;
		for (int i = 0; i < MAX_REWARD; i++)
		{
			mPopUpHalloween.mUIElements[i].mNumCandyTxt.text = mRewards[i].mNumCandy2GetReward + " Candy";
			mPopUpHalloween.mUIElements[i].mRewardImage.sprite = Resources.Load<Sprite>("UIImage/" + mRewards[i].mImagePath);
			mPopUpHalloween.mUIElements[i].mNumRewardTxt.text = "x" + mRewards[i].mNumReward;
			candyThresholds = candyThresholds + mRewards[i].mNumCandy2GetReward + "/";
		}
		candyThresholds = candyThresholds.Substring(0, candyThresholds.Length - 1);
		mPopUpHalloween.mHalloweenDescriptionTxt.text = mPopUpHalloween.mHalloweenDescriptionTxt.text.Replace("%s", candyThresholds);
	}

	/// <summary>
	/// Greys out rewards the candy total has not reached and marks every index up to
	/// mCollectedReward as collected.
	/// </summary>
	public void RefreshUI()
	{
		PopUpHalloween mPopUpHalloween = SingletonMono<PopupManager>.instance.mPopUpHalloween;
		for (int i = 0; i < MAX_REWARD; i++)
		{
			if (SingletonMono<GoldManager>.instance.CurrentHallowenCandy >= mRewards[i].mNumCandy2GetReward)
			{
				mPopUpHalloween.mUIElements[i].mBGImage.color = Color.white;
			}
			else
			{
				mPopUpHalloween.mUIElements[i].mBGImage.color = Color.gray;
			}
			mPopUpHalloween.mUIElements[i].mCollectedImage.gameObject.SetActive(mCollectedReward >= i);
		}
	}

	public void RefreshRewardBtn()
	{
		// Skips while the event is off or before Init, when mRewards is still null.
		if (!SingletonMono<OnlineServiceManager>.instance.IsOnEventHalloween || !mIsInited)
		{
			return;
		}
		bool interactable = false;
		// Once all five rewards are claimed (index 4), the button stays disabled.
		if (mCollectedReward < MAX_REWARD - 1)
		{
			interactable = SingletonMono<GoldManager>.instance.CurrentHallowenCandy >= mRewards[mCollectedReward + 1].mNumCandy2GetReward;
		}
		SingletonMono<PopupManager>.instance.mPopUpHalloween.mCollectRewardBtn.interactable = interactable;
	}

	/// <summary>
	/// Claims the next reward only if its threshold is met, then hides the popup, handles the
	/// reward by its type string and forces a save.
	/// </summary>
	public void GetReward()
	{
		if (mCollectedReward < MAX_REWARD - 1 && SingletonMono<GoldManager>.instance.CurrentHallowenCandy >= mRewards[mCollectedReward + 1].mNumCandy2GetReward)
		{
			mCollectedReward++;
			SingletonMono<PopupManager>.instance.mPopUpHalloween.gameObject.SetActive(false);
			switch (mRewards[mCollectedReward].mRewardType)
			{
			case "Relic":
				break;
			case "Diamond":
				SingletonMono<GoldManager>.instance.AddDungeonDiamond(new Vector3(0f, 5f, -7f), mRewards[mCollectedReward].mNumReward);
				break;
			case "Weapon":
				Singleton<HeroManager>.instance.GetWeaponByDungeon();
				break;
			case "Pet":
				SingletonMono<Gameplay>.instance.AddGetWeaponEfx(Resources.Load<Sprite>("UIImage/HalloweenReward/Pet"));
				break;
			}
			SingletonMono<Gameplay>.instance.ForceSaveGame();
		}
	}
}
