/*
 * Level-up effect that destroys itself once mTimer counts down to zero.
 */
using UnityEngine;

public class EfxLevelUp : MonoBehaviour {
  public float mTimer;

  void Update () {
    mTimer -= Time.deltaTime;
    if (mTimer <= 0f)
      Destroy (gameObject);
  }
}
