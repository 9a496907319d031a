// Stand-in for the sound plug-in that TOSoundManager calls (SoundManager, SoundConnection): volumes and mutes are kept, nothing is played.
using UnityEngine;

public delegate void SongCallBack();

public class SoundConnection
{
	public string level;
	public SoundManager.PlayMethod playMethod;
	public AudioClip[] soundsToPlay;

	public SoundConnection(string lvl, SoundManager.PlayMethod method, params AudioClip[] audioList)
	{
		level = lvl;
		playMethod = method;
		soundsToPlay = audioList;
	}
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
		return new SoundConnection(lvl, method, audioList);
	}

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

	public static bool IsMusicMuted()
	{
		return mutedMusic;
	}

	public static bool IsSFXMuted()
	{
		return mutedSFX;
	}

	public static void SetVolumeMusic(float setVolume)
	{
		volumeMusic = setVolume;
	}

	public static void SetVolumeSFX(float setVolume)
	{
		volumeSFX = setVolume;
	}

	public static float GetVolumeMusic()
	{
		return volumeMusic;
	}

	public static float GetVolumeSFX()
	{
		return volumeSFX;
	}
}
