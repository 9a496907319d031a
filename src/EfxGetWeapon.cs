/*
 * Weapon-gain effect; an animation event calls OnDoneAnimation to destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EfxGetWeapon : MonoBehaviour {
  public Image mWeaponImage;

  public void OnDoneAnimation () {
    Destroy (gameObject);
  }
}
