// Stand-in for UnityEngine.Transform: the object hierarchy and positions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPositionField;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		internal Transform() { }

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

		internal Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }


		public void SetAsLastSibling()
		{
			// A root object keeps its place in this stub, while Unity also reorders it among the
			// scene's root objects.
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Add(this);
		}


		public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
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
}
