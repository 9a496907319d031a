// Stand-in for UnityEngine.Time (simulated, a fixed step of Engine.FrameTime) and Debug (to standard error).
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		static float unscaledTime;
		internal static float levelStart;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unlike Unity, where this follows the wall clock, it advances only by Engine.FrameTime
		/// for each simulated frame and ignores timeScale.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad => time - levelStart;

		public static float timeScale
		{
			get => scale;
			set => scale = Math.Max(0f, value);
		}

		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * scale;
			time += deltaTime;
			unscaledTime += Engine.FrameTime;
		}

		internal static void Reset()
		{
			scale = 1f;
			time = deltaTime = unscaledTime = levelStart = 0f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
	}
}
