// Stand-in for the game engine (Unity): audio sources keep their clip, mixers their values; no sound is output.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}
