/*
 * Sets the labels of the diamond shop packages. Start fills each amount and description text from
 * ConfigManager's diamond config, matching array index to config index, unless the veteran event
 * was already switched on. EnableEventVeteran shows the veteran sprite on every event icon,
 * replaces each description with the veteran text and marks each amount as doubled.
 * DisableEventVeteran hides all event icons, then shows only the most-popular badge on icon 3 and
 * the best-value badge on icon 5, and restores the plain config texts.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;
using TapOrcUtility;

public class UIDiamondTab : MonoBehaviour
{
    public Button mCloseBtn;
    public Text txtDiamondTab;
    public Text[] ListTextDiamond;
    public Text[] ListTextDesDiamond;
    public Image mNewIcon;
    public Image[] mIconEvent;
    public Sprite SpriteMostPopular;
    public Sprite SpriteBestValue;
    public Sprite SpriteVeteran;
    /// <summary>
    /// Read only in Start, so enabling the event before Start keeps the event texts from being
    /// overwritten.
    /// </summary>
    bool isEventVeteran;
    void Start()
    {
        if (isEventVeteran == false)
        {
            for (int i = 0; i < ListTextDiamond.Length; i++)
            {
                // Text i shows config entry i, so the config needs at least as many entries as
                // each text array.
                ListTextDiamond[i].text = Singleton<ConfigManager>.instance.configDiamonds.GetConfigDiamonds(i).Diamonds + " Diamonds";
            }
            for (int j = 0; j < ListTextDesDiamond.Length; j++)
            {
                ListTextDesDiamond[j].text = Singleton<ConfigManager>.instance.configDiamonds.GetConfigDiamonds(j).Description + "";
            }
        }

        
    }

    public void EnableEventVeteran()
    {
        isEventVeteran = true;
        foreach (Image i in mIconEvent)
        {
            i.gameObject.SetActive(true);
            i.sprite = SpriteVeteran;
        }
        for (int j = 0; j < ListTextDesDiamond.Length; j++)
        {
            ListTextDesDiamond[j].text = "Veteran Day: X2 diamonds received";
        }
        for (int i = 0; i < ListTextDiamond.Length; i++)
        {
            // Only the label changes here. IAPPackageInfo.ClaimRewards doubles the diamonds bought.
            ListTextDiamond[i].text = Singleton<ConfigManager>.instance.configDiamonds.GetConfigDiamonds(i).Diamonds + " Diamonds x2";
        }
    }

    public void DisableEventVeteran()
    {
        isEventVeteran = false;
        foreach (Image i in mIconEvent)
        {
            i.gameObject.SetActive(false);
            i.sprite = SpriteVeteran;
        }
        // Fixed badge slots: mIconEvent must hold at least six icons.
        mIconEvent[3].gameObject.SetActive(true);
        mIconEvent[3].sprite = SpriteMostPopular;
        mIconEvent[5].gameObject.SetActive(true);
        mIconEvent[5].sprite = SpriteBestValue;
        for (int j = 0; j < ListTextDesDiamond.Length; j++)
        {
            ListTextDesDiamond[j].text = Singleton<ConfigManager>.instance.configDiamonds.GetConfigDiamonds(j).Description + "";
        }
        for (int i = 0; i < ListTextDiamond.Length; i++)
        {
            ListTextDiamond[i].text = Singleton<ConfigManager>.instance.configDiamonds.GetConfigDiamonds(i).Diamonds + " Diamonds";
        }

    }

}
