/*
 * Destroys its game object when the SkeletonAnimation on it raises its first Complete event, on
 * any track.
 */
using UnityEngine;

public class SpineAniAutoDestroy : MonoBehaviour {

    SkeletonAnimation mSkeletonAnimation;

	// Use this for initialization
	void Start () {
        mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
        // Without a SkeletonAnimation, nothing is subscribed and the object is never destroyed by
        // this script.
        if (mSkeletonAnimation)
        {
            mSkeletonAnimation.state.Complete += new Spine.AnimationState.CompleteDelegate(AutoDestroy);
        }
    }

    void AutoDestroy(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        Destroy(gameObject);
    }
}
