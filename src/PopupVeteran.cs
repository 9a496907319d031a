/*
 * Hides the popup and switches CanvasManager to tab index 3.
 */
using GFramework;
using UnityEngine;

public class PopupVeteran : PopupBase
{
    public void OnGoToShopBtn()
    {
        gameObject.SetActive(false);
        SingletonMono<CanvasManager>.instance.OnTabBtn(3);
    }
}
