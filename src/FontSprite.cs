/*
 * Builds text out of sprite images: Init loads the sprites for a font and keys each one by the
 * first character of its name, and GetImage lays one SpriteRenderer per known character side by
 * side under a new parent, then shifts the parent to the requested alignment.
 */
using UnityEngine;
using System.Collections.Generic;

public class FontSprite
{

    public enum eFontSpriteAlignment
    {
        FSA_CENTER,
        FSA_LEFT,
        FSA_RIGHT
    }

    Dictionary<char, Sprite> m_Sprites = new Dictionary<char, Sprite>();

    public void Init(string name)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>("FontSprite/" + name);
        for (int i = 0; i < sprites.Length; ++i)
        {
            // If two sprites share a first character, only the first one loaded is kept.
            char c = sprites[i].name[0];
            if (m_Sprites.ContainsKey(c))
                continue;

            m_Sprites.Add(c, sprites[i]);
        }
    }

    public GameObject GetImage(string text, eFontSpriteAlignment alignment = eFontSpriteAlignment.FSA_CENTER)
    {
        GameObject parentGameObject = new GameObject();

        float beginX = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];

            // A '.' is drawn with the ',' sprite. Characters with no sprite are skipped and take
            // no space.
            if (c == '.')
                c = ',';

            if (!m_Sprites.ContainsKey(c))
                continue;

            SpriteRenderer spriteRenderer = new GameObject().AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = m_Sprites[c];

            spriteRenderer.transform.SetParent(parentGameObject.transform, false);
            // Each glyph is centred at the running left edge plus half its width. The parent still
            // sits at the origin here, so world and local positions match. For "12" with glyphs
            // 0.5 wide, the centres are at 0.25 and 0.75, and beginX ends at 1.0.
            spriteRenderer.transform.position = new Vector3(beginX + spriteRenderer.bounds.size.x / 2, 0, 0);
            beginX += spriteRenderer.bounds.size.x;
        }

        switch (alignment)
        {
            case eFontSpriteAlignment.FSA_CENTER:
                {
                    // Moves the parent left by half the total width. For the 1.0-wide example
                    // above, it moves to -0.5, so the text spans -0.5 to 0.5.
                    parentGameObject.transform.position = new Vector3(-beginX / 2, 0, 0);
                }
                break;
            case eFontSpriteAlignment.FSA_RIGHT:
                {
                    parentGameObject.transform.position = new Vector3(-beginX, 0, 0);
                }
                break;
            case eFontSpriteAlignment.FSA_LEFT:
                {
                    // DO NOTHING
                }
                break;
            default:
                break;
        }

        return parentGameObject;
    }
}
