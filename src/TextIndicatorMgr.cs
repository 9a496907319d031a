/*
 * Shows floating text that drifts and fades. AddTextIndicator gets a sprite-text object from
 * FontSpriteManager, shifts it by startPos, scales it in x and y, and wraps it in a TextIndicator
 * kept in mTextList. Each frame the manager's Update advances every indicator by Time.deltaTime,
 * then removes and destroys the objects of those whose timer has reached their lifetime. An
 * indicator moves by offsetMove per second and, during its last blurTime seconds, lowers the alpha
 * of all child SpriteRenderers linearly.
 */
using UnityEngine;
using System.Collections.Generic;
using GFramework;

public class TextIndicatorMgr : SingletonMono<TextIndicatorMgr>
{
    List<TextIndicator> mTextList = new List<TextIndicator>();

    void Update()
    {
        // Expired indicators are collected first and removed after the loop, because removing from
        // mTextList inside its own foreach would throw.
        List<TextIndicator> removeList = new List<TextIndicator>();
        foreach (TextIndicator text in mTextList)
        {
            text.Update(Time.deltaTime);
            if (text.IsOutOfTime())
            {
                removeList.Add(text);
            }
        }
        foreach(TextIndicator rText in removeList)
        {
            mTextList.Remove(rText);
            Destroy(rText.GetTextObj());
        }
    }

    public void AddTextIndicator(string font_name, 
        string text, float lifeTime, 
        float blurTime, Vector3 startPos, Vector3 offsetMove, float scaleFactor = 1.0f)
    {
        GameObject textObj = Singleton<FontSpriteManager>.instance.GetImage(font_name, text);
        // startPos is added to the position GetImage gave the object, not assigned over it.
        textObj.transform.position = textObj.transform.position + startPos;
        textObj.transform.localScale = new Vector3(scaleFactor, scaleFactor, 1.0f);
        mTextList.Add(new TextIndicator(textObj, lifeTime, blurTime, offsetMove));
    }
}

public class TextIndicator
{
    GameObject mTextObj;
    float mLifeTime;
    float mBlurTime;
    Vector3 mOffsetMove;

    float mTimer;
    bool mIsStartBlur;

    public TextIndicator(GameObject textObj, float lifeTime, float blurTime, Vector3 offsetMove)
    {
        mTextObj = textObj;
        mLifeTime = lifeTime;
        mBlurTime = blurTime;
        mOffsetMove = offsetMove;
        mTimer = 0;
    }

    public void Update(float dt)
    {
        mTimer += dt;
        // offsetMove is a velocity per second; scaling by dt keeps the drift independent of frame
        // rate.
        mTextObj.transform.position += dt * mOffsetMove;

        // Fading starts once lifeTime - blurTime seconds have passed, and the flag stays set from
        // then on.
        if (mIsStartBlur == false && mTimer >= mLifeTime - mBlurTime)
        {
            mIsStartBlur = true;
        }

        if (mIsStartBlur)
        {
            foreach (SpriteRenderer spriteRenderer in mTextObj.GetComponentsInChildren<SpriteRenderer>())
            {
                Color nc = spriteRenderer.color;
                // Alpha falls linearly to zero at lifeTime; e.g. lifeTime 2 and blurTime 0.5 give
                // alpha 1 at 1.5 s, 0.5 at 1.75 s and 0 at 2 s.
                nc.a = (mLifeTime - mTimer) / mBlurTime;
                spriteRenderer.color = nc;
            }
            
        }
    }

    public bool IsOutOfTime()
    {
        return mTimer >= mLifeTime;
    }

    public GameObject GetTextObj()
    {
        return mTextObj;
    }
}
