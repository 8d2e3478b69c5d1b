// Stand-in for the game engine (Unity): Transform and RectTransform (hierarchy, local and world placement).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}
		public Transform root => (object)parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale => (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; (object)t != null; t = t.parentTransform)
				p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
			return p;
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 s = (object)newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, s.x), Div(scale.y, s.y), Div(scale.z, s.z));
			}
			World.Refresh(gameObject);
		}

		// Direct children by name.
		public Transform Find(string name) => children.Find(c => c.name == name);
		/// <summary>
		/// As with Find above, a path such as "a/b" matches nothing here, while Unity's Find and
		/// FindChild follow slash-separated paths down the hierarchy.
		/// </summary>
		public Transform FindChild(string name) => Find(name);

		internal void MoveTo(Transform t)
		{
			t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
			t.parentTransform = parentTransform;
			if ((object)parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
			foreach (var c in children) { c.parentTransform = t; t.children.Add(c); }
			children.Clear();
			destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// The rect is centred on the object and is as large as sizeDelta, which agrees with Unity
		/// only when the pivot is centred and the anchors meet.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
