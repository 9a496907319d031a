/*
 * Treasure chest that opens on its first 2D collision: it swaps to the open sprite unless the
 * Halloween sprite is in use, asks FairyManager for a random reward at its position, and destroys
 * itself one second later.
 */
using UnityEngine;
using GFramework;

public class TreasureController : MonoBehaviour {
	public Sprite mOpenTreasureSpr;
    public Sprite mHalloweenSpr;

	private float mTimer;
    private bool mIsHalloweenEvent;

    /// <summary>
    /// Write-only; setting it true switches to the Halloween sprite, which OnCollisionEnter2D then
    /// keeps instead of the open sprite.
    /// </summary>
    public bool IsHalloweenEvent {
        set {
            mIsHalloweenEvent = value;
            if (mIsHalloweenEvent) {
                gameObject.GetComponent<SpriteRenderer>().sprite = mHalloweenSpr;
            }
        }
    }

	void Update() {
		if (mTimer > 0) {
			mTimer -= Time.deltaTime;
			if (mTimer <= 0) {
                GameObject.Destroy (gameObject);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		// Only the first landing opens the treasure and pays.
		if (mTimer > 0)
			return;
        if (!mIsHalloweenEvent) {
            gameObject.GetComponent<SpriteRenderer>().sprite = mOpenTreasureSpr;
        }
		mTimer = 1;
		SingletonMono<FairyManager>.instance.GetRandomReward (gameObject.transform.position);
	}
}
