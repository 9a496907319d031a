/*
 * Counts mLifeTime down by frame time and, once it reaches zero or below, runs the optional
 * callback and destroys its own game object.
 */
using UnityEngine;

public class EffAutoDestroy : MonoBehaviour
{
    public delegate void AfterDoneCallback();

    /// <summary>
    /// Null means no callback. SetCallback replaces any earlier callback rather than adding to it.
    /// </summary>
    private AfterDoneCallback mCallback = null;

    public float mLifeTime = 3f;

    public void SetCallback(AfterDoneCallback callback)
    {
        mCallback = callback;
    }

    // Update is called once per frame
    void Update()
    {
        mLifeTime -= Time.deltaTime;

        if (mLifeTime <= 0)
        {
            // The callback runs before Destroy, so it still sees the object intact.
            if (mCallback != null)
                mCallback();

            Destroy(gameObject);
        }
    }
}
