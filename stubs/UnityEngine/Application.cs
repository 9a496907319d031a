// Stand-in for UnityEngine.Application, Screen and SystemInfo: a portrait Android phone on this machine.
using System;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{

		/// <summary>Reachable when a game server is set (Engine.ServerAddress), as every web request goes there.</summary>
		public static NetworkReachability internetReachability =>
			Engine.ServerAddress != null ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

		public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadSceneAsync(name);

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		/// <summary>Ends the game as Engine.Quit does (OnApplicationQuit, save); quitRequested tells the player loop to stop.</summary>
		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			Engine.Quit();
		}

		internal static bool quitRequested;
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		/// <summary>A stable id for this save: made once and kept in PlayerPrefs.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				const string key = "__deviceUniqueIdentifier";
				if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, Guid.NewGuid().ToString("N"));
				return PlayerPrefs.GetString(key);
			}
		}
	}
}
