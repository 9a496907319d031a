/*
 * Base popup that pushes itself onto PopupManager's stack when enabled and pops on disable, so
 * popups must close in the reverse order of opening. A mismatch is only logged. By default the
 * back key hides the popup.
 */
using UnityEngine;
using TapOrcUtility;
using GFramework;

public class PopupBase : MonoBehaviour
{
    void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
    }

    void OnDisable()
    {
        PopupBase popup = SingletonMono<PopupManager>.instance.mPopupStack.Pop();
        if (popup != this)
        {
            UnityEngine.Debug.LogError("Popop Error");
        }
    }

    public virtual void OnBackKey()
    {
        gameObject.SetActive(false);
    }
}
