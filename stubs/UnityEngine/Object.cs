// Stand-in for the Unity engine's API: UnityEngine.Object, the base of every engine object
// (names, Instantiate, Destroy, and the "destroyed object equals null" rule).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine-object base with Unity's fake-null rule, a Destroy that queues for the frame's end,
	/// and a reflective Instantiate. Unlike Unity, which builds fresh objects and copies only
	/// serialized fields, a clone here starts as a memberwise copy of each component, so private
	/// and non-serialized fields carry over, and FixFields then copies their collections too.
	/// Instantiating a non-GameObject, such as a Material, gives only a shallow copy that shares
	/// the original's arrays and references.
	/// </summary>
	public class Object
	{
		internal bool _destroyed;
		internal bool _destroyPending;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// Destroys the object at the end of the current frame (as Unity does).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj._destroyPending) return;
			obj._destroyPending = true;
			PlayerLoop.destroyQueue.Add(obj);
		}

		/// Clones a GameObject (with its children and components) or a component's GameObject
		/// (returning the clone's matching component). The clone is a root object named original.name + "(Clone)".
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null) return original.ShallowCopy();
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) FixFields((Component)pair.Value, map);
			clone.AwakeTree();
			return comp != null ? map[comp] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.activeSelfField = src.activeSelfField;
			Transform st = src.transform, dt = dst.transform;
			dt.localPositionField = st.localPositionField;
			dt.localRotationField = st.localRotationField;
			dt.localScaleField = st.localScaleField;
			if (parent != null) dt.SetParentRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c._destroyed) continue;
				Component cc = (Component)c.ShallowCopy();
				cc._destroyed = false;
				cc._destroyPending = false;
				cc.gameObjectField = dst;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.ResetState();
				dst.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children.ToArray())
				if (!child._destroyed) CloneTree(child.gameObject, dt, map);
			return dst;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		/// Gives the clone its own copies of arrays and collections, and points references into the
		/// original tree at the clone's parts.
		static void FixFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v == null || f.FieldType.IsValueType) continue;
					object nv = CopyValue(v, map);
					if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Array a = v as Array;
			if (a != null)
			{
				Array na = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < na.Length; i++) { object e = na.GetValue(i); if (e is Object) na.SetValue(CopyValue(e, map), i); }
				return na;
			}
			if (v is ICollection && !(v is string))
			{
				try
				{
					if (v is Stack) { object[] items = ((Stack)v).ToArray(); Array.Reverse(items); return new Stack(items); }
					object copy;
					if (v is IDictionary)
					{
						IDictionary d = (IDictionary)Activator.CreateInstance(v.GetType());
						foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = e.Value;
						copy = d;
					}
					else if (v is IList && !((IList)v).IsFixedSize)
					{
						IList list = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) list.Add(e is Object ? CopyValue(e, map) : e);
						copy = list;
					}
					else copy = Activator.CreateInstance(v.GetType(), v);
					return copy;
				}
				catch (Exception) { return v; }
			}
			return v;
		}
	}
}
