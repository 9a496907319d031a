/*
 * Settings popup that registers itself on PopupManager's stack when enabled. Opening it sets
 * CanvasManager's gift update flag and shows the cheat panel when cheats are on. The back key
 * hides both.
 */
using GFramework;
using UnityEngine;

public class PopUpSetting : PopupBase
{
    public GameObject btnGiftiz;

    public GameObject btnGiftCode;

    void Start()
    {
    }

    private void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
    }

    public void OnBtnSetting()
    {
        gameObject.SetActive(true);
        SingletonMono<CanvasManager>.instance.isShowUpdateGiftiz = true;
        if (SingletonMono<CanvasManager>.instance.ShowCheat)
        {
            SingletonMono<CanvasManager>.instance.panelCheat.SetActive(true);
        }
    }

    public void OpenlinkRating()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.tapgame");
    }

    public override void OnBackKey()
    {
        // The cheat panel is hidden together with the popup, so it is not left open on its own.
        SingletonMono<CanvasManager>.instance.panelCheat.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
