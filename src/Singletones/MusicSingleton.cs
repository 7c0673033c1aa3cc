/*
 * Plays looping background music through one AudioSource on the system object, created on the
 * first property access. Volume can be set at once, or given as a target that Update eases toward
 * each frame.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour {
	private static AudioSource audioSource;
	/// <summary>
	/// NaN means no target has been set: Update leaves the volume alone, and targetVolume reports
	/// the current volume.
	/// </summary>
	private static float mTargetVolume = float.NaN;
	private static MusicSingleton singleton;

	private void Update() {
		if(audioSource != null) {
			float current = audioSource.volume;
			if(!float.IsNaN(mTargetVolume) && Mathf.Abs(current - mTargetVolume) > 0.01f) {
				// Closes half the gap each frame until within 0.01. Going from 1 toward 0, the
				// volume passes 0.5 and 0.25 and stops at about 0.0078 after seven frames. The
				// rate is per frame, not per second.
				audioSource.volume = Mathf.Clamp01(current + (mTargetVolume - current) * 0.50f);
			}
		}
	}
	
	private static void Initialize() {
		if(audioSource == null) {
			audioSource = SystemSingleton.systemObject.AddComponent<AudioSource>();
			audioSource.loop = true;
			audioSource.clip = null;
			singleton = SystemSingleton.systemObject.AddComponent<MusicSingleton>();
		}
	}

	public static AudioClip clip {
		set {
			Initialize();
			// The same clip, compared by instance id, keeps playing from its current position. Any
			// other clip, or null, stops and restarts playback.
			if(audioSource.clip == null || value == null || audioSource.clip.GetInstanceID() != value.GetInstanceID()) {
				audioSource.Stop();
				audioSource.clip = value;
				audioSource.Play();
			}
		}
		get {
			Initialize();
			return audioSource.clip;
		}
	}

	public static float position {
		set {
			Initialize();
			audioSource.time = value;
		}
		get {
			Initialize();
			return audioSource.time;
		}
	}

	public static float volume {
		set {
			Initialize();
			audioSource.volume = Mathf.Clamp01(value);
		}
		get {
			Initialize();
			return audioSource.volume;
		}
	}

	public static float targetVolume {
		set {
			Initialize();
			mTargetVolume = Mathf.Clamp01(value);
		}
		get {
			Initialize();
			if(float.IsNaN(mTargetVolume)) {
				return audioSource.volume;
			}
			else {
				return mTargetVolume;
			}
		}
	}
}
