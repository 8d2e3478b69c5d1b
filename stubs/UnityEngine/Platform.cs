// Stand-in for the game engine (Unity): Application, Screen, Input, Handheld, Debug, GUI, LayerMask and AndroidJavaClass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(EngineHost.DataPathVariable);
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static bool isEditor => false;
		/// <summary>
		/// Fixed at Android whatever the host runs on, as isEditor is fixed at false; Unity reports
		/// the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public static class Input
	{
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		/// <summary>
		/// A button name that is not set up simply reads false here, while Unity throws an
		/// ArgumentException for it.
		/// </summary>
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
	}

	public static class Handheld
	{
		internal static int vibrations;
		public static void Vibrate() => vibrations++;
	}

	// Quiet unless the environment variable UNITY_LOG is 1.
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1") Console.WriteLine(kind + message);
		}
		public static void Log(object message) => Write("", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class GUIStyle { }

	// Immediate-mode GUI: nothing is drawn, no button is ever clicked.
	public static class GUI
	{
		public static bool Button(Rect position, string text) => false;
	}

	public struct LayerMask
	{
		static Dictionary<string, int> layers;
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		// The project's layer names: ProjectSettings/Layers.txt beside the program, "index name" a line.
		public static int NameToLayer(string layerName)
		{
			if (layers == null)
				layers = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt"))
					.Select(l => l.Trim()).Where(l => l.Length > 0)
					.ToDictionary(l => l.Substring(l.IndexOf(' ') + 1).Trim(), l => int.Parse(l.Substring(0, l.IndexOf(' '))));
			return layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}
	}

	// The host side: marks the class that stands in for the game's Java plugin.
	[AttributeUsage(AttributeTargets.Class)]
	public class AndroidJavaStandInAttribute : Attribute { }

	// Every Java class name reaches the one plugin stand-in: its public static method of the called name.
	public class AndroidJavaClass : IDisposable
	{
		static Type standIn;
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);
		public void Dispose() { }

		object Call(string methodName, object[] args)
		{
			MethodInfo m = StandIn()?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null) throw new MissingMethodException(className, methodName);
			return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static Type StandIn()
		{
			if (standIn == null && (standIn = Find()) == null)
			{
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.LoadFrom(dll); } catch (Exception) { }
				standIn = Find();
			}
			return standIn;
		}

		static Type Find() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
			.FirstOrDefault(t => t.IsDefined(typeof(AndroidJavaStandInAttribute)));
	}
}
