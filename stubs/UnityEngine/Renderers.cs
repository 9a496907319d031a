// Stand-in for Unity's rendering, animation and audio parts: plain data holders (nothing is drawn or played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object { }

	public class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's size scaled by the object's scale, around its position.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 size = sprite != null ? Vector3.Scale(sprite.bounds.size, transform.lossyScale) : Vector3.zero;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	/// <summary>The controller asset is missing: the animator stays in its entry state "idle" and keeps the parameters set.</summary>
	public class Animator : Behaviour
	{
		[NonSerialized] readonly float stateStart = Time.time;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo("idle", (Time.time - stateStart) / AnimatorStateInfo.Length);

		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
	}

	public struct AnimatorStateInfo
	{
		internal const float Length = 1f;
		readonly string stateName;
		public AnimatorStateInfo(string name, float normalizedTime) { stateName = name; this.normalizedTime = normalizedTime; }
		public float normalizedTime { get; }
		public bool IsName(string name) => stateName == name;
	}

	/// <summary>Alive from Play (or from creation, as it plays on awake) for its duration.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		[NonSerialized] bool playing = true;
		[NonSerialized] float playStart = Time.time;

		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) { p.playing = true; p.playStart = Time.time; }
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false;
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				if (p.playing && Time.time - p.playStart < p.duration) return true;
			return false;
		}
	}

	public class AudioClip : Object { }

	public class GUIStyle { }

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
