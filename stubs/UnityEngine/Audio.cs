// Stand-in for the Unity engine's audio: sources and the low-pass filter keep their settings; no
// sound is made. A source plays only while it has a clip, and no clip is ever loaded here.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public int priority = 128;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }

		public void Stop() { isPlaying = false; }

		public void Pause() { isPlaying = false; }
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonanceQ = 1f;
	}
}
