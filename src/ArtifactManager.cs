/*
 * Owns the list of all artifacts, built from config and sorted by ID. It restores owned artifacts
 * from the save string, sells a random unowned one per purchase, and prices purchases and salvages
 * from a fixed slot-price table. The price is indexed by how many artifacts are owned, a count
 * taken from each Artifact's mIsActive flag. GetArtifactSaveInfo writes the "id-level;id-level"
 * string that Init parses. Init must run before the other methods, since they read the list it
 * fills.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class ArtifactManager : Singleton<ArtifactManager> {

    private List<Artifact> mArtifactList = new List<Artifact>();

    /// <summary>
    /// Relic price of the next slot, indexed by the number of artifacts already owned.
    /// </summary>
    static int[] mArtifactSlotPrice = new int[20]
    {
        1, 3,7,13,22,36,57,88,134,201,298,439,643,934,1350,1940,2744,4260,6613,8507
    };
    public void Init()
    {
        List<ConfigArtifactRecord> configArtifactList = Singleton<ConfigManager>.instance.configArtifact.GetConfigArtifact();
        foreach (ConfigArtifactRecord item in configArtifactList)
        {
            Artifact artifact = new Artifact();
            artifact.mArtifactID = item.ID;
            artifact.mArtifactName = item.NAME;
            artifact.mMaxLevel = item.MAX_LEVEL;
            artifact.mSkill1ID = item.SKILL_TYPE1;
            artifact.mSkill2ID = item.SKILL_TYPE2;
            artifact.mSkill1BaseValue = item.BASE_VALUE_1;
            artifact.mSkill2BaseValue = item.BASE_VALUE_2;
            artifact.mSkill1Factor = item.FACTOR_VALUE_1;
            artifact.mSkill2Factor = item.FACTOR_VALUE_2;
            artifact.mFactorRelic1 = item.FACTOR_RELIC_1;
            artifact.mFactorRelic2 = item.FACTOR_RELIC_2;
            artifact.mFactorRelic3 = item.FACTOR_RELIC_3;
            artifact.mArtifactSpr = Resources.Load<Sprite>("UIImage/ArtifactAvatar/" + item.NAME.Replace(" ", "_").ToLower());
            mArtifactList.Add(artifact);
        }
  
        // Sorted by ID so that save data can use the ID as a list position.
        mArtifactList.Sort((a1, a2) => { return a1.mArtifactID.CompareTo(a2.mArtifactID); });

        SingletonMono<CanvasManager>.instance.mUIAntifactTab.Init();
        // Restores owned artifacts only when the save records at least one unlock.
        if (Singleton<SaveGameManager>.instance.mCurrentArtifactUnlock > 0)
        {
            string[] artifactSaveInfo = Singleton<SaveGameManager>.instance.mSGArtifactsInfoStr.Split(';');
            for (int i = 0; i < artifactSaveInfo.Length; i++)
            {
                string[] artifactInfo = artifactSaveInfo[i].Split('-');
             

                // Skips entries without both an id and a level, such as the single empty entry
                // produced by an empty save string.
                if (artifactInfo.Length < 2) continue;

                int artifactId = int.Parse(artifactInfo[0]);
                int artifactLevel = int.Parse(artifactInfo[1]);
                // The saved ID is used directly as a list index. This needs the sorted IDs to run
                // 0, 1, 2... with no gaps.
                mArtifactList[artifactId].Buy(artifactLevel);
            }
        }
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUI();
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUIByGold();
    }

    public void OnBuyArtifactBtn()
    {
        if (NumArtifactBuyed() >= mArtifactList.Count) return;
        if (SingletonMono<GoldManager>.instance.CurrentRelic < GetRelic2BuyArtifact())
        {
            SingletonMono<PopupManager>.instance.mPopUpInfoArtifact.gameObject.SetActive(true);
            return;
        }

        // chose random artifact to buy
        int artifactId = Random.Range(0, mArtifactList.Count - NumArtifactBuyed());
        int i = -1;
        // find artifactId which isn't active in the mArtifactLIst
        while (artifactId >= 0)
        {
            i++;
            if (!mArtifactList[i].mIsActive)
                artifactId--;
        }
        // The price is read before Buy, because Buy raises the owned count and with it the slot
        // price.
        int relicCost = GetRelic2BuyArtifact();
        mArtifactList[i].Buy(1);
        SingletonMono<GoldManager>.instance.PayRelic(relicCost);
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUI();
    }

    public int GetRelic2BuyArtifact()
    {
        if (NumArtifactBuyed() >= mArtifactList.Count) return 0;
        return mArtifactSlotPrice[NumArtifactBuyed()];
    }

    /// <summary>
    /// The refund is the price of the most recently filled slot. With 3 owned, it is the value at
    /// index 2, which is 7.
    /// </summary>
    public int GetRelic2Salvage()
    {
        if (NumArtifactBuyed() == 0) return 0;
        return mArtifactSlotPrice[NumArtifactBuyed()-1];
    }

    public int NumArtifactBuyed()
    {
        int iArtifactBuyed = 0;
        foreach (Artifact item in mArtifactList)
        {
            if (item.mIsActive) iArtifactBuyed++;
        }
        return iArtifactBuyed;
    }

    /// <summary>
    /// Each owned artifact becomes "id-level", joined with ';'. The trailing separator is cut off
    /// so that the split in Init yields no empty tail.
    /// </summary>
    public string GetArtifactSaveInfo()
    {
        string resultStr = string.Empty;
        foreach (Artifact item in mArtifactList)
        {
            if (item.mIsActive)
                resultStr += item.mArtifactID.ToString() + "-" + item.mArtifactLevel.ToString() + ";";
        }
        if (resultStr.Length > 0)
            resultStr = resultStr.Substring(0, resultStr.Length - 1);
        return resultStr;
    }

    public void UpdateUIByGold()
    {
        foreach (Artifact item in mArtifactList)
        {
            if (item.mIsActive)
                item.UpdateUIByGold();
        }
    }
}
