// Stand-in for spine-unity's SkeletonAnimation component (global namespace, as the scripts name it).
using System;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public float timeScale = 1f;
	[NonSerialized] public Spine.AnimationState state;
	[NonSerialized] public Spine.Skeleton skeleton;

	void Awake()
	{
		state = new Spine.AnimationState();
		skeleton = new Spine.Skeleton();
	}

	void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}
