/*
 * Plays sound effects loaded by resource name in one of two ways. One uses a single shared
 * AudioSource that each new Play cuts off. The other plays a separate one-shot at a world
 * position.
 */
using UnityEngine;

public class SoundSingleton : MonoBehaviour {
	private static AudioSource audioSource = null;
	private static SoundSingleton singleton;
	
	private static void Initialize() {
		if(audioSource == null) {
			audioSource = SystemSingleton.systemObject.AddComponent<AudioSource>();
			audioSource.loop = false;
			audioSource.clip = null;
			singleton = SystemSingleton.systemObject.AddComponent<SoundSingleton>();
		}
	}
	
	// 全般
	public static void Play(string name) {
		Play(name, Vector3.zero);
	}

	/// <summary>
	/// PlayClipAtPoint plays each call on its own temporary source, so overlapping sounds do not
	/// stop each other.
	/// </summary>
	public static void PlayAsync(string name, Vector3 position) {
		Initialize();
		AudioSource.PlayClipAtPoint((AudioClip)Resources.Load(name), position);
	}

	public static void Play(string name, Vector3 position) {
		Initialize();
		if(audioSource.isPlaying) {
			audioSource.Stop();
		}
		// Moves the shared system object, which also carries the music source, to the sound's
		// position.
		singleton.gameObject.transform.position = position;
		audioSource.clip = (AudioClip)Resources.Load(name);
		audioSource.Play();
	}
}
