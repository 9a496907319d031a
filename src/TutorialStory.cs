/*
 * Ends the tutorial by showing Gameplay's fade image, fading it out over half a second and then
 * destroying it, starting a new map, and destroying this tutorial object right away.
 */
using UnityEngine;
using DG.Tweening;
using GFramework;

using UnityEngine.UI;

public class TutorialStory : MonoBehaviour {
    public void OnDoneTutorial() {
		var mImage = SingletonMono<Gameplay>.instance.mBGFadeTutorial;
		mImage.gameObject.SetActive(true);
        mImage.DOFade(0, 0.5f).OnComplete(DestroyBG);
		SingletonMono<Gameplay>.instance.GoToNewMap(false);
        Destroy(gameObject);
    }

	private void DestroyBG() {
		Destroy(SingletonMono<Gameplay>.instance.mBGFadeTutorial.gameObject);
	}
}
