// Stand-in for the Unity engine's API: Component, Behaviour, MonoBehaviour (messages, coroutines),
// and the yield instructions (WaitForSeconds, Coroutine).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField == null ? base.name : gameObjectField.name; } set { gameObjectField.name = value; } }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal void ResetState() { awoken = false; started = false; }

		/// Runs the routine at once up to its first yield, then resumes it each frame (see PlayerLoop).
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObjectField.activeInHierarchy)
			{
				PlayerLoop.Error("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// Starts the IEnumerator method of this script by name (public or not), as Unity does.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				PlayerLoop.Error("Coroutine '" + methodName + "' couldn't be started! (" + GetType().Name + ")");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine(e);
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// A running coroutine; yield it to wait until it ends.
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready()
		{
			if (Time.frameCount < resumeFrame) return false;
			if (waitFor is WaitForSeconds) return Time.time >= resumeTime - 0.0001f;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			return true;
		}

		/// Moves the routine on to its next yield (nested IEnumerators run inside it).
		internal void Step()
		{
			while (!done)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					PlayerLoop.Exception(owner.GetType().Name + " coroutine", ex);
					done = true;
					break;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waitFor = y;
				resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			PlayerLoop.coroutines.Remove(this);
			// A routine waiting on this one goes on in the same frame, as in Unity.
			foreach (Coroutine w in PlayerLoop.coroutines.ToArray())
				if (w.waitFor == this && !w.done && !w.owner._destroyed && w.owner.gameObject.activeInHierarchy) w.Step();
		}
	}
}
