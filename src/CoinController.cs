/*
 * Controls one gold coin from its pool. A dropped coin becomes collectable when it lands and is
 * collected on tap, or by itself after 1 to 1.5 seconds. It then flies along a DOTween path to the
 * gold counter and pays out. Coins with mAutoTween set skip landing and fly from mStartPos to
 * mTargetPos through a random midpoint once Init is called. OnSpawned resets the touch state when
 * the pool reuses a coin.
 */
using UnityEngine;
using DG.Tweening;
using TapOrcUtility;
using GFramework;

public class CoinController : MonoBehaviour {
	public Vector3 mStartPos;
	public Vector3 mTargetPos;
	TapOrcNumber mBaseGold;
	/// <summary>
	/// The prestige count when the coin was made, compared in OnDoneTween.
	/// </summary>
	int mCheckNumber;
	bool mCanTouch = false;
	bool mHaveTouched;
	public bool mAutoTween = false;
	float mAutoTouchTimer = 0;
	public TapOrcNumber BaseGold{
		get{return mBaseGold;}
		set{mBaseGold = value;}
	}
	public int CheckNumber{
		get{return mCheckNumber;}
		set{mCheckNumber = value;}
	}
	public void OnTouch(){
		// Ignored before landing and after the first touch, so a coin pays out at most once.
		if(!mCanTouch || mHaveTouched) return;
		
		mHaveTouched = true;
		float xPos = Random.Range(1f,3.1f);
		// The arc's high point is placed on the opposite side of the screen from the coin.
		if(transform.position.x > 0) xPos = -xPos;
		Vector3[] path = new Vector3[]{this.gameObject.transform.position,
									new Vector3(xPos,4.6f,this.gameObject.transform.position.z),
									SingletonMono<GoldManager>.instance.mCoinTarget.transform.position
			};
		gameObject.transform.DOPath(path,1.5f,DG.Tweening.PathType.Linear).OnComplete(OnDoneTween);
		
		SingletonMono<TextIndicatorMgr>.instance.AddTextIndicator("gold_font","+" + mBaseGold.ToString(),0.7f,0.3f,this.gameObject.transform.position,new Vector3(0,2,0),1f);
		SingletonMono<TOSoundManager>.instance.PlaySFX("CollectCoin",false);
	}
	
	void OnDoneTween(){
	
		// Gold is added only if no prestige happened during the flight. The coin always returns to
		// the "GOLD" pool either way.
		if(mCheckNumber == SingletonMono<Gameplay>.instance.NumPrestige){
			SingletonMono<GoldManager>.instance.AddGold(mBaseGold);
		}
		PoolManager.Pools["GOLD"].Despawn(this.gameObject.transform);
		
	}
	void OnCollisionEnter2D(Collision2D col){
		if(mAutoTween) return;
		mCanTouch = true;
		// Starts the auto-collect countdown that Update runs down.
		mAutoTouchTimer = Random.Range(1,1.5f);
	}
	
	void Update(){
		if(mCanTouch && !mHaveTouched){
			mAutoTouchTimer -= Time.deltaTime;
			if(mAutoTouchTimer < 0) OnTouch();
		}
	}
	
	public void OnSpawned(){
		transform.position = Vector3.zero;
		mCanTouch = false;
		mHaveTouched = false;
	}
	
	public void Init(){
		if(mAutoTween){
			gameObject.transform.position = mStartPos;
			Vector3 mid = gameObject.transform.position + new Vector3(Random.Range(-3f,3f),Random.Range(-3f,3f),0);
			Vector3[] path = new Vector3[]{gameObject.transform.position,mid,mTargetPos};
			gameObject.transform.DOPath(path,1.5f,DG.Tweening.PathType.Linear).OnComplete(OnDoneTween);
		}
	}
}
