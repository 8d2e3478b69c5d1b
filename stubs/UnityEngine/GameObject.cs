// Stand-in for the game engine (Unity): GameObject (activation, components, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefabRoot, keepOnLoad;
		internal bool active = true;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Attach(transform = new Transform());
			World.objects.Add(this);
		}

		public GameObject gameObject => this;
		/// <summary>
		/// Matches the whole name exactly, so a path such as "Parent/Child", which Unity's Find
		/// resolves, finds nothing here.
		/// </summary>
		public static GameObject Find(string name) => World.objects.FirstOrDefault(go => go.IsLive && go.name == name);
		public bool activeSelf => active;
		public bool activeInHierarchy => active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsPrefab => transform.root.gameObject.isPrefabRoot;
		internal bool IsLive => !dying && !destroyed && !IsPrefab && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			World.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return ToRectTransform();
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is EventSystems.UIBehaviour) ToRectTransform();
			Attach(c);
			World.Refresh(this);
			return c;
		}

		// As in Unity, an object whose transform becomes a RectTransform keeps its place and children.
		internal RectTransform ToRectTransform()
		{
			if (transform is RectTransform r) return r;
			var rt = new RectTransform();
			transform.MoveTo(rt);
			components[components.IndexOf(transform)] = rt;
			rt.gameObject = this;
			return (RectTransform)(transform = rt);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>()
		{
			for (var t = transform; (object)t != null; t = t.parent)
				foreach (var c in t.gameObject.components.OfType<T>()) return c;
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
		}

		// Calls the method of that name (private too) on every MonoBehaviour of the object.
		public void SendMessage(string methodName, object value = null)
		{
			// A message method that is a coroutine is started as one, as animation events do.
			foreach (var m in components.OfType<MonoBehaviour>().ToArray())
				if (m.Message(methodName, value) is System.Collections.IEnumerator e) m.StartCoroutine(e);
		}
	}
}
