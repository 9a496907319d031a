/*
 * OnRowBtn opens the heroes' weapons popup by activating it through PopupManager.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIHeroWeaponElement : MonoBehaviour
{

	public void OnRowBtn()
	{
		SingletonMono<PopupManager>.instance.mPopUpWeaponsHeroes.gameObject.SetActive(true);
	}
}
