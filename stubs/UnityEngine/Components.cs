// A plain stand-in for the Unity engine: light, renderer, material, audio and the UI image.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class Renderer : Component
	{
		public Material material = new();
	}

	/// <summary>A clip with its name only: there is no sound.</summary>
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		/// <summary>Writes one line naming its object, clip and pitch.</summary>
		public void Play() => Console.WriteLine($"{gameObject.name} plays {clip?.name ?? "nothing"} at pitch {pitch:F2}");
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new();
		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}
