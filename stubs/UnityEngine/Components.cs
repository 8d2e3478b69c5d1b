// Stand-in for the game engine (Unity): Component, Behaviour and MonoBehaviour (life cycle messages, coroutines).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		/// <summary>
		/// A name that no MonoBehaviour defines is ignored here, while Unity's SendMessage by
		/// default logs a no-receiver error.
		/// </summary>
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken, onEnabled, started;

		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag != value) { enabledFlag = value; Sync(); } }
		}

		// Brings the life cycle in line with the object's state: Awake once, OnEnable/OnDisable on change.
		internal void Sync()
		{
			var mb = this as MonoBehaviour;
			if (!dying && gameObject.IsLive && !awoken)
			{
				awoken = true;
				mb?.Message("Awake");
			}
			bool want = !dying && gameObject.IsLive && enabledFlag;
			if (want != onEnabled)
			{
				onEnabled = want;
				mb?.Message(want ? "OnEnable" : "OnDisable");
			}
			if (mb != null && (dying || !gameObject.IsLive)) mb.StopAllCoroutines();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => World.StartCoroutine(this, Message(methodName) as IEnumerator, methodName);
		public void StopCoroutine(string methodName) => World.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => World.StopCoroutines(c => c.owner == this && c.root == routine);
		public void StopCoroutine(Coroutine routine) => World.StopCoroutines(c => c == routine);
		public void StopAllCoroutines() => World.StopCoroutines(c => c.owner == this);

		// Calls a message method (private or inherited too) found by name; returns what it returns.
		internal object Message(string methodName, object arg = null)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null) return null;
			// An exception from the method propagates to the caller, while Unity logs one thrown
			// in a message such as Awake and carries on.
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
