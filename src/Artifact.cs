/*
 * Models one artifact: while owned, it keeps a level, adds two configured skill bonuses to shared
 * game parameters, and drives its row in the artifact tab and the details popup. ArtifactManager
 * fills the config fields first. Buy then activates the artifact, creates its UI row, applies the
 * skill values for the starting level and wires the buttons. Each upgrade spends relics and adds
 * one factor per skill, while Salvage takes back the whole skill amount, removes the row and
 * refunds relics. Every skill change here goes through UpgradeArtifactSkill, which writes the
 * shared parameters and then calls Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using GFramework;

public class Artifact
{ 
    private UIArtifactElement mUITabEle;
    public int mArtifactID;
    public string mArtifactName;
    public Sprite mArtifactSpr;
    public int mArtifactLevel;
    /// <summary>
    /// Filled by ArtifactManager from the config table: the two skill IDs, their base values and
    /// per-level factors, and the three relic-cost factors used by Relic2LevelUp.
    /// </summary>
    public int mRelic2LevelUp;
    public int mMaxLevel;
    public int mSkill1ID;
    public int mSkill2ID;
    public int mSkill1Factor;
    public int mSkill2Factor;
    public int mSkill1BaseValue;
    public int mSkill2BaseValue;
    public float mFactorRelic1;
    public float mFactorRelic2;
    public float mFactorRelic3;

    /// <summary>
    /// True while owned. ArtifactManager counts these flags to get the number owned, which sets the
    /// buy and salvage prices.
    /// </summary>
    public bool mIsActive;

    /// <summary>
    /// Row created by the tab in Buy. It is null until the artifact is bought, so UpdateUIByGold,
    /// OnUpgradeBtn and Salvage need Buy to have run first.
    /// </summary>
    private UIArtifactElement mUIArtifactElement;
    private string mSkill1Description;
    private string mSkill2Description;
    
    /// <summary>
    /// Running total of relics put into upgrades, covering the levels granted by Buy as well.
    /// Salvage adds it to the refund and then resets it to zero.
    /// </summary>
    private long mNumRelicUpdate;

    /// <summary>
    /// Shows the upgrade sprite when the player has enough relics for the next level, otherwise the
    /// disabled sprite. It is called after Buy and by ArtifactManager when currency changes.
    /// </summary>
    public void UpdateUIByGold()
    {
        if (SingletonMono<GoldManager>.instance.CurrentRelic >= Relic2LevelUp())
            mUIArtifactElement.mBtnImage.sprite = Resources.Load<Sprite>("UIImage/BtnImage/btn_upgrade_mc");
        else
            mUIArtifactElement.mBtnImage.sprite = Resources.Load<Sprite>("UIImage/BtnImage/btn_unenable");
    }

    /// <summary>
    /// Relic cost to go from the current level to the next: pow(F1, (level+1)/F2) + F3*(level+1),
    /// truncated to long. The division is in float because F2 is a float. For example, with F1=2,
    /// F2=2, F3=3 at level 1, this gives 2^1 + 6 = 8.
    /// </summary>
    public long Relic2LevelUp()
    {
        return (long)(Mathf.Pow(mFactorRelic1, (mArtifactLevel + 1) / mFactorRelic2) + mFactorRelic3 * (mArtifactLevel + 1));
    }

    public void Salvage()
    {
        // The diamond fee depends on how many artifacts are owned, using integer division by 5,
        // and the power term is added twice. With 7 owned, 7/5=1, so the fee is 30+10+10 = 50.
        long salvageDiamond = 30 + (long)(System.Math.Pow(10, Singleton<ArtifactManager>.instance.NumArtifactBuyed() / 5));
        salvageDiamond += (long)(System.Math.Pow(10, Singleton<ArtifactManager>.instance.NumArtifactBuyed() / 5));
        if (SingletonMono<GoldManager>.instance.CurrentDiamond < salvageDiamond)
        {
            SingletonMono<PopupManager>.instance.mpPopUpNotEnoughDiamonds.gameObject.SetActive(true);
            return;
        }
        // Computed before mIsActive is cleared, so GetRelic2Salvage still counts this artifact and
        // refunds its own slot price.
        long salvageRelic = Singleton<ArtifactManager>.instance.GetRelic2Salvage() + mNumRelicUpdate;
        mNumRelicUpdate = 0;
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.RemoveArtifact(mUIArtifactElement);
        // Takes away exactly what Buy and every upgrade added, base + (level-1)*factor, so the
        // shared parameters go back to their state before this artifact.
        UpgradeArtifactSkill(mSkill1ID, -mSkill1BaseValue - (mArtifactLevel - 1) * mSkill1Factor);
        UpgradeArtifactSkill(mSkill2ID, -mSkill2BaseValue - (mArtifactLevel - 1) * mSkill2Factor);
        // The flag is cleared before RefreshUI and before the currency changes, so the tab and any
        // later price lookups already see one artifact fewer.
        mIsActive = false;
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.RefreshUI();
        SingletonMono<GoldManager>.instance.PayDiamond(salvageDiamond);
        SingletonMono<GoldManager>.instance.AddRelic(salvageRelic);

        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.gameObject.SetActive(false);
    }

    public void Buy(int level)
    {
        // Buying an owned artifact again is ignored, so its skills are never applied twice.
        if (mIsActive) return;

        mIsActive = true;
        if (level > mMaxLevel)
        {
            level = mMaxLevel;
        }
        mArtifactLevel = level;
        // Adds the cost of each level step from 1 up to the starting level, using the same formula
        // as Relic2LevelUp. Salvage then refunds them as if they had been bought one by one.
        // Buy(3) adds the costs at i=1 and i=2, and Buy(1) adds nothing.
        for (int i = 1; i < mArtifactLevel; i++)
        {
            mNumRelicUpdate += (long)(Mathf.Pow(mFactorRelic1, (i + 1) / mFactorRelic2) + mFactorRelic3 * (i + 1));
        }
        mUIArtifactElement = SingletonMono<CanvasManager>.instance.mUIAntifactTab.AddNewArtifact();
        // The skill value at level L is base + (L-1)*factor, so a level-1 artifact adds only its
        // base values.
        UpgradeArtifactSkill(mSkill1ID, mSkill1BaseValue + (mArtifactLevel - 1) * mSkill1Factor);
        UpgradeArtifactSkill(mSkill2ID, mSkill2BaseValue + (mArtifactLevel - 1) * mSkill2Factor);
        // The descriptions are stored once, because the row text, the upgrade and the popup all
        // fill in their "[n]" placeholder with the current value.
        ConfigArtifactSkillRecord skillCfg = Singleton<ConfigManager>.instance.configArtifactSkill.GetConfigArtifactSkill(mSkill1ID);
        mSkill1Description = skillCfg.DESCRIPTION;
        skillCfg = Singleton<ConfigManager>.instance.configArtifactSkill.GetConfigArtifactSkill(mSkill2ID);
        mSkill2Description = skillCfg.DESCRIPTION;

        Button artifactBtn = mUIArtifactElement.gameObject.GetComponent<Button>();
        // Listeners are cleared before they are added, so a row object the tab reuses does not
        // call an older artifact's handlers.
        artifactBtn.onClick.RemoveAllListeners();
        artifactBtn.onClick.AddListener(() => { OnRowBtn(); });

        mUIArtifactElement.mArtifactNameTxt.text = mArtifactName;
        mUIArtifactElement.mArtifactImage.sprite = mArtifactSpr;
        mUIArtifactElement.mArtifactLevelTxt.text = mArtifactLevel.ToString();
        mUIArtifactElement.mLevelUpBtn.onClick.RemoveAllListeners();
        mUIArtifactElement.mLevelUpBtn.onClick.AddListener(() => { OnUpgradeBtn(); });
        mUIArtifactElement.mRelic2LevelUpTxt.text = Relic2LevelUp().ToString();
        mUIArtifactElement.mSkillDescription1Txt.text = mSkill1Description.Replace("[n]", (mSkill1BaseValue + (mArtifactLevel - 1) * mSkill1Factor).ToString());
        mUIArtifactElement.mSkillDescription2Txt.text = mSkill2Description.Replace("[n]", (mSkill2BaseValue + (mArtifactLevel - 1) * mSkill2Factor).ToString());
        SingletonMono<CanvasManager>.instance.mUIAntifactTab.mStage80Txt.SetActive(false);
        // At or above the max level, the upgrade button is disabled and shows "Max Level". Level
        // is already clamped to mMaxLevel above.
        if (mArtifactLevel >= mMaxLevel)
        {
            mUIArtifactElement.mLevelUpBtn.interactable = false;
            mUIArtifactElement.mBtnLevelUpTxt.text = "Max Level";
        }
        UpdateUIByGold();
    }
    
    private void OnUpgradeBtn()
    {
        // Reads the price before mArtifactLevel changes. The same pre-increment cost is paid and
        // also added to mNumRelicUpdate, so the refund matches what was spent.
        if (SingletonMono<GoldManager>.instance.CurrentRelic < Relic2LevelUp()) return;
        SingletonMono<GoldManager>.instance.PayRelic(Relic2LevelUp());
        mNumRelicUpdate += Relic2LevelUp();
        mArtifactLevel++;
        // One level adds exactly one factor per skill. This keeps the applied total equal to base
        // + (level-1)*factor, which Salvage relies on.
        UpgradeArtifactSkill(mSkill1ID, mSkill1Factor);
        UpgradeArtifactSkill(mSkill2ID, mSkill2Factor);

        mUIArtifactElement.mArtifactLevelTxt.text = mArtifactLevel.ToString();
        mUIArtifactElement.mRelic2LevelUpTxt.text = Relic2LevelUp().ToString();
        mUIArtifactElement.mSkillDescription1Txt.text = mSkill1Description.Replace("[n]", (mSkill1BaseValue + (mArtifactLevel - 1) * mSkill1Factor).ToString());
        mUIArtifactElement.mSkillDescription2Txt.text = mSkill2Description.Replace("[n]", (mSkill2BaseValue + (mArtifactLevel - 1) * mSkill2Factor).ToString());
        // The check is repeated after each upgrade because this path never goes back through Buy.
        if (mArtifactLevel >= mMaxLevel)
        {
            mUIArtifactElement.mLevelUpBtn.interactable = false;
            mUIArtifactElement.mBtnLevelUpTxt.text = "Max Level";
        }
    }

    /// <summary>
    /// Adds incrValue, which can be negative when called from Salvage, to the target named by the
    /// skill's AFFECTED_TYPE code. Skill-duration and cooldown codes go to MCSkillManager together
    /// with AFFECTED_PARAM. An unknown code changes nothing, but Refresh still runs.
    /// </summary>
    private void UpgradeArtifactSkill(int skillID, int incrValue)
    {
        ConfigArtifactSkillRecord skillCfg = Singleton<ConfigManager>.instance.configArtifactSkill.GetConfigArtifactSkill(skillID);

        switch (skillCfg.AFFECTED_TYPE)
        {
            case "CD":
                Singleton<GameParameter>.instance.mIncrMCCritDmgByArtifact += incrValue;
                break;
            case "CC":
                // This code's value is divided by 100, so a config value of 50 adds 0.5.
                Singleton<GameParameter>.instance.mIncrMCCritChangeByArtifact += incrValue / 100f;
                break;
            case "NM":
                Singleton<GameParameter>.instance.mIncrGoldKingChange += incrValue;
                break;
            case "SD":
                Singleton<MCSkillManager>.instance.IncrDuration(skillCfg.AFFECTED_PARAM, incrValue);
                break;
            case "SC":
                Singleton<MCSkillManager>.instance.ReduceCooldown(skillCfg.AFFECTED_PARAM, incrValue);
                break;
            case "RT":
                Singleton<GameParameter>.instance.mDecReviveTime += incrValue;
                break;
            case "PR":
                Singleton<GameParameter>.instance.mIncrRelicWhenPresgite += incrValue;
                break;
            case "AD":
                Singleton<GameParameter>.instance.mIncrAllDmgByArtifact += incrValue;
                break;
            case "GF":
                Singleton<GameParameter>.instance.mIncrFairyGoldByArtifact += incrValue;
                break;
            case "MG":
                Singleton<GameParameter>.instance.mIncrEnemyGoldByArtifact += incrValue;
                break;
            case "DK":
                Singleton<GameParameter>.instance.mIncrDiamondKingChange += incrValue;
                break;
            case "DM":
                Singleton<GameParameter>.instance.mDecMontersStage += incrValue;
                break;

        }
        Singleton<GameParameter>.instance.Refresh();
    }

    private void OnRowBtn()
    {
        // Fills the shared details popup with this artifact's data each time, and points its
        // salvage button at this instance.
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mArtifactAvatarImage.sprite = mArtifactSpr;
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mArtifactNameTxt.text = mArtifactName;
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mArtifactLevelTxt.text = mArtifactLevel.ToString();
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mCurSkill1Txt.text = mSkill1Description.Replace("[n]", (mSkill1BaseValue + (mArtifactLevel - 1) * mSkill1Factor).ToString());
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mCurSkill2Txt.text = mSkill2Description.Replace("[n]", (mSkill2BaseValue + (mArtifactLevel - 1) * mSkill2Factor).ToString());
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mSalvageBtn.onClick.RemoveAllListeners();
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mSalvageBtn.onClick.AddListener(() => { Salvage(); });
        // Substitutes the max level into the label text, so 5 gives "(Max Level 5)".
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mMaxLevelTxt.text = "(Max Level %d)".Replace("%d", mMaxLevel.ToString());

        // Same fee and refund formulas as Salvage, so the popup shows what Salvage will charge and
        // pay.
        long salvageDiamond = 30 + (long)(System.Math.Pow(10, Singleton<ArtifactManager>.instance.NumArtifactBuyed() / 5));
        salvageDiamond += (long)(System.Math.Pow(10, Singleton<ArtifactManager>.instance.NumArtifactBuyed() / 5));
        long salvageRelic = Singleton<ArtifactManager>.instance.GetRelic2Salvage() + mNumRelicUpdate;
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mSalvageDiamondValueTxt.text = salvageDiamond.ToString();
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mSalvageRelicValueTxt.text = salvageRelic.ToString();
        // At max level, the next-level lines are hidden. Otherwise they show the value one level
        // up, base + level*factor.
        if (mArtifactLevel >= mMaxLevel)
        {
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextLevelTxt.gameObject.SetActive(false);
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill1Txt.gameObject.SetActive(false);
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill2Txt.gameObject.SetActive(false);
        }
        else
        {
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextLevelTxt.gameObject.SetActive(true);
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill1Txt.gameObject.SetActive(true);
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill2Txt.gameObject.SetActive(true);

            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill1Txt.text = mSkill1Description.Replace("[n]", (mSkill1BaseValue + (mArtifactLevel) * mSkill1Factor).ToString());
            SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.mNextSkill2Txt.text = mSkill2Description.Replace("[n]", (mSkill2BaseValue + (mArtifactLevel) * mSkill2Factor).ToString());
        }
        SingletonMono<PopupManager>.instance.mPopUpItemsQuestionsArtifact.gameObject.SetActive(true);
    }
}
