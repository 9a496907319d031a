/*
 * Offers two gold amounts worked out by FairyManager, a normal one and a larger one. It awards
 * whichever the player picks and then hides.
 */
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopUpQuestionVideo : PopupBase
{
    public Text txtGoldNormal;
    public Text txtGold;
    public Button BtnYes;
    public Button BtnNo;
    public int NumGoldNormal = 1;
    public int NumGoldVideo = 50;

    void Start()
    {
        // Listeners are replaced rather than added, so each button calls exactly one handler.
        BtnYes.onClick.RemoveAllListeners();
        BtnYes.onClick.AddListener(() => {
            PlayVideo();
        });
        BtnNo.onClick.RemoveAllListeners();
        BtnNo.onClick.AddListener(() => {
            NoThanks();
        });
    }

    public void ActivePopUp(bool isActive)
    {
        // Both texts are recomputed from NumGoldNormal and NumGoldVideo on every call, including
        // calls that hide the popup.
        txtGoldNormal.text   = "+ " + SingletonMono<FairyManager>.instance.GetGoldVideoFairy(NumGoldNormal) + " Gold";
        txtGold.text         = "+ " + SingletonMono<FairyManager>.instance.GetGoldVideoFairy(NumGoldVideo) + " Gold";
        gameObject.SetActive(isActive);
    }

    public void PlayVideo()
    {
        // Grants the amount for NumGoldVideo, then hides the popup.
        SingletonMono<FairyManager>.instance.AddGoldFairy(NumGoldVideo);
        gameObject.SetActive(false);
    }

    public void NoThanks()
    {
        SingletonMono<FairyManager>.instance.AddGoldFairy(NumGoldNormal);
        gameObject.SetActive(false);
    }

}
