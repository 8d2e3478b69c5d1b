// Stand-in for the game engine (Unity): rendering-side data only (renderers, sprites, textures, camera, animator); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum SpriteMeshType { FullRect, Tight }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		public static Camera main =>
			World.objects.Where(go => go.IsLive && go.tag == "MainCamera").SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters.Remove(name);
		// A trigger reads as set until ResetTrigger: no animation runs to consume it.
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from a PNG (IHDR) header; no pixels are decoded.
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted, and no pixels are filled; Unity's LoadImage also reads
			// JPG data and loads the pixels.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = Int(data, 16, 4);
			height = Int(data, 20, 4);
			return true;
		}
		static int Int(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = v << 8 | d[at + i];
			return v;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100, uint extrude = 0,
			SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4)) =>
			new Sprite { texture = texture, rect = rect, name = "" };
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
		public byte[] bytes => data;
		public string text => System.Text.Encoding.UTF8.GetString(data);
	}

	public static class Resources
	{
		// Files of the project's Resources folder (copied beside the program): <path>.<any extension>.
		public static Object Load(string path) => Load(path, typeof(TextAsset));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type)
		{
			string full = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = System.IO.Path.GetDirectoryName(full);
			string file = System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir, System.IO.Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			string name = System.IO.Path.GetFileName(path);
			byte[] data = System.IO.File.ReadAllBytes(file);
			// Asking for Object gives a TextAsset whatever the file holds, while Unity returns the
			// asset itself, such as a texture.
			if (type == typeof(TextAsset) || type == typeof(Object)) return new TextAsset(name, data);
			var texture = new Texture2D(0, 0) { name = name };
			texture.LoadImage(data);
			if (type == typeof(Texture2D)) return texture;
			if (type == typeof(Sprite)) return new Sprite { texture = texture, rect = new Rect(0, 0, texture.width, texture.height), name = name };
			return null;
		}
	}
}
