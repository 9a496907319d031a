/*
 * Holds the references for one pet skill button: icon, button, cooldown slider and auto text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSkillBtn : MonoBehaviour {
  public Image    mSkillBtnImage;

  public Button   mSkillBtn;
  public Slider   mCooldownSlider;
  public Text mAutoTxt;
}
