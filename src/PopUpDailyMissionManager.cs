/*
 * Drives the daily-mission popup for six missions, ids 0 to 5. Each config record is paired with
 * the UI element of the same index, and progress is read from SaveGameManager.
 * UpdateActionDLMission counts actions, and RefeshUI redraws labels and reward buttons. GetReward
 * plays a coin or diamond fly-to-icon effect, records the claim and updates the canvas's
 * new-mission icon. Spawned effect objects are kept in two lists so that SetActive(false) can hide
 * them when the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;
using UnityEngine.UI;
using TapOrcUtility;

public class PopUpDailyMissionManager : PopupBase 
{
    /// <summary>
    /// Indexed by mission id, so it needs at least six elements.
    /// </summary>
    public UIPopUpDailyMissionElement[] ArrUIPopUpDailyMissionElement;
    public Text txtValueDiamonds;
    public Text txtValueGolds;

    public GameObject mDiamondPrefab;
    public GameObject mDiamondIconImage;
    public GameObject mCoinPrefab;
    public GameObject mCoinIconImage;

    /// <summary>
    /// Hold the effect objects spawned by AddDiamondEfx and AddCoinEfx until the popup is closed.
    /// </summary>
    private List<GameObject> mDiamondList = new List<GameObject>();
    private List<GameObject> mCoinList = new List<GameObject>();

    public void RefeshUI()
    {
        // Runs before any progress is read, so the loop sees the save manager's state after this
        // check.
        Singleton<SaveGameManager>.instance.CheckEndDailyMission();

        for (int i = 0; i < 6; i++)
        {
            ConfigDailyMissionRecord mConfigDailyMission = Singleton<ConfigManager>.instance.configDailyMission.GetConfigDaylyMission(i);
            UIPopUpDailyMissionElement mUIPopUpDailyMissionEle = ArrUIPopUpDailyMissionElement[i];
            // Shows progress as current/target; for a claimed mission at -1 this is overwritten
            // below with target/target.
            mUIPopUpDailyMissionEle.mTxtPerMission.text = Singleton<SaveGameManager>.instance.getCurActionMission(i) + "/" + mConfigDailyMission.TargetAction;

            // Name is a format string with the target as argument 0, so "Kill {0}" with target 50
            // reads "Kill 50".
            mUIPopUpDailyMissionEle.mTxtValueName.text = string.Format(mConfigDailyMission.Name, mConfigDailyMission.TargetAction);

            // Gold rewards are scaled through GetFairyGold; other kinds show the configured
            // number.
            if (mConfigDailyMission.Kind == (int)EnumConfigDailyMissionKind.GOLD)
            {
                mUIPopUpDailyMissionEle.mTxtValueReward.text = SingletonMono<GoldManager>.instance.GetFairyGold(mConfigDailyMission.NumReward).ToString();
            }
            else 
            {
                mUIPopUpDailyMissionEle.mTxtValueReward.text = mConfigDailyMission.NumReward.ToString();
            }

            // A progress of -1 is handled as a claimed mission: the tick and overlay are shown and
            // the element is hidden.
            if (Singleton<SaveGameManager>.instance.getCurActionMission(i) == -1)
            {
                mUIPopUpDailyMissionEle.objIconCheck.SetActive(true);
                mUIPopUpDailyMissionEle.ImageAlpha.SetActive(true);
                mUIPopUpDailyMissionEle.mTxtPerMission.text = mConfigDailyMission.TargetAction + "/" + mConfigDailyMission.TargetAction;
                mUIPopUpDailyMissionEle.gameObject.SetActive(false);
            }
            else
            {
                mUIPopUpDailyMissionEle.objIconCheck.SetActive(false);
                mUIPopUpDailyMissionEle.ImageAlpha.SetActive(false);
                mUIPopUpDailyMissionEle.gameObject.SetActive(true);
            }

            // The reward button is live only when progress has reached the target and the mission
            // is not claimed; 3/5 stays grey.
            if (Singleton<SaveGameManager>.instance.getCurActionMission(i) < mConfigDailyMission.TargetAction || Singleton<SaveGameManager>.instance.getCurActionMission(i) == -1)
            {
                mUIPopUpDailyMissionEle.mRewardBtn.enabled = false;
                mUIPopUpDailyMissionEle.mRewardBtnImage.color = Color.gray;
            }
            else
            {
                mUIPopUpDailyMissionEle.mRewardBtn.enabled = true;
                mUIPopUpDailyMissionEle.mRewardBtnImage.color = Color.white;
            }
        }
    }

    public void UpdateActionDLMission(int id)
    {
        ConfigDailyMissionRecord mConfigDailyMission = Singleton<ConfigManager>.instance.configDailyMission.GetConfigDaylyMission(id);

        // Progress grows by one per call and stops at the target, and a claimed mission at -1
        // never changes.
        if (Singleton<SaveGameManager>.instance.getCurActionMission(id) < mConfigDailyMission.TargetAction && Singleton<SaveGameManager>.instance.getCurActionMission(id) != -1)
        {
            Singleton<SaveGameManager>.instance.UpdateAction(id, 1);
        }

        // Reaching the target lights the canvas icon. Since -1 stays below any positive target,
        // claimed missions don't light it.
        if (Singleton<SaveGameManager>.instance.getCurActionMission(id) >= mConfigDailyMission.TargetAction)
        {
            SingletonMono<CanvasManager>.instance.IconNewDailyMission.SetActive(true);
        }
    }

    public void SetActive(bool isActive)
    {
        // Opening refreshes first, so element states are set before the popup becomes visible.
        if (isActive)
        {
            RefeshUI();
        }
        else
        {
            // Closing hides the renderers of effect objects that are still alive, since Unity's
            // null check skips destroyed ones. The lists are then emptied, but the objects are not
            // destroyed here.
            foreach (GameObject diamond in mDiamondList)
            {
                if (diamond && diamond.GetComponent<SpriteRenderer>())
                {
                    diamond.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            mDiamondList.Clear();

            foreach (GameObject coin in mCoinList)
            {
                if (coin && coin.GetComponent<SpriteRenderer>())
                {
                    coin.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            mCoinList.Clear();
        }
        gameObject.SetActive(isActive);
    }

    public void GetReward(int id)
    {
        // Claiming any mission other than 5 counts one action toward mission 5 and redraws the
        // list before this mission is paid out.
        if (id != 5)
        {
            UpdateActionDLMission(5);
            RefeshUI();
        }

        ConfigDailyMissionRecord mConfigDailyMission = Singleton<ConfigManager>.instance.configDailyMission.GetConfigDaylyMission(id);
        UIPopUpDailyMissionElement mUIPopUpDailyMissionEle = ArrUIPopUpDailyMissionElement[id];

        // Ids 0 and 4 pay with coins, and 1, 2, 3 and 5 pay with diamonds. Any other id plays no
        // effect but is still claimed below.
        switch (id)
        {
            case 0:
            case 4:
                {
                    // Five pieces are flown unless the reward is under five, in which case one is
                    // flown. The effect method gets the whole reward to split among them.
                    int numCoin = 5;

                    if (mConfigDailyMission.NumReward < numCoin) numCoin = 1;

                    AddCoinEfx(mUIPopUpDailyMissionEle.PosDiamondIcon.position, SingletonMono<GoldManager>.instance.GetFairyGold(mConfigDailyMission.NumReward), numCoin);
                    break;
                }
            case 1:
            case 2:
            case 3:
            case 5:
                {
                    int numDiamonds = 5;

                    if (mConfigDailyMission.NumReward < numDiamonds) numDiamonds = 1;

                    AddDiamondEfx(mUIPopUpDailyMissionEle.PosDiamondIcon.position, mConfigDailyMission.NumReward, numDiamonds);
                    break;
                }
            default:
                break;
        }

        // The save manager records the claim, and the element is then updated from the progress it
        // leaves.
        Singleton<SaveGameManager>.instance.GetRewardDailyMission(id);

        if (Singleton<SaveGameManager>.instance.getCurActionMission(id) == -1)
        {
            mUIPopUpDailyMissionEle.objIconCheck.SetActive(true);
        }
        else
        {
            mUIPopUpDailyMissionEle.objIconCheck.SetActive(false);
        }

        // A mission still below its target, or claimed, gets a grey disabled button and its
        // element is hidden.
        if (Singleton<SaveGameManager>.instance.getCurActionMission(id) < mConfigDailyMission.TargetAction || Singleton<SaveGameManager>.instance.getCurActionMission(id) == -1)
        {
            mUIPopUpDailyMissionEle.mRewardBtn.enabled = false;
            mUIPopUpDailyMissionEle.mRewardBtnImage.color = Color.gray;
            mUIPopUpDailyMissionEle.ImageAlpha.SetActive(true);
            mUIPopUpDailyMissionEle.gameObject.SetActive(false);
        }

        // The icon stays while another mission's reward is still to claim.
        bool claimable = false;
        // A claimed mission's -1 stays below its target, so only finished, unclaimed missions keep
        // the icon on.
        for (int i = 0; i < 6; i++)
            claimable |= Singleton<SaveGameManager>.instance.getCurActionMission(i) >= Singleton<ConfigManager>.instance.configDailyMission.GetConfigDaylyMission(i).TargetAction;
        SingletonMono<CanvasManager>.instance.IconNewDailyMission.SetActive(claimable);
    }

    public void AddDiamondEfx(Vector3 pos, int totalDiamonds, int numDiamond)
    {
        for (int i = 0; i < numDiamond; i++)
        {
            GameObject diamond = Instantiate(mDiamondPrefab);

            mDiamondList.Add(diamond);

            DiamondController mDiamondController = diamond.GetComponent<DiamondController>();
            mDiamondController.mAutoTween = true;
            mDiamondController.mStartPos = pos;
            mDiamondController.mTargetPos = mDiamondIconImage.gameObject.transform.position;
            // Splits the total evenly and gives the remainder one each to the first pieces. For
            // example, 12 diamonds over 5 pieces gives 3, 3, 2, 2, 2, which adds back to 12.
            mDiamondController.mDiamondValue = totalDiamonds / numDiamond + (i < totalDiamonds % numDiamond ? 1 : 0);
        }
    }

    public void AddCoinEfx(Vector3 pos, TapOrcNumber totalGold, int numCoin)
    {
        for (int i = 0; i < numCoin; i++)
        {
            // Coins are taken from the "GOLD" pool rather than instantiated, and start and target
            // share a z of -19.5.
            var coin = PoolManager.Pools["GOLD"].Spawn(mCoinPrefab.transform);
            mCoinList.Add(coin.gameObject);

            CoinController mCoinController = coin.GetComponent<CoinController>();
            mCoinController.mAutoTween = true;
            mCoinController.mStartPos = new Vector3(pos.x, pos.y, -19.5f);
            mCoinController.mTargetPos = new Vector3(mCoinIconImage.gameObject.transform.position.x, mCoinIconImage.gameObject.transform.position.y, -19.5f);
            // Each coin carries totalGold divided by numCoin as TapOrcNumber computes it. All
            // fields are set before Init, which runs last.
            mCoinController.BaseGold = totalGold / numCoin;
            mCoinController.CheckNumber = SingletonMono<Gameplay>.instance.NumPrestige;
            mCoinController.Init();
        }
    }

}
