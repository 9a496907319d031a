/*
 * Polls a web endpoint on a timer and turns the plain-text reply into one active seasonal event.
 * Update counts mTimer down, starts a request when it reaches zero and no request is in flight,
 * and handles the reply on a later frame once the request is done. Each reply sets at most one of
 * the three event flags, switches off the other events' managers before switching on the chosen
 * one, and picks the next polling interval. Other code reads the flags through the properties, and
 * OnEventBtn uses them to open the matching popup.
 */
using GFramework;
using UnityEngine;

public class OnlineServiceManager : SingletonMono<OnlineServiceManager>
{
    private WWW mRequest = null;
    private bool mOnEventHalloween = false;
    private bool mOnEventVeteran = false;
    private bool mOnEventNoel = false;
    /// <summary>
    /// Starts at zero, so the first Update sends the first request straight away.
    /// </summary>
    private float mTimer = 0;
    /// <summary>
    /// Seconds between polls. A reply changes this value, but the timer was already reset when the
    /// request started, so the new interval applies from the poll after next. For example, the
    /// first poll sets the timer to 120, a "noel" reply sets this to 1800, and the next poll still
    /// comes about 120 seconds later.
    /// </summary>
    private float mUpdateTime = 120f;

    public bool IsOnEventHalloween
    {
        get
        {
            return mOnEventHalloween;
        }
    }
    public bool IsOnEventVeteran
    {
        get
        {
            return mOnEventVeteran;
        }
    }

    public bool IsOnEventNoel
    {
        get
        {
            return mOnEventNoel;
        }
    }

    private void Update()
    {
        mTimer -= Time.deltaTime;
        if (mTimer <= 0)
        {
            // A new request is not started while one is still pending; the timer is reset anyway.
            if (mRequest == null)
            {
                mRequest = new WWW("http://events.example/giftcode/event?platform=android");
            }
            mTimer = mUpdateTime;
        }
        

        // WWW downloads in the background, so the reply is checked each frame until isDone.
        if (mRequest != null && mRequest.isDone)
        {
            if (mRequest.error == null)
            {
                if (mRequest.text == "noel")
                {
                    mOnEventNoel = true;
                    mOnEventHalloween = false;
                    mOnEventVeteran = false;
                    // An active event is polled every 30 minutes, "None" every two hours, and an
                    // unrecognised reply or a failed request every two minutes.
                    mUpdateTime = 1800;
                    Singleton<VeteranManager>.instance.DisableEventVeteran();
                    Singleton<HalloweenManager>.instance.DisableEvent();
                    Singleton<NoelManager>.instance.EnableEvent();
                }
                else if (mRequest.text == "halloween")
                {
                    mOnEventHalloween = true;
                    mOnEventVeteran = false;
                    mOnEventNoel = false;
                    mUpdateTime = 1800;
                    Singleton<VeteranManager>.instance.DisableEventVeteran();
                    Singleton<NoelManager>.instance.DisableEvent();
                    Singleton<HalloweenManager>.instance.EnableEvent();
                }
                else if (mRequest.text == "veteran")
                {
                    mOnEventHalloween = false;
                    mOnEventVeteran = true;
                    mOnEventNoel = false;
                    mUpdateTime = 1800;
                    Singleton<HalloweenManager>.instance.DisableEvent();
                    Singleton<NoelManager>.instance.DisableEvent();
                    Singleton<VeteranManager>.instance.EnableEventVeteran();
                }
                else if (mRequest.text == "None")
                {
                    mOnEventHalloween = false;
                    mOnEventVeteran = false;
                    mOnEventNoel = false;
                    mUpdateTime = 7200;
                    Singleton<VeteranManager>.instance.DisableEventVeteran();
                    Singleton<HalloweenManager>.instance.DisableEvent();
                    Singleton<NoelManager>.instance.DisableEvent();
                }
                else
                {
                    mOnEventHalloween = false;
                    mOnEventVeteran = false;
                    mOnEventNoel = false;
                    mUpdateTime = 120f;
                    Singleton<VeteranManager>.instance.DisableEventVeteran();
                    Singleton<HalloweenManager>.instance.DisableEvent();
                    Singleton<NoelManager>.instance.DisableEvent();
                }
            }
            else
            {
                mOnEventHalloween = false;
                mOnEventVeteran = false;
                mOnEventNoel = false;
                mUpdateTime = 120f;
                Singleton<VeteranManager>.instance.DisableEventVeteran();
                Singleton<HalloweenManager>.instance.DisableEvent();
                Singleton<NoelManager>.instance.DisableEvent();
            }
            // Clearing the handled request allows the next timer expiry to start a fresh one. Each
            // reply calls the Enable/Disable methods again, even if the event has not changed.
            mRequest = null;
        }
    }

    public void OnEventBtn()
    {
        // If several flags were set at once, Noel would be checked first, then Halloween, then
        // Veteran.
        if (IsOnEventNoel)
        {
            SingletonMono<PopupManager>.instance.mPopUpNoel.gameObject.SetActive(true);
        }
        else if (IsOnEventHalloween)
        {
            SingletonMono<PopupManager>.instance.mPopUpHalloween.gameObject.SetActive(true);
        }
        else if (IsOnEventVeteran)
        {
            SingletonMono<PopupManager>.instance.mPopUpVeteran.gameObject.SetActive(true);
        }
        
    }
}
