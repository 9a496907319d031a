/*
 * Asks the player to confirm selling the pet whose ID is in mPetID. Confirming sells it through
 * PetManager, and on disable this popup also closes the popup beneath it on the stack.
 */
using GFramework;
using TapOrcUtility;
using UnityEngine;
using UnityEngine.UI;

public class PopUpQuestionUnSummonPet : PopupBase
{
    public Image    mPetAvatarImage;
    public Text mSellGoldTxt;

    public int  mPetID = -1;
    private bool mClosePrePopup = false;

    public void OnBtnYes()
    {
        SingletonMono<PetManager>.instance.SellPet(mPetID);
        mClosePrePopup = true;
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        PopupBase popup = SingletonMono<PopupManager>.instance.mPopupStack.Pop();
        if (popup != this)
        {
            UnityEngine.Debug.LogError("Popop Error");
        }

        // The popup now on top is hidden only after a confirmed sale. The flag is then cleared, so
        // a later plain close leaves that popup open.
        if (mClosePrePopup)
        {
            popup = SingletonMono<PopupManager>.instance.mPopupStack.Peek();
            if (popup)
            {
                popup.gameObject.SetActive(false);
            }
        }

        mClosePrePopup = false;
    }
}
