/*
 * Keeps one FontSprite per font name in a singleton, loading it on request and building text
 * images with the default centre alignment.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FontSpriteManager : GFramework.Singleton<FontSpriteManager>
{

    Dictionary<string, FontSprite> mFonts = new Dictionary<string, FontSprite>();

    public void LoadFont(string name)
    {
        FontSprite font = new FontSprite();
        font.Init(name);

        // Loading an existing name again replaces the earlier font.
        mFonts[name] = font;
    }

    public GameObject GetImage(string fontName, string text)
    {
        // An unloaded font name gives null instead of an image.
        if (!mFonts.ContainsKey(fontName))
            return null;

        return mFonts[fontName].GetImage(text);
    }
}
