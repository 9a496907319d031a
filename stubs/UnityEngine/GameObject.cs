// Stand-in for UnityEngine.GameObject: components, activation and its messages, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;
		internal bool dontDestroy;
		internal long serial;
		Transform transformField;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transformField = new Transform();
			Attach(transformField);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => transformField;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => activeSelfField && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy);

		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool parentActive = transformField.parent == null || transformField.parent.gameObject.activeInHierarchy;
			activeSelfField = value;
			if (parentActive && !destroyed) Engine.ActivationChanged(this, value);
		}

		void Attach(Component c)
		{
			c.gameObjectField = this;
			components.Add(c);
		}

		/// <summary>Adding a RectTransform replaces the Transform, as in Unity.</summary>
		internal RectTransform UseRectTransform()
		{
			if (transformField is RectTransform rt) return rt;
			rt = new RectTransform();
			rt.gameObjectField = this;
			transformField.MoveTo(rt);
			components[components.IndexOf(transformField)] = rt;
			transformField = rt;
			return rt;
		}

		/// <summary>Makes and attaches a component without messages (Instantiate sends them after the copy).</summary>
		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(Transform)) return transformField;
			if (type == typeof(RectTransform)) return UseRectTransform();
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Register(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			int before = components.Count;
			Component c = AddComponentRaw(type);
			if (Engine.holdDepth == 0 && !isAsset && activeInHierarchy)
				for (int i = before; i < components.Count; i++) Engine.Wake(components[i]);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c)).ToArray();

		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		internal void Collect(Type type, bool includeInactive, bool down, List<Component> into, bool firstOnly)
		{
			for (GameObject g = this; g != null; g = down ? null : g.transformField.parent?.gameObject)
			{
				if (includeInactive || g.activeInHierarchy)
				{
					foreach (Component c in g.components)
					{
						if (!type.IsInstanceOfType(c)) continue;
						into.Add(c);
						if (firstOnly) return;
					}
				}
				if (down)
				{
					foreach (Transform child in g.transformField.children)
					{
						child.gameObject.Collect(type, includeInactive, true, into, firstOnly);
						if (firstOnly && into.Count > 0) return;
					}
				}
			}
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, true, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, true, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		public Component GetComponentInParent(Type type)
		{
			var list = new List<Component>();
			Collect(type, false, false, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, false, list, false);
			return list.ConvertAll(c => (T)(object)c).ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Messages.Send(mb, methodName, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in GetComponentsInChildren(typeof(MonoBehaviour), false))
				if (Messages.Send((MonoBehaviour)c, methodName, parameter)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				string path = g.transform.Path();
				bool match = name.StartsWith("/") ? path == name.Substring(1) : path == name || path.EndsWith("/" + name);
				if (match) return g;
			}
			return null;
		}

	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
