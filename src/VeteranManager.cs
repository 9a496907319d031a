/*
 * Toggles the veteran event: the flag doubles gem rewards from IAPManager purchases, and enabling
 * or disabling it also shows or hides the event button, switches the diamond tab and rechecks
 * deals in CanvasManager.
 */
using UnityEngine;
using FyberPlugin;
using GFramework;

public class VeteranManager : Singleton<VeteranManager>
{
    public bool IsVeteranDay;

    /// <summary>
    /// Init always turns the event on.
    /// </summary>
    public void Init()
    {
        EnableEventVeteran();
    }

    public void EnableEventVeteran() {
        IsVeteranDay = true;

        SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(true);

        SingletonMono<CanvasManager>.instance.mUIDiamondTab.EnableEventVeteran();
        SingletonMono<CanvasManager>.instance.checkShowDeal();
    }

    public void DisableEventVeteran() {
        IsVeteranDay = false;

        SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.SetActive(false);
        SingletonMono<CanvasManager>.instance.mUIDiamondTab.DisableEventVeteran();
        SingletonMono<CanvasManager>.instance.checkShowDeal();
    }

}
