using GFramework;
using UnityEngine;

public class HalloweenCandy : MonoBehaviour
{
	private bool mCanTouch;

	private bool mHaveTouched;

	public int mCandyValue;

	/// <summary>
	/// Each collision schedules another OnTouch; mHaveTouched limits the payout to one, 1 to 1.5 s
	/// after landing.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D col)
	{
		mCanTouch = true;
		Invoke("OnTouch", Random.Range(1f, 1.5f));
	}

	public void OnTouch()
	{
		if (mCanTouch && !mHaveTouched)
		{
			mHaveTouched = true;
			OnDone();
		}
	}

	public void OnDone()
	{
		// A boss's egg carries no candy; a candy is counted and gives no egg.
		if (mCandyValue == 0)
			SingletonMono<PetManager>.instance.AddNormalEgg(1);
		else
			SingletonMono<GoldManager>.instance.AddHalloweenCandy(mCandyValue);
		Object.Destroy(base.gameObject);
	}
}
