/*
 * Makes the Image on this object pulse forever. It fades to endValueIn, then back to endValueOut,
 * with each tween's completion starting the next, for as long as the Image exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FakeIcon : MonoBehaviour {
	private Image img;
	public float endValueIn = 0.5f;
	public float endValueOut = 1f;
	public float duration = 0.5f;
  // Use this for initialization
  void Start () {
    DOTween.Init();
		img = GetComponent<Image>();
		if(img != null)
		{
			img.DOFade(endValueIn, duration)
			.OnComplete(CompleteFakeOut);
		}
  }
	
	void CompleteFakeIn()
	{
		if(img != null)
		{
			img.DOFade(endValueIn, duration)
			.OnComplete(CompleteFakeOut);
		}
	}
	
	void CompleteFakeOut()
	{
		if(img != null)
		{
			img.DOFade(endValueOut, duration)
			.OnComplete(CompleteFakeIn);
		}
	}
}
