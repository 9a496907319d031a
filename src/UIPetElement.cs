/*
 * Widgets of one pet row: avatar, name, description, skill icons, equip button with label and
 * checked marker; made by UIPetTab.AddPetElement.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;

public class UIPetElement : MonoBehaviour
{
	public Image mAvatarImage;
	public Button mRowBtn;
	public Button mEquipmentBtn;
	public Text mNameTxt;
	public Text mDescriptionTxt;
	public Image[] mSkillImage;
	public GameObject mCheckedImage;
	public Text mEqipBtnTxt;
}
