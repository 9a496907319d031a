/*
 * Holds the references for one main-character skill button: icon, button, cooldown and duration
 * sliders, and timer text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MCSkillBtn : MonoBehaviour {
  public Image    mSkillBtnImage;

  public Button   mSkillBtn;
  public Slider   mCooldownSlider;
  public Slider   mDurationSlider;
  public Text     mTimerTxt;
}
