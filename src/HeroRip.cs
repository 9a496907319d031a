/*
 * Counts a dead hero's revive time down each frame, shows what remains on the hero's UI tab, and
 * revives the hero through HeroManager at zero.
 */
using UnityEngine;

public class HeroRip : MonoBehaviour {

	float mTimer = 0f;
	float mDieTime = -1f;
	int mHeroID = -1;
	public float Timer { get { return mTimer; } }

	/// <summary>
	/// Negative times clamp to 0; an mDieTime of -1 means no countdown.
	/// </summary>
	public void SetDieTime(int hero, float t) {
		if (t < 0) t = 0;
		mTimer = mDieTime = t;
		mHeroID = hero;
	}
	

	void Update () {
		// count down with die time to revive
		if (mDieTime >= 0) {
			mTimer -= Time.deltaTime;

			if (mTimer <= 0) {
				mDieTime = -1;
				GFramework.Singleton<HeroManager>.instance.ReviveHero(mHeroID);
			} else {
				HeroController hero = GFramework.Singleton<HeroManager>.instance.GetHero(mHeroID);
				if (hero && hero.UITabElement) {
					hero.UITabElement.mReviveTimerTxt.text = TapOrcUtility.Utility.Float2TimeStr(mTimer, true);
				}
			}
		}
	}
}
