using UnityEngine;
using Spine.Unity;
using TapOrcUtility;
using GFramework;

/// <summary>
/// The enemy on the field: its HP, the gold it drops, and its idle, hit and die animations. The
/// manager makes it from a prefab and sets it up through Init.
/// </summary>
public class Enemy : MonoBehaviour
{
	string mIdleAnimation = "idle";
	string mHitAnimation = "hit";
	string mDieAnimation = "die";

	SkeletonAnimation mSkeletonAnimation;

	string mName;
	TapOrcNumber mMaxHP;
	TapOrcNumber mCurHP;
	TapOrcNumber mGold;
	bool mIsDie;

	public string Name { get { return mName; } }
	public TapOrcNumber MaxHP { get { return mMaxHP; } }
	public TapOrcNumber CurHP { get { return mCurHP; } }
	public TapOrcNumber Gold { get { return mGold; } }

	/// <summary>
	/// curHP may be below maxHP, as for a dungeon boss that kept its damage from an earlier fight.
	/// </summary>
	public void Init(string enemyName, TapOrcNumber maxHP, TapOrcNumber curHP, TapOrcNumber gold)
	{
		mName = enemyName;
		mMaxHP = maxHP;
		mCurHP = curHP;
		mGold = gold;
		mSkeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
		mSkeletonAnimation.state.Complete += OnCompleteAni;
		mSkeletonAnimation.state.SetAnimation(0, mIdleAnimation, true);
	}

	/// <summary>
	/// False from the killing blow on, while the die animation plays.
	/// </summary>
	public bool CanAttacked()
	{
		return !mIsDie;
	}

	/// <summary>
	/// byTap is true for the main character's hits, which play the hit animation; heroes' hits
	/// don't. Hits on a dying enemy are ignored.
	/// </summary>
	public void Attacked(TapOrcNumber dmg, bool byTap)
	{
		if (mIsDie)
			return;

		mCurHP -= dmg;
		if (mCurHP <= 0)
		{
			mCurHP = 0;
			mIsDie = true;
			mSkeletonAnimation.state.SetAnimation(0, mDieAnimation, false);
			SingletonMono<EnemyManager>.instance.OnEnemyDie(this);
		}
		else
		{
			if (byTap)
			{
				mSkeletonAnimation.state.SetAnimation(0, mHitAnimation, false);
			}
			SingletonMono<EnemyManager>.instance.RefreshHPUI();
		}
	}

	/// <summary>
	/// After a hit the enemy goes back to idle; after the die animation the manager brings the next
	/// enemy.
	/// </summary>
	void OnCompleteAni(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (mIsDie)
		{
			SingletonMono<EnemyManager>.instance.OnEnemyDisappear(this);
		}
		else
		{
			mSkeletonAnimation.state.SetAnimation(0, mIdleAnimation, true);
		}
	}
}
