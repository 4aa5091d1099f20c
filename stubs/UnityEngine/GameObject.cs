// Stand-in for the Unity engine's API: UnityEngine.GameObject (components, active state, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;		// a prefab asset (see PlayerLoop.MakePrefab): not in the scene
		readonly Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObjectField = this;
			components.Add(_transform);
			PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		/// Unity 4's `active`: reading gives activeInHierarchy (as Unity 4 does), setting calls SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfField || _destroyed) return false;
				Transform p = _transform.parentField;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			// Going inactive, the object itself gets OnDisable too (ActivationChanged skips inactive objects).
			if (was && !value) ActivationChanged(this, false);
			activeSelfField = value;
			if (!was && activeInHierarchy) ActivationChanged(this, true);
		}

		/// Awake (first time) and OnEnable, or OnDisable and the end of coroutines, over the
		/// part of the tree whose activeInHierarchy just changed.
		internal static void ActivationChanged(GameObject g, bool now)
		{
			if (!g.activeSelfField || g._destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb._destroyed) continue;
				if (now)
				{
					if (!mb.awoken) { mb.awoken = true; PlayerLoop.Call(mb, "Awake"); }
					PlayerLoop.Call(mb, "OnEnable");
				}
				else
				{
					PlayerLoop.Call(mb, "OnDisable");
					PlayerLoop.StopCoroutines(mb);
				}
			}
			foreach (Transform t in g._transform.children.ToArray()) ActivationChanged(t.gameObject, now);
		}

		internal void AwakeTree()
		{
			if (activeInHierarchy) ActivationChanged(this, true);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// Adds a component; Awake (and OnEnable) run at once if the object is active, as in Unity.
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy)
			{
				mb.awoken = true;
				PlayerLoop.Call(mb, "Awake");
				PlayerLoop.Call(mb, "OnEnable");
			}
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// Finds an active object of the scene by name; a name with '/' is a path (from a root object if it starts with '/').
		public static GameObject Find(string name)
		{
			string first, rest = null;
			bool fromRoot = name.StartsWith("/");
			if (fromRoot) name = name.Substring(1);
			int i = name.IndexOf('/');
			if (i >= 0) { first = name.Substring(0, i); rest = name.Substring(i + 1); }
			else first = name;
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.name != first || !g.activeInHierarchy) continue;
				if (rest == null) return g;
				if (fromRoot && g._transform.parentField != null) continue;
				Transform t = g._transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// Calls the method by name on every script of this object (not sent to inactive objects, as in Unity).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c._destroyed && PlayerLoop.CallMessage(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}
}
