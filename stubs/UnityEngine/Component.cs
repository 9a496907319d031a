// Stand-in for UnityEngine.Component and Behaviour: access to the owner object and its components.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		[NonSerialized] internal long serial;

		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField?.transform;

		internal override string NameOf() => gameObjectField != null ? gameObjectField.name : base.NameOf();
		internal override void SetName(string n) { if (gameObjectField != null) gameObjectField.name = n; else base.SetName(n); }

		public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
		/// <summary>
		/// Here a tag that is not defined just compares unequal, while Unity logs an error for a
		/// tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) => gameObjectField.tag == t;

		public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
		public T GetComponent<T>() => gameObjectField.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObjectField.GetComponents(type);
		public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);

	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && gameObjectField != null && gameObjectField.activeInHierarchy && !destroyed)
					Engine.EnabledChanged(mb, value);
			}
		}

		public bool isActiveAndEnabled => enabledField && gameObjectField != null && gameObjectField.activeInHierarchy;
	}
}
