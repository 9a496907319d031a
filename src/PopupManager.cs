/*
 * Singleton holding references to the game's popups and a stack of the open ones. Popups push and
 * pop themselves on enable and disable. Update reads the top of the stack to route the Escape key.
 * It also runs the short delay that ShowPopupRevive starts before the revive popup appears.
 */
using System.Collections.Generic;
using GFramework;
using TapOrcUtility;
using UnityEngine;

public class PopupManager : SingletonMono<PopupManager>
{
    public PopUpInfoSkillMC mPopUpInfoSkillMC;
    public PopUpInfoHeroes mPopUpInfoHeroes;
    public PopUpInfoTrophies mPopUpInfoTrophies;
    public PopUpInfoAllSkillMC mPopUpInfoAllSkillMC;
    public PopUpQuestionExitGame mPopUpQuestionExitGame;
    public PopUpInfoStatistics mPopUpInfoStatistics;
    public PopUpRevive mPopUpRevive;
    public PopUpComboPackManager mPopUpComboPackManager;
    public PopUpNotEnoughDiamonds mpPopUpNotEnoughDiamonds;
    public PopUpItemsQuestionsArtifact mPopUpItemsQuestionsArtifact;
    public PopUpQuestionPrestige mPopUpQuestionPrestige;
    public PopUpInfoArtifact mPopUpInfoArtifact;
    public PopUpQuestionVideo popUpQuestionVideo;
    public PopUpDailyMissionManager popUpDailyMissionManager;
    public PopUpGiftCode popUpGiftCode;
    public UIWish popUpWish;
    public PopUpFirstPurchasePack popUpFirstPurchasePack;

    private float mShowPopupTimer = 0.0f;
    private bool mShowPopup = false;
    public PopUpInfoDungeon mPopUpInfoDungeon;
    public PopUpGetRewardDungeon mPopUpGetRewardDungeon;

    public PopUpWeaponsHeroes      mPopUpWeaponsHeroes;
    public PopupBase mPopupChangelog;
    public PopUpHalloween           mPopUpHalloween;
    public PopupNoel                mPopUpNoel;

    public PopUpInfoPet                 mPopUpInfoPet;
    public PopupBase                mPopUpIntroductionPet;
    public PopupBase                mPopUpVeteran;
    public PopupBase                mPopUpFullSlotPet;
    public PopUpSummonPet           mPopUpSummonPet;
    public PopUpQuestionUnSummonPet mPopUpQuestionUnSummonPet;
    public PopUpDailyReward         mPopUpDailyReward;

    /// <summary>
    /// The top entry is the most recently opened popup that is still open.
    /// </summary>
    public Stack<PopupBase>         mPopupStack = new Stack<PopupBase>();

    // Update is called once per frame
    void Update()
    {
        if (mShowPopup)
        {
            mShowPopupTimer = mShowPopupTimer + Time.deltaTime;
            // The revive popup opens 0.75 seconds after ShowPopupRevive, about 45 frames at 60
            // frames per second, and then the timer and flag reset.
            if (mShowPopupTimer >= 0.75f)
            {
                mPopUpRevive.gameObject.SetActive(true);
                mShowPopup = false;
                mShowPopupTimer = 0.0f;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
           
            // With no popup open, Escape opens the quit question. Otherwise the top popup handles
            // it through OnBackKey, which by default hides it.
            if (mPopupStack.Count == 0)
            {
                mPopUpQuestionExitGame.gameObject.SetActive(true);
            }
            else
            {
                mPopupStack.Peek().OnBackKey();

            }
        }
    }

    public void ShowPopupRevive()
    {
        // Only sets the flag, and Update does the delayed opening. Calling it again while waiting
        // does not restart the timer.
        mShowPopup = true;
    }
}
