/*
 * A collectible diamond that credits mDiamondValue to GoldManager and then destroys itself. With
 * mAutoTween set, it flies from mStartPos through a randomized midpoint to mTargetPos and credits
 * on arrival; otherwise it credits through OnTouch, which only succeeds after a 2D collision has
 * enabled touching.
 */
using UnityEngine;
using DG.Tweening;
using GFramework;

public class DiamondController : MonoBehaviour
{
    public Vector3 mStartPos;
    public Vector3 mTargetPos;
    public int mDiamondValue;
    bool mCanTouch;
    bool mHaveTouched;
    public bool mAutoTween;
    // Use this for initialization
    void Start()
    {
        if (mAutoTween)
        {
            // The midpoint jitters x by up to 10 units either way, sits halfway between start and
            // target in y, and uses a fixed z.
            Vector3 midPos = new Vector3(mStartPos.x + Random.Range(-10f, 10f), (mStartPos.y + mTargetPos.y) / 2, -19.5f);
            Vector3[] path = { mStartPos, midPos, mTargetPos };
            gameObject.transform.position = mStartPos;
            gameObject.transform.DOPath(path, Random.Range(1.2f, 1.8f), PathType.Linear, PathMode.Full3D)
                .OnComplete(OnDone);
        }
        else
        {
            Invoke("OnTouch", Random.Range(3.8f, 4.2f));
        }
    }

    public void OnDone()
    {
        SingletonMono<GoldManager>.instance.AddDiamond(mDiamondValue);
        Destroy(gameObject);
    }

    public void OnTouch()
    {
        // A call scheduled in Start before any collision finds mCanTouch false and does nothing;
        // mHaveTouched stops a later scheduled call from crediting twice.
        if (!mCanTouch || mHaveTouched) return;
        mHaveTouched = true;
        OnDone();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (mAutoTween) return;
        mCanTouch = true;
        Invoke("OnTouch", Random.Range(1, 1.5f));
    }
}
