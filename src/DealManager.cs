/*
 * Shows a countdown for a time-limited deal while SaveGameManager allows one. When the countdown
 * runs out, it marks the deal as used and hides its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using TapOrcUtility;
public class DealManager : MonoBehaviour {
	private bool isShowDeal;
	public Text  txtTimeDeal;
	public float mTimerDeal = 3600;
	[HideInInspector]
	public float mCooldownTimerDeal;
	void Start () {
		isShowDeal = SaveGameManager.instance.checkcanDeal();
		if(isShowDeal){
			txtTimeDeal.text = TapOrcUtility.Utility.Float2TimeStr (mCooldownTimerDeal, false);
		}
	}

	void Update () {
		if(isShowDeal){
			// The label is drawn before the time is subtracted, so it shows the value from the
			// start of the frame. Once the timer reaches zero or less, the deal is closed for
			// good.
			if (mCooldownTimerDeal > 0f) {
				txtTimeDeal.text = TapOrcUtility.Utility.Float2TimeStr (mCooldownTimerDeal, false);
				mCooldownTimerDeal -= Time.deltaTime;
	    	} else {
				isShowDeal = false;
				SaveGameManager.instance.SetDealed();
				gameObject.SetActive(false);
			}
		}
		
	}
}
