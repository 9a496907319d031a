/*
 * Icon, name, description and cooldown texts for a pet skill shown in a popup.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class UIPetSkillOnPopup : MonoBehaviour
{
	public Image mSkillAvatarImage;
	public Text mSkillNameTxt;
	public Text mSkillDescriptionTxt;
	public Text mSkillCooldownTxt;
}
