/*
 * Moves to another level with a fade. Raise makes an object that survives loads, fades the screen
 * out, turns the music's target volume to 0, and lets Update count the fade-out period down. At
 * zero Update asks for the load and sets the timer to infinity so that it waits. OnLevelWasLoaded
 * then fades in, turns the music back to 1 and restarts the timer, whose end destroys the object.
 */
using UnityEngine;

public class FadeEndLogic : MonoBehaviour {
	string levelName;
	int levelIndex;
	float fadeInPeriod;
	float timer;
	bool loaded;
	Fader fader;
	
	public static void Raise (string level, float fadeOutPeriod, float fadeInPeriod) {
		Create (fadeOutPeriod, fadeInPeriod).levelName = level;
	}
	
	public static void Raise (int level, float fadeOutPeriod, float fadeInPeriod) {
		Create (fadeOutPeriod, fadeInPeriod).levelIndex = level;
	}
	
	static FadeEndLogic Create (float fadeOutPeriod, float fadeInPeriod) {
		var obj = new GameObject("FadeEnd");
		DontDestroyOnLoad (obj);
		var logic = obj.AddComponent<FadeEndLogic>();
		// AddComponent has already run Awake, so fader is set by this point.
		logic.fader.period = fadeOutPeriod;
		logic.fader.FadeOut ();
		logic.timer = fadeOutPeriod;
		logic.fadeInPeriod = fadeInPeriod;
		MusicSingleton.targetVolume = 0;
		return logic;
	}
	
	void Awake () {
		this.fader = Fader.Attach (gameObject);
	}
	
	void Update () {
		this.timer -= Time.deltaTime;
		if (this.timer > 0) return;
		if (this.loaded) {
			Destroy (gameObject);
			return;
		}
		// フェードアウトが終わったら次のシーンへ
		this.loaded = true;
		this.timer = float.PositiveInfinity;
		// A null name means the int overload was used; otherwise levelIndex stays at its default
		// of 0.
		if (this.levelName == null) {
			Application.LoadLevel (this.levelIndex);
		} else {
			Application.LoadLevel (this.levelName);
		}
	}
	
	void OnLevelWasLoaded (int level) {
		MusicSingleton.targetVolume = 1;
		this.fader.period = this.fadeInPeriod;
		this.fader.FadeIn ();
		this.timer = this.fadeInPeriod;
	}
}
