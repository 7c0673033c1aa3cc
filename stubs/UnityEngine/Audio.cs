// The stand-in for Unity: audio keeps its clip, volume, time and whether it plays; nothing sounds.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float time { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public AudioSource() { volume = 1; }

		public void Play() { isPlaying = clip != null; time = 0; }

		public void Stop() { isPlaying = false; }

		// A one-shot source at the point, removed once its (blank, soundless) clip has played.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go);
		}
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}
}
