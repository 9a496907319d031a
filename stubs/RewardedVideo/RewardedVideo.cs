// Stand-in for the rewarded-video network's SDK: one video is always ready; showing it reports
// "watched to the end" after a few simulated seconds.
using System;
using System.Collections;
using UnityEngine;

public static class RewardedVideo
{
	private const float VideoSeconds = 5f;

	private static Runner sRunner;

	public static bool IsReady()
	{
		return sRunner == null || !sRunner.mPlaying;
	}

	/// <summary>
	/// Plays the video; onClosed gets true when it was watched to the end.
	/// </summary>
	public static void Show(Action<bool> onClosed)
	{
		if (sRunner == null)
		{
			GameObject go = new GameObject("RewardedVideoRunner");
			UnityEngine.Object.DontDestroyOnLoad(go);
			sRunner = go.AddComponent<Runner>();
		}
		sRunner.StartCoroutine(sRunner.Play(onClosed));
	}

	private class Runner : MonoBehaviour
	{
		public bool mPlaying;

		public IEnumerator Play(Action<bool> onClosed)
		{
			mPlaying = true;
			yield return new WaitForSeconds(VideoSeconds);
			mPlaying = false;
			onClosed(true);
		}
	}
}
