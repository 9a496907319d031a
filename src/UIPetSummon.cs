/*
 * Egg count texts and the row button that UIPetTab binds to the summon popup.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIPetSummon : MonoBehaviour
{
	public Text mNumNormalEggTxt;
	public Text mNumLegendEggTxt;
	public Button mRowBtn;
}
