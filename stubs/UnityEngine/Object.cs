// Stand-in for UnityEngine.Object: names, null once destroyed, Instantiate (deep copy of the object tree), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string objName = "";
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get => NameOf();
			set => SetName(value);
		}

		/// <summary>
		/// This base getter returns the stored name even after Destroy, whereas reading the name of
		/// a destroyed object in Unity throws a MissingReferenceException.
		/// </summary>
		internal virtual string NameOf() => objName;
		internal virtual void SetName(string n) { objName = n; }

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		// ---- Instantiate ----

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

		// ---- Destroy ----

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This stub marks the root of the target's hierarchy at any depth; Unity documents
			// this call as working only for root objects or components on them and logs a warning
			// for others.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.Live(type, false)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		/// <summary>The scene's objects of the type on active objects, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type) => Engine.Live(type, false).ToArray();
	}

	/// <summary>Deep copy of an object tree, as Unity's Instantiate.</summary>
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Copies the object tree of the original (a GameObject or a component's object) as a new root, at the original's place or the one given.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// Unity's Instantiate also copies other Objects such as ScriptableObjects; this stub
			// throws for anything that is neither a GameObject nor a Component.
			if (srcGo == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not part of this stand-in.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.holdDepth++;
			GameObject root;
			try
			{
				root = CopyTree(srcGo, map);
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				root.name = srcGo.name + "(Clone)";
				Transform t = root.transform, st = srcGo.transform;
				t.position = position ?? st.position;
				t.rotation = rotation ?? st.rotation;
				t.localScale = st.lossyScale;
			}
			finally { Engine.holdDepth--; }
			if (Engine.holdDepth == 0) Engine.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.activeSelfField = src.activeSelfField;
			go.tag = src.tag;
			foreach (Component c in src.components)
			{
				if (c is Transform st)
				{
					map[st] = go.transform;
					CopyFields(st, go.transform, map);
					continue;
				}
				Component copy = go.AddComponentRaw(c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

		/// <summary>The fields Unity serialises: public or [SerializeField], not static/readonly/[NonSerialized]; for the engine's own types every field not [NonSerialized].</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var cached)) return cached;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (TryCopyValue(v, map, out object copy)) f.SetValue(dst, copy);
			}
		}

		/// <summary>The copy of a serialised value: references into the copied tree remapped, arrays, lists and [Serializable] classes copied; false for what Unity does not serialise.</summary>
		static bool TryCopyValue(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null) return true;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out object m)) copy = m;
				return true;
			}
			// Any struct is copied whole here, even one without [Serializable]; Unity's serialiser
			// carries over only its own value types and [Serializable] structs.
			if (t.IsValueType) return true;
			if (t.IsArray)
			{
				var src = (Array)v;
				var arr = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					if (!TryCopyValue(src.GetValue(i), map, out object e)) return false;
					arr.SetValue(e, i);
				}
				copy = arr;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v;
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					if (!TryCopyValue(item, map, out object e)) return false;
					list.Add(e);
				}
				copy = list;
				return true;
			}
			if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && !(v is IDictionary))
			{
				object c = Activator.CreateInstance(t, true);
				CopyFields(v, c, map);
				copy = c;
				return true;
			}
			return false;
		}
	}
}
