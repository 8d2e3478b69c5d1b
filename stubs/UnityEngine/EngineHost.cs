// Stand-in for the game engine (Unity): the host's part (not an engine API): frames, world reset, scene builders, prefabs, input, screen size.
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const string DataPathVariable = "PERSISTENT_DATA_PATH";
		public const float FrameTime = 0.02f;

		// Every object goes (without messages), builders are cleared, clocks, input, counters and screen back to the start.
		public static void Reset()
		{
			World.Reset();
			Input.buttons.Clear();
			Handheld.vibrations = 0;
			SetScreen(1920, 1080);
			Application.targetFrameRate = -1;
			Social.Active = new SocialPlatforms.Local();
		}

		// The device's screen size in pixels.
		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void RegisterScene(string name, Action build) => World.scenes[name] = build;
		public static void Frame() => World.Frame();
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) World.Frame();
		}
		public static void Run(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime - 1e-3));

		// A GameObject outside the life cycle; what is parented under it stays outside too. Instantiate makes live copies.
		public static GameObject CreatePrefab(string name) => new GameObject(name) { isPrefabRoot = true };

		public static void SetButton(string name, bool down)
		{
			if (down) Input.buttons.Add(name); else Input.buttons.Remove(name);
		}

		public static int VibrateCount => Handheld.vibrations;
	}
}
