/*
 * Shows each hero's weapon and level, plus the full-set weapon bonus. Init sets the sprites, binds
 * each hero button to that hero's OnRowBtn, and marks any remaining slots as coming soon. Each
 * enable pushes the popup on the stack, then Refresh re-reads the levels and the bonus.
 */
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopUpWeaponsHeroes : PopupBase
{
    public void Init()
    {
        for (int i = 0; i < HeroManager.NUM_HEROES; i++)
        {
            mWeaponsImage[i].sprite = Singleton<HeroManager>.instance.GetHero(i).Weapon.WeaponSprite;
            mWeaponsLevel[i].text = Singleton<HeroManager>.instance.GetHero(i).Weapon.WeaponLevel.ToString();
            mHeroesBtn[i].onClick.RemoveAllListeners();
            // The controller is held in a local per iteration, so each listener calls its own
            // hero.
            HeroController heroController = Singleton<HeroManager>.instance.GetHero(i);
            mHeroesBtn[i].onClick.AddListener(() =>
            {
                heroController.OnRowBtn();
            });
        }

        // Slots beyond NUM_HEROES get the coming-soon sprite and no level text.
        for (int i = HeroManager.NUM_HEROES; i < mWeaponsImage.Length; i++)
        {
            mWeaponsImage[i].sprite = Resources.Load<Sprite>("UIImage/HeroWeapon/Weapon_Coming");
            mWeaponsLevel[i].gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
        Refresh();
    }
    

    public void Refresh()
    {
        for (int i = 0; i < HeroManager.NUM_HEROES; i++)
        {
            mWeaponsLevel[i].text = Singleton<HeroManager>.instance.GetHero(i).Weapon.WeaponLevel.ToString();
        }

        int level = Singleton<HeroManager>.instance.GetFullSetWeaponLevel();
        mCurrentFullSetLevelTxt.text = level.ToString();
        mNextFullSetLevelTxt.text = (level + 1).ToString();

        // The bonus grows tenfold per full-set level: level 2 gives 100, shown as 10000% now and
        // 100000% for the next level.
        long incr = (long)Mathf.Pow(10, level);
        mCurrentIncrDmgTxt.text = "All hero + " + (incr * 100).ToString() + "% Damage";
        mNextIncrDmgTxt.text = "All hero + " + (incr * 10 * 100).ToString() + "% Damage";
    }


    public Image[]     mWeaponsImage;
    public Button[]    mHeroesBtn;
    public Text[]      mWeaponsLevel;
    
    public Text mCurrentFullSetLevelTxt;
    public Text     mNextFullSetLevelTxt;
    public Text mCurrentIncrDmgTxt;
    public Text     mNextIncrDmgTxt;
};
