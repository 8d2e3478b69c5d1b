// Stand-in for the game engine (Unity): Object (name, Instantiate, Destroy, DontDestroyOnLoad, "destroyed equals null").
using System;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, dying; // dying: being destroyed, its OnDisable/OnDestroy still to run
		string objectName;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>
		/// Only GameObjects and components can be copied in this stub: any other Object reaches
		/// World.Clone's cast to Component and throws, while Unity's Instantiate also copies other
		/// objects such as textures.
		/// </summary>
		public static Object Instantiate(Object original) => World.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => World.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Clone(original, position, rotation);

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !World.toDestroy.Contains(obj)) World.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
