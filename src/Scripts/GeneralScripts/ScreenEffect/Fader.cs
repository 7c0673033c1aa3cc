/*
 * Covers the screen with a 1x1 texture in color, whose alpha follows a timer counting down from
 * period. FadeIn takes alpha from 1 to 0, and FadeOut takes it from 0 to 1. FadeOut can name a
 * method that is sent through SendMessage once the timer reaches zero.
 */
using UnityEngine;

public class Fader : MonoBehaviour {
	public Color color = Color.black;
	public float period = 1;
	
	float timer;
	Texture2D texture;
	bool isFadeIn = true;
	string message;
	
	public static Fader Attach (GameObject obj) {
		var component = obj.GetComponent<Fader>();
		// Reuses an existing Fader on obj and adds one only when none is present.
		return component==null ? obj.AddComponent<Fader>() : component;
	}
	
	void Awake () {
		this.texture = new Texture2D(1, 1);
	}
	
	void Update () {
		this.timer -= Time.deltaTime;
		if (this.message != null && this.timer <= 0) {
			// The message is sent once and then cleared; the timer keeps falling below zero, and
			// the clamp in OnGUI absorbs that.
			SendMessage (this.message);
			this.message = null;
		}
	}
	
	void OnGUI () {
		#region Update Texture
		// With period 1 and timer 0.25, fade-in alpha is 0.25 and fade-out alpha is 0.75.
		if (this.isFadeIn) {
			this.color.a = Mathf.Clamp01 (this.timer / this.period);
		} else {
			this.color.a = Mathf.Clamp01 (1 - this.timer / this.period);
		}
		
		this.texture.SetPixel (0, 0, color);
		this.texture.Apply ();
		#endregion
		
		#region Init GUI
		GUI.skin = null;
		GUI.color = Color.white;
		GUI.backgroundColor = Color.white;
		GUI.contentColor = Color.white;
		GUI.matrix = Matrix4x4.identity;
		GUI.depth = int.MinValue; // make sure this GUI go to the foreground
		#endregion
		
		// Draw
		GUI.DrawTexture (new Rect(0, 0, Screen.width, Screen.height), this.texture, ScaleMode.StretchToFill, true);
	}
	
	public void FadeIn () {
		this.timer = this.period;
		this.isFadeIn = true;
	}
	
	public void FadeOut (string message = null) {
		this.timer = this.period;
		this.isFadeIn = false;
		this.message = message;
	}
	
	void OnDestroy () {
		Destroy (this.texture);
	}
}
