/*
 * Plays a Spine animation once each time its object is enabled and hides the object again when
 * that animation completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineAniAutoDisable : MonoBehaviour {

	public string mAnimation;
	public SkeletonAnimation mSkeletonAnimation;

	void Start () {
		if(mSkeletonAnimation == null){
			mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		}
		// Subscribing once here means every later completion on any track deactivates the object.
		mSkeletonAnimation.state.Complete += OnCompleteAni;
		gameObject.SetActive(false);

	}

	void OnCompleteAni(Spine.AnimationState state, int trackIndex, int loopCount){
		gameObject.SetActive(false);
	}

	void OnEnable(){
		if(mSkeletonAnimation == null){
			mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		}
		if(mSkeletonAnimation != null&&mSkeletonAnimation.state != null){
			
			// Clearing track 0 before SetAnimation restarts the animation from its start, and
			// passing false for looping makes Complete fire once per enable.
			mSkeletonAnimation.state.ClearTrack(0);
			mSkeletonAnimation.state.SetAnimation(0,mAnimation,false);
		}
	}
    

}
