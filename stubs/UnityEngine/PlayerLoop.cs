// Stand-in for the Unity engine's player loop (not a Unity API): the host and the tests drive frames with it.
// Frame(): Start (once, for scripts not started yet), Update, LateUpdate, FixedUpdate, OnGUI over every
// script on an active object of the scene, in creation order; then coroutines; then the Destroy queue;
// then Time.time += Time.deltaTime and Time.frameCount++.
// A script added or instantiated during a frame gets Awake at once and Start at the next frame.
// An exception in a script is printed ("Exception in X.Update: ...") and kept in Errors; the loop goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		/// Every live GameObject (scene objects and prefab assets), in creation order, for the host's `show`.
		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }

		/// Every error a script raised (exceptions, coroutines that could not start), for tests to check.
		public static List<string> Errors = new List<string>();

		public static void Frame()
		{
			Input.NextFrame();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			}
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (string message in new[] { "Update", "LateUpdate", "FixedUpdate", "OnGUI" })
				foreach (MonoBehaviour mb in scripts)
					if (mb.started && Runs(mb)) Call(mb, message);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner._destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (co.Ready()) co.Step();
			}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject) DestroyGameObject((GameObject)o);
				else if (o is Component) DestroyComponent((Component)o);
				else o._destroyed = true;
			}
			Time.frameCount++;
			Time.time = (float)(Time.frameCount * (1.0 / 30.0));
		}

		/// Forgets every object, coroutine, error and key; the clock starts again at 0.
		/// PlayerPrefs and the Random seed are left as they are.
		public static void Reset()
		{
			foreach (GameObject g in objects) { g._destroyed = true; foreach (Component c in g.components) c._destroyed = true; }
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			Errors.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Input.Clear();
			Application.QuitRequested = false;
		}

		/// Makes a GameObject tree a prefab asset: it is not in the scene (no Awake/Start/Update, not found by
		/// GameObject.Find, activeInHierarchy false) but Instantiate makes live scene copies of it.
		/// Call it before adding the scripts, so that their Awake runs only on the clones.
		public static void MakePrefab(GameObject root)
		{
			bool was = root.activeInHierarchy;
			root.isAsset = true;
			if (was) GameObject.ActivationChanged(root, false);
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb._destroyed && mb.gameObject != null && mb.gameObject.activeInHierarchy;
		}

		static void DestroyGameObject(GameObject g)
		{
			if (g._destroyed) return;
			foreach (Transform t in g.transform.children.ToArray()) DestroyGameObject(t.gameObject);
			bool active = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed)
				{
					if (active) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					StopCoroutines(mb);
				}
				c._destroyed = true;
			}
			g.transform.SetParentRaw(null);
			objects.RemoveAll(o => ReferenceEquals(o, g));
			g._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed || c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb);
			}
			c.gameObject.components.RemoveAll(o => ReferenceEquals(o, c));
			c._destroyed = true;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			coroutines.RemoveAll(co => co.owner == (object)mb);
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		/// The method of that name declared on the type or a base class, public or not, with no parameter
		/// or (preferred when withArg) one parameter.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			found = withArg ? (one ?? none) : (none ?? one);
			methodCache[key] = found;
			return found;
		}

		/// Calls an engine message (Awake, Start, Update ...) if the script declares it.
		internal static void Call(MonoBehaviour mb, string message) { CallMessage(mb, message, null); }

		/// Calls the method by name on the component; false if it has none.
		internal static bool CallMessage(Component c, string method, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), method, value != null);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				// Unity runs a message that returns IEnumerator (e.g. IEnumerator Start) as a coroutine.
				if (result is System.Collections.IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
			}
			catch (Exception ex)
			{
				Exception(c.GetType().Name + "." + method, ex);
			}
			return true;
		}

		internal static void Exception(string where, Exception ex)
		{
			if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
			string line = "Exception in " + where + ": " + ex.GetType().Name + ": " + ex.Message;
			Console.WriteLine(line);
			Console.WriteLine(ex.StackTrace);
			Errors.Add(line);
		}

		internal static void Error(string message)
		{
			Console.WriteLine("Error: " + message);
			Errors.Add(message);
		}
	}
}
