// Stand-in for the game engine (Unity): the one world of objects, the frame loop, Instantiate's copying, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int frame;
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;
		static double fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static void Refresh(GameObject go)
		{
			foreach (var c in go.components.ToArray()) (c as Behaviour)?.Sync();
			foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, methodName);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines) if (which(c)) c.done = true;
		}

		// Instantiate: a live copy of the whole hierarchy with its serialized fields, references re-pointed into the copy.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = CopyObject(source, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (var pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			copy.isPrefabRoot = false;
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active, isPrefabRoot = parent == null };
			if (source.transform is RectTransform r) go.ToRectTransform().sizeDelta = r.sizeDelta;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (var child in source.transform.children) CopyObject(child.gameObject, go.transform, map);
			return go;
		}

		// Unity serializes public and [SerializeField] fields; the stand-in's own components keep all their data.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(World).Assembly;
					if (f.IsInitOnly || f.IsNotSerialized || !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (TryCopy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
				}
		}

		static bool TryCopy(object value, Dictionary<object, object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			if (value is Object o)
			{
				if (map.TryGetValue(o, out object mapped)) result = mapped;
				return true;
			}
			Type t = value.GetType();
			if (value is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)value) list.Add(TryCopy(item, map, out object e) ? e : null);
				result = list;
				return true;
			}
			if (!t.IsSerializable || value is Delegate || t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value, result, map);
			return true;
		}

		internal static void Frame()
		{
			frame++;
			Time.Advance();
			Each(null);
			for (fixedTime += Time.deltaTime; fixedTime >= EngineHost.FrameTime - 1e-6; fixedTime -= EngineHost.FrameTime)
			{
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Physics2D.Step();
				Time.inFixedStep = false;
			}
			Each("Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.dying || !c.owner.gameObject.IsLive) c.done = true;
				else if (c.resumeFrame <= frame) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			// OnGUI runs once a frame here, while Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			Each("OnGUI");
			EndFrame();
		}

		// Start before a component's first frame message, then the message to every enabled one of live objects.
		static void Each(string message)
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.IsLive) continue;
				foreach (var c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour m) || !m.onEnabled) continue;
					if (!m.started)
					{
						m.started = true;
						if (m.Message("Start") is IEnumerator e) m.StartCoroutine(e);
					}
					if (message != null && m.onEnabled) m.Message(message);
				}
			}
		}

		internal static void EndFrame()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			if (pendingScene == null || pendingOperation != null && !pendingOperation.allowSceneActivation) return;
			string name = pendingScene;
			var op = pendingOperation;
			pendingScene = null;
			pendingOperation = null;
			foreach (var go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.parent == null && !go.keepOnLoad && !go.isPrefabRoot) DestroyNow(go);
			SceneManager.activeScene = new Scene(name);
			if (op != null) op.isDone = true;
			// A name with no entry in scenes still clears the old scene and becomes the active
			// scene with nothing built, while Unity refuses a scene missing from the build
			// settings and keeps the current one.
			if (scenes.TryGetValue(name, out var build)) build();
		}

		internal static void DestroyNow(Object o)
		{
			// Destroying a Transform is silently ignored here; Unity refuses it too but logs an
			// error.
			if (o.destroyed || o is Transform) return;
			var parts = new List<GameObject>();
			if (o is GameObject go) Subtree(go, parts);
			var comps = o is Component c ? new List<Component> { c } : parts.SelectMany(g => g.components).ToList();
			o.dying = true;
			foreach (var g in parts) g.dying = true;
			foreach (var comp in comps) comp.dying = true;
			foreach (var b in comps.OfType<Behaviour>())
			{
				b.Sync();
				if (b.awoken) (b as MonoBehaviour)?.Message("OnDestroy");
			}
			o.destroyed = true;
			foreach (var comp in comps) comp.destroyed = true;
			if (o is Component dead) dead.gameObject.components.Remove(dead);
			if (parts.Count == 0) return;
			parts[0].transform.parent?.children.Remove(parts[0].transform);
			foreach (var g in parts) { g.destroyed = true; objects.Remove(g); }
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.children) Subtree(child.gameObject, into);
		}

		internal static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
			}
			objects.Clear();
			toDestroy.Clear();
			coroutines.Clear();
			scenes.Clear();
			frame = 0;
			fixedTime = 0;
			pendingScene = null;
			pendingOperation = null;
			SceneManager.activeScene = new Scene("");
			Time.Reset();
			Physics2D.Reset();
		}
	}
}
