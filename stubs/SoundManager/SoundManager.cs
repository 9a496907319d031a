// Stand-in for the sound plug-in that TOSoundManager calls (SoundManager, SoundConnection): volumes and mutes are kept, nothing is played.
using UnityEngine;

public delegate void SongCallBack();

public class SoundConnection
{
}

public static class SoundManager
{
	public enum PlayMethod
	{
		ContinuousPlayThrough
	}

	static float volumeMusic = 1f;
	static float volumeSFX = 1f;
	static bool mutedMusic;
	static bool mutedSFX;

	public static SoundConnection CreateSoundConnection(string lvl, PlayMethod method, params AudioClip[] audioList)
	{
		return new SoundConnection();
	}

	/// <summary>
	/// The plug-in runs runOnEndFunction when the clip ends, but this stub plays nothing and never
	/// calls it.
	/// </summary>
	public static void Play(AudioClip clip2play, bool loop = false, SongCallBack runOnEndFunction = null)
	{
	}

	public static void PlaySFX(string clipName, bool looping = false, float delay = 0f)
	{
	}

	public static void MuteMusic(bool toggle)
	{
		mutedMusic = toggle;
	}

	public static void MuteSFX(bool toggle)
	{
		mutedSFX = toggle;
	}

	public static void SetVolumeMusic(float setVolume)
	{
		volumeMusic = setVolume;
	}

	public static void SetVolumeSFX(float setVolume)
	{
		volumeSFX = setVolume;
	}
}
