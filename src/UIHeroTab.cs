/*
 * Builds the hero tab's rows. Init instantiates one UIHeroElement per HeroController in
 * HeroManager.HeroesList under the scroll view content, assigns it to the hero's UITabElement and
 * calls the hero's InitUI.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIHeroTab : MonoBehaviour
{
	public GameObject mScrollViewContent;
	public GameObject mUIHeroElePrefab;
	public Button mCloseBtn;
	public Text mCurHeroDPSTxt;
	public Text mCurGoldTxt;
	public GameObject mNewIcon;
	public UIHeroWeaponElement mUIHeroWeaponElement;
    public UIHeroElementSpecial mUIHeroSummonByPet;
	public void Init()
	{
		List<HeroController> heroList = Singleton<HeroManager>.instance.HeroesList;
		foreach (HeroController h in heroList)
		{
			UIHeroElement uiH = GameObject.Instantiate(mUIHeroElePrefab).GetComponent<UIHeroElement>();
			uiH.gameObject.transform.SetParent(mScrollViewContent.transform, false);
			// Rows start inactive; nothing in this method shows them.
			uiH.gameObject.SetActive(false);
			// Assigned before InitUI so the hero already has its row when it initializes.
			h.UITabElement = uiH;
			h.InitUI();
		}
	}
}
