// The Unity stand-in's own engine (not part of Unity): object registry, the frame loop, scenes, prefabs, destroy queue.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Step is one frame of this fixed length, unlike Unity, whose frame time varies.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		// Scene components by exact type, in creation order (Transforms are not kept).
		static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
		// Behaviours that wait for Start, and those with Update / LateUpdate; the destroyed drop out lazily.
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static (string name, AsyncOperation op)? pendingLoad;

		/// <summary>While above 0, Awake/OnEnable are held back (scene build, Instantiate copy).</summary>
		internal static int holdDepth;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		static string saveFolder;
		public static string SaveFolder
		{
			get => saveFolder ??= Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string s && s.Length > 0 ? s : "save";
			set => saveFolder = value;
		}

		static string serverAddress;
		static bool serverRead;
		public static string ServerAddress
		{
			get
			{
				if (!serverRead) { serverAddress = Environment.GetEnvironmentVariable("GAME_SERVER"); if (serverAddress == "") serverAddress = null; serverRead = true; }
				return serverAddress;
			}
			set { serverAddress = value; serverRead = true; }
		}

		/// <summary>Extra lines printed by the player's show command.</summary>
		public static event Action<TextWriter> OnShow;

		internal static void Show(TextWriter w) => OnShow?.Invoke(w);

		// ---- registry ----

		static long serial;

		internal static void Register(GameObject go)
		{
			go.serial = ++serial;
			objects.Add(go);
		}

		internal static void Register(Component c)
		{
			c.serial = ++serial;
			if (!byType.TryGetValue(c.GetType(), out List<Component> list)) byType[c.GetType()] = list = new List<Component>();
			list.Add(c);
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			bool update = Messages.Find(mb.GetType(), "Update") != null, late = Messages.Find(mb.GetType(), "LateUpdate") != null;
			if (update) updaters.Add(mb);
			if (late) lateUpdaters.Add(mb);
			if (update || late || Messages.Find(mb.GetType(), "Start") != null) toStart.Add(mb);
			else mb.started = true;
		}

		static void Unregister(Component c)
		{
			byType[c.GetType()].Remove(c);
			if (c is MonoBehaviour mb) behaviours.Remove(mb);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && !g.isAsset) yield return g;
		}

		/// <summary>Scene objects of a type (GameObject or component, not Transform) on active objects, in creation order.</summary>
		internal static List<Object> Live(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			if (type.IsAssignableFrom(typeof(GameObject)))
				foreach (GameObject g in LiveObjects()) if (includeInactive || g.activeInHierarchy) list.Add(g);
			int kinds = 0;
			foreach (var pair in byType)
			{
				if (!type.IsAssignableFrom(pair.Key)) continue;
				kinds++;
				foreach (Component c in pair.Value)
					if (!c.destroyed && (includeInactive || c.gameObject.activeInHierarchy)) list.Add(c);
			}
			if (kinds > 1 || list.Count > 0 && list[0] is GameObject)
				list.Sort((a, b) => Serial(a).CompareTo(Serial(b)));
			return list;
		}

		static long Serial(Object o) => o is GameObject g ? g.serial : ((Component)o).serial;

		// ---- messages on activation ----

		/// <summary>Awake (once) and OnEnable for a component on an active object.</summary>
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || mb.gameObject.isAsset) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (holdDepth > 0 || go.isAsset) return;
			Propagate(go, active, true);
		}

		/// <summary>Messages to the tree whose activeInHierarchy changed; children inactive by themselves are untouched.</summary>
		static void Propagate(GameObject go, bool active, bool root = false)
		{
			if ((!root && !go.activeSelf) || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (active) Wake(mb);
				else
				{
					if (mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable");
					StopRoutines(mb);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) Propagate(t.gameObject, active);
		}

		static void StopRoutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.owner == mb) co.Stop();
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (holdDepth > 0 || mb.gameObject.isAsset) return;
			if (enabled) Wake(mb);
			else if (mb.awoken) Messages.Send(mb, "OnDisable");
		}

		/// <summary>Sends the held Awake/OnEnable to a new tree (after Instantiate).</summary>
		internal static void Activate(GameObject root)
		{
			if (root.isAsset || !root.activeInHierarchy) return;
			Propagate(root, true);
		}

		/// <summary>Sends the held Awake/OnEnable to every object made after the given serial, in creation order.</summary>
		static void ActivateSince(long first)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.serial <= first || g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.awoken) Wake(mb);
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				go.transform.parentField?.children.Remove(go.transform);
				go.transform.parentField = null;
				DestroyTree(go, go.activeInHierarchy);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform is not allowed; destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject, active && t.gameObject.activeSelf);
			objects.Remove(go);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken && active && mb.enabled) Messages.Send(mb, "OnDisable");
				if (mb.awoken) Messages.Send(mb, "OnDestroy");
				StopRoutines(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			if (!(c is Transform)) Unregister(c);
			c.destroyed = true;
		}

		// ---- scenes and prefabs ----

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(Action build)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroy && !g.isAsset) DestroyNow(g);
			long first = serial;
			holdDepth++;
			try { build(); }
			finally { holdDepth--; }
			Time.levelStart = Time.time;
			ActivateSince(first);
		}

		internal static void LoadScene(string name)
		{
			// An unknown name throws here and in LoadSceneAsync, while Unity logs an error for a
			// scene that is not in the build instead of throwing.
			if (!scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("Scene '" + name + "' is not registered (Engine.RegisterScene).");
			LoadScene(build);
		}

		/// <summary>Loads the registered scene at the start of the next frame; the operation is done after.</summary>
		internal static AsyncOperation LoadSceneAsync(string name)
		{
			if (!scenes.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' is not registered (Engine.RegisterScene).");
			var op = new AsyncOperation();
			pendingLoad = (name, op);
			return op;
		}

		public static void RegisterPrefab(string path, GameObject template) => prefabs[path] = template;

		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, false);
			MarkAsset(go);
			return go;
		}

		static void MarkAsset(GameObject g)
		{
			g.isAsset = true;
			objects.Remove(g);
			assets.Add(g);
			foreach (Component c in g.components) if (!(c is Transform)) Unregister(c);
			foreach (Transform t in g.transform.children) MarkAsset(t.gameObject);
		}

		// ---- the frame ----

		public static void Run(float seconds)
		{
			// A duration becomes a whole number of fixed frames: Run(1f) rounds 1 / FrameTime to
			// 30 Steps, and Run(0.01f) rounds 0.3 down to 0, so it does nothing.
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			if (pendingLoad is var (name, op))
			{
				pendingLoad = null;
				LoadScene(name);
				op.isDone = true;
			}

			MonoBehaviour[] starting = toStart.ToArray();
			foreach (MonoBehaviour mb in starting)
			{
				if (mb.destroyed || mb.started || mb.gameObject.isAsset || !mb.awoken || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				Messages.Send(mb, "Start");
			}
			// Only those started leave the list: one hidden by another's Start waits until it is shown.
			toStart.RemoveAll(mb => mb.destroyed || mb.gameObject.isAsset || mb.started);
			Each(updaters, "Update");

			foreach (Coroutine co in coroutines.ToArray()) if (co.Ready()) co.Advance();
			foreach (Invocation inv in invokes.ToArray())
			{
				if (Time.time < inv.due - 1e-4f || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!Messages.Send(inv.owner, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}

			Each(lateUpdaters, "LateUpdate");
			// Physics steps after LateUpdate here, while in Unity's frame the physics step and
			// FixedUpdate come before Update.
			Physics2D.Step();

			foreach (var entry in destroyQueue.ToArray())
			{
				if (entry.due > Time.time + 1e-4f) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.obj);
			}
			Input.EndFrame();
		}

		static void Each(List<MonoBehaviour> list, string message)
		{
			list.RemoveAll(mb => mb.destroyed || mb.gameObject.isAsset);
			foreach (MonoBehaviour mb in list.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, message);
		}

		// ---- application ----

		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, arg);
		}

		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.isAsset) DestroyNow(g);
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			foreach (GameObject g in assets) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			assets.Clear();
			behaviours.Clear();
			byType.Clear();
			toStart.Clear();
			updaters.Clear();
			lateUpdaters.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			prefabs.Clear();
			pendingLoad = null;
			holdDepth = 0;
			Application.quitRequested = false;
			Physics2D.contacts.Clear();
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Reload();
		}
	}
}
