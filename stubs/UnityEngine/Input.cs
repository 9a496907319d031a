// Stand-in for UnityEngine.Input: touches from Input.Tap, keys from Input.PressKey, each for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> nextTouches = new List<Touch>();
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];
		static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

		/// <summary>A touch begins at this screen point in the next frame (fingerId 0, phase Began).</summary>
		public static void Tap(Vector2 screenPos) =>
			nextTouches.Add(new Touch { fingerId = 0, position = screenPos, phase = TouchPhase.Began });

		/// <summary>GetKeyDown(k) is true in the next frame.</summary>
		public static void PressKey(KeyCode k) => nextKeys.Add(k);

		internal static void BeginFrame()
		{
			frameTouches = nextTouches.ToArray();
			nextTouches.Clear();
			frameKeys.Clear();
			frameKeys.UnionWith(nextKeys);
			nextKeys.Clear();
		}

		internal static void EndFrame()
		{
			frameTouches = new Touch[0];
			frameKeys.Clear();
		}

		internal static void Clear()
		{
			nextTouches.Clear();
			nextKeys.Clear();
			EndFrame();
		}

		public static Touch[] touches => (Touch[])frameTouches.Clone();
		public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
	}
}
