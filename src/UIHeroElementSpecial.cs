/*
 * Current DPS and duration texts of the hero tab's pet-summoned entry.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIHeroElementSpecial : MonoBehaviour
{
	public Text mCurrentDPS;
	public Text mDurationTxt;
}
