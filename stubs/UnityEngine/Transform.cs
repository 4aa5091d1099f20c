// Stand-in for the Unity engine's API: Transform, the hierarchy with local and world position, rotation and scale.
// World position = parent's world position + parent's world scale * local position (rotation is kept but not
// applied to positions).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, position and lossyScale are recomputed up the parent chain on every read.
	/// SetParentRaw, which Unity lacks, relinks a child without keeping its world values, and
	/// cloning and destroying use it. GetChild out of range throws the List's
	/// ArgumentOutOfRangeException, where Unity throws a UnityException.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.position + Vector3.Scale(parentField.lossyScale, localPositionField); }
			set { localPositionField = parentField == null ? value : Div(value - parentField.position, parentField.lossyScale); }
		}

		public Vector3 lossyScale { get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); } }

		internal Quaternion worldRotation { get { return parentField == null ? localRotationField : parentField.worldRotation * localRotationField; } }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// Setting the parent keeps the world position, rotation and scale (Unity 4's `parent` setter).
		public Transform parent
		{
			get { return parentField; }
			set
			{
				if (value == parentField) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = worldRotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				localPositionField = value == null ? pos : Div(pos - value.position, value.lossyScale);
				localScaleField = value == null ? scale : Div(scale, value.lossyScale);
				localRotationField = value == null ? rot : Quaternion.Inverse(value.worldRotation) * rot;
				if (gameObject.activeInHierarchy != was) GameObject.ActivationChanged(gameObject, !was);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentField != null) parentField.children.RemoveAll(t => ReferenceEquals(t, this));
			parentField = p;
			if (p != null) p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// The direct child with this name (inactive ones too); a '/' path walks down.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c._destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public void Rotate(Vector3 eulerAngles) { localRotationField = localRotationField * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { localRotationField = localRotationField * Quaternion.AngleAxis(angle, axis); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
