/*
 * Shows play statistics read from HeroManager, MainCharacter, GameParameter and Gameplay. Every
 * value is re-read in OnEnable, so each time OnStatisticBtn shows the popup it reflects the
 * current state. The popup then pushes itself onto PopupManager's stack. OnCloseBtn hides it.
 */
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoStatistics : PopupBase
{
    public Text     mTotalHeroLevelTxt;
    public Text mCritChangeTxt;
    public Text mAllDmgMulTxt;
    public Text mCritDmgTxt;
    public Text mTotalGoldMulTxt;
    public Text mTotalGoldTxt;
    public Text mTotalHitTxt;
    public Text mTotalMonterKillTxt;
    public Text mTotalBossKillTxt;
    public Text mTotalCritHitTxt;
    public Text mTreasureOpenedTxt;
    public Text mHighestLevelTxt;
    public Text mTotalPrestigeTxt;
    public Text mTotalRelicTxt;
    public Text mTotalFairyTxt;

    private void OnEnable()
    {
        mTotalHeroLevelTxt.text = Singleton<HeroManager>.instance.GetAllHeroLvl().ToString();
        // Crit chance is a fraction, turned into a whole percentage by truncation: 0.257 becomes
        // 25.
        mCritChangeTxt.text = ((int)(SingletonMono<MainCharacter>.instance.GetCritChange() * 100f)).ToString();
        // The damage multiplier shown is the sum of the artifact bonus and the hero bonus.
        mAllDmgMulTxt.text = (Singleton<GameParameter>.instance.mIncrAllDmgByArtifact +
                             Singleton<GameParameter>.instance.mIncrAllDmgByHero).ToString();
        mCritDmgTxt.text = SingletonMono<MainCharacter>.instance.GetCritDamage().ToString();
        mTotalGoldMulTxt.text = Singleton<GameParameter>.instance.mIncrEnemyGold.ToString();
        mTotalGoldTxt.text = Singleton<GameParameter>.instance.mTotalGold.ToString();
        mTotalHitTxt.text = Singleton<GameParameter>.instance.mTotalHit.ToString();
        mTotalMonterKillTxt.text = Singleton<GameParameter>.instance.mTotalEnemyKilled.ToString();
        mTotalBossKillTxt.text = Singleton<GameParameter>.instance.mTotalBossKilled.ToString();
        mTotalCritHitTxt.text = Singleton<GameParameter>.instance.mTotalCritHit.ToString();
        mTreasureOpenedTxt.text = Singleton<GameParameter>.instance.mTotalTreasureOpened.ToString();
        mHighestLevelTxt.text = Singleton<GameParameter>.instance.mHighestLevel.ToString();
        mTotalPrestigeTxt.text = SingletonMono<Gameplay>.instance.NumPrestige.ToString();
        mTotalRelicTxt.text = Singleton<GameParameter>.instance.mTotalRelic.ToString();
        mTotalFairyTxt.text = Singleton<GameParameter>.instance.mTotalTreasureOpened.ToString();
        // Registers the popup on PopupManager's stack after all texts are set, so the Escape key
        // is routed to its OnBackKey.
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
    }

    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void OnStatisticBtn()
    {
        // Activating the object runs OnEnable, which refreshes every text.
        gameObject.SetActive(true);
    }
}
