// Engine stand-in (not the real engine): sound sources and clips as state holders; nothing is heard.

namespace UnityEngine
{
	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f, minDistance = 1f, maxDistance = 500f, dopplerLevel = 1f;
		float vol = 1f;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}
