// Stand-in for the game engine (Unity): UI components (Text, Image, Button, LayoutElement); nothing is drawn.
namespace UnityEngine.EventSystems
{
	// UI components live on objects with a RectTransform, as in Unity.
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public bool preserveAspect { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth { get; set; } = -1;
	}
}
