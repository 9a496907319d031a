// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy and positions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPositionField;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		internal Transform() { }

		/// <summary>Hands the hierarchy and values over to the RectTransform that replaces this one.</summary>
		internal void MoveTo(Transform t)
		{
			t.localPositionField = localPositionField;
			t.localRotationField = localRotationField;
			t.localScaleField = localScaleField;
			t.parentField = parentField;
			t.children = children;
			if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = t;
			foreach (Transform c in children) c.parentField = t;
			children = new List<Transform>();
			parentField = null;
		}

		public Transform parent
		{
			get => parentField;
			set => SetParent(value, true);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField) return;
			for (Transform a = p; a != null; a = a.parentField) if (a == this) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			parentField?.children.Remove(this);
			parentField = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive != nowActive && !destroyed) Engine.ActivationChanged(gameObject, nowActive);
		}

		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}


		internal string Path() => parentField == null ? name : parentField.Path() + "/" + name;

		public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (parentField == null) return;
			List<Transform> list = parentField.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);


		public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
		public Quaternion localRotation { get => localRotationField; set => localRotationField = value; }
		public Vector3 localScale { get => localScaleField; set => localScaleField = value; }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScaleField;
				return parentField == null ? s : Vector3.Scale(parentField.lossyScale, s);
			}
		}

		public Quaternion rotation
		{
			get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
			set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}


		public Vector3 position
		{
			get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
			set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}



		public void Rotate(float x, float y, float z) => localRotationField = localRotationField * Quaternion.Euler(x, y, z);
	}

	/// <summary>UI layout values are kept as data; anchoredPosition is the local position.</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}


	}
}
