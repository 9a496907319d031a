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
		readonly Transform transformField;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when a tag that is not defined is
		/// set.
		/// </summary>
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

		/// <summary>Makes and attaches a component without messages (Instantiate sends them after the copy).</summary>
		internal Component AddComponentRaw(Type type)
		{
			if (type == typeof(Transform)) return transformField;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Register(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			int before = components.Count;
			Component c = AddComponentRaw(type);
			// While holdDepth is above 0 (a scene build or an Instantiate copy), Awake and
			// OnEnable wait until the build or copy ends, while Unity sends them from AddComponent
			// at once on an active object.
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

		public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c)).ToArray();

		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		/// <summary>Components of the type on this object and its descendants, depth first; inactive objects only when asked.</summary>
		void Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in components)
				{
					if (!type.IsInstanceOfType(c)) continue;
					into.Add(c);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in transformField.children)
			{
				child.gameObject.Collect(type, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list, false);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		/// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Messages.Send(mb, methodName, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object and its active descendants.</summary>
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in GetComponentsInChildren(typeof(MonoBehaviour), false))
				if (Messages.Send((MonoBehaviour)c, methodName)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
