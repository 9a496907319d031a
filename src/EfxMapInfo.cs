/*
 * Map-name banner; an animation event calls OnDoneAnimation to destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EfxMapInfo : MonoBehaviour {
  public Text mMapNameTxt;

  public void OnDoneAnimation () {
    Destroy (gameObject);
  }
}
