/*
 * Candy becomes collectable on its first 2D collision and, 1 to 1.5 seconds later, is credited to
 * GoldManager once and destroyed.
 */
using UnityEngine;
using GFramework;
public class NoelCandyController : MonoBehaviour {

	bool mCanTouch; 
	bool mHaveTouched; 
	public int mCandyValue;


	void OnCollisionEnter2D(Collision2D col) {
		mCanTouch = true;
		Invoke("OnTouch", Random.Range(1f, 1.5f));
	}

	public void OnTouch() {
		if(!mCanTouch || mHaveTouched)
			return;
		mHaveTouched = true;
		OnDone();
	}

	public void OnDone() {
		SingletonMono<GoldManager>.instance.AddNoelCandy(mCandyValue);
		
		Destroy(gameObject);

	}
}
