// Stand-in for DOTween (DG.Tweening): tweens, their callbacks and the runner that advances them over simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Ignore,
		Full3D,
		TopDown2D,
		Sidescroller2D
	}

	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float elapsed;
		internal bool started;
		internal bool active = true;
		internal TweenCallback onComplete;
		internal Action startup;
		internal Action<float> apply;
		internal Func<float, float> ease = OutQuad;

		// DOTween's default ease.
		internal static float OutQuad(float t)
		{
			return -t * (t - 2f);
		}

		internal static float Linear(float t)
		{
			return t;
		}
	}

	public class Tweener : Tween
	{
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenRunner runner;

		public static void Init()
		{
			EnsureRunner();
		}

		public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 start = Vector3.zero;
			var t = new Tweener();
			t.startup = () => start = getter();
			t.apply = f =>
			{
				// Swings along the direction vibrato times, dying out linearly; backward swings are scaled by elasticity.
				float s = Mathf.Sin(f * vibrato * Mathf.PI);
				if (s < 0f) s *= elasticity;
				setter(start + direction * (s * (1f - f)));
			};
			t.ease = Tween.Linear;
			return Add(t, null, duration);
		}

		internal static T Add<T>(T t, object target, float duration) where T : Tween
		{
			EnsureRunner();
			t.target = target;
			t.duration = duration;
			tweens.Add(t);
			return t;
		}

		internal static int Kill(object target)
		{
			int n = 0;
			foreach (var t in tweens)
			{
				if (t.active && ReferenceEquals(t.target, target))
				{
					t.active = false;
					n++;
				}
			}
			tweens.RemoveAll(t => !t.active);
			return n;
		}

		static void EnsureRunner()
		{
			if (runner == null)
			{
				// A new game (the old runner was destroyed): the old game's tweens go with it.
				tweens.Clear();
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
		}

		internal static void Step(float deltaTime)
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.active) continue;
				if (t.target is UnityEngine.Object o && o == null)
				{
					// The target was destroyed: the tween dies quietly, as in DOTween's safe mode.
					t.active = false;
					continue;
				}
				if (!t.started)
				{
					t.started = true;
					t.startup?.Invoke();
				}
				t.elapsed += deltaTime;
				float f = t.duration <= 0f ? 1f : Mathf.Min(1f, t.elapsed / t.duration);
				t.apply(t.ease(f));
				if (f >= 1f)
				{
					t.active = false;
					tweens.Remove(t);
					t.onComplete?.Invoke();
				}
			}
			tweens.RemoveAll(t => !t.active);
		}
	}

	/// <summary>The hidden object whose Update advances every tween by the frame time.</summary>
	public class DOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			DOTween.Step(Time.deltaTime);
		}
	}
}
