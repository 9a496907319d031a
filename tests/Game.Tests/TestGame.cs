using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does (example's Scenes on the Unity stand-in), on a fresh save
/// folder, and plays typed commands through the stand-in's player.
/// </summary>
public static class TestGame
{
	/// <summary>A fresh world and fresh game singletons on the given (or a new empty) save folder.</summary>
	public static string Start(string saveDir = null)
	{
		saveDir = saveDir ?? Directory.CreateTempSubdirectory("game-save").FullName;
		Engine.SaveFolder = saveDir;
		Engine.ServerAddress = null;
		Engine.Reset();
		foreach (Type t in typeof(Gameplay).Assembly.GetTypes())
		{
			Type b = t.BaseType;
			if (b != null && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(GFramework.Singleton<>))
			{
				b.GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			}
		}
		Scenes.Start();
		Engine.Run(1f);
		return saveDir;
	}

	/// <summary>Plays the commands, one a line, and returns what the player printed.</summary>
	public static string Play(string commands)
	{
		StringWriter output = new StringWriter();
		Player.Run(new StringReader(commands.Replace(';', '\n')), output);
		return output.ToString();
	}

	/// <summary>A fresh game past the first-run story, at map 1's first enemy.</summary>
	public static string StartPastTutorial()
	{
		string dir = Start();
		Play("press TutorialStory.OnDoneTutorial;wait 1");
		return dir;
	}

	/// <summary>A fresh game past the story, with the changelog and the day's calendar closed.</summary>
	public static string StartPlaying()
	{
		string dir = StartPastTutorial();
		Play("key escape;key escape");
		return dir;
	}

	/// <summary>Advances the map as a killed boss does, up to the given one.</summary>
	public static void ToMap(int map)
	{
		while (GFramework.SingletonMono<Gameplay>.instance.Map < map)
		{
			Play("press Gameplay.GoToNewMap");
		}
	}

	/// <summary>Quits, lets the save say what the test needs, and starts again on it.</summary>
	public static void Restart(string dir, Action editSave = null)
	{
		Play("quit");
		if (editSave != null)
		{
			editSave();
			PlayerPrefs.Save();
		}
		Start(dir);
	}

	/// <summary>Runs the action as on a device set to that culture, then sets the test's back.</summary>
	public static void InCulture(string name, Action run)
	{
		CultureInfo device = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try
		{
			run();
		}
		finally
		{
			CultureInfo.CurrentCulture = device;
		}
	}

	/// <summary>The tap command on the screen point of a world position.</summary>
	public static string TapAt(Vector3 world)
	{
		Camera cam = Camera.main;
		float unit = cam.orthographicSize / (Screen.height / 2f);
		int x = (int)(Screen.width / 2f + (world.x - cam.transform.position.x) / unit);
		int y = (int)(Screen.height / 2f + (world.y - cam.transform.position.y) / unit);
		Assert.InRange(y, 0, Screen.height);
		return "tap " + x + " " + y;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
