/*
 * Slides a texture in from the right edge with a dark, half-transparent copy just below it as a
 * shadow, fading both over period seconds before the component removes itself. CreateSplash reuses
 * or adds the component, Awake builds both layers, Update animates them, and OnDestroy destroys
 * them.
 */
using UnityEngine;

public class GUISplash : MonoBehaviour {
	public Texture texture;
	public float period = 2;
	public float size = 1;
	public float y = 0.5f;
	
	float timer;
	GUITextureEx texture1;
	GUITextureEx texture2;

	public static GUISplash CreateSplash (GameObject obj, Texture texture, float size) {
		var guiSplash = obj.GetComponent<GUISplash>();
		if (guiSplash==null) {
			guiSplash = obj.AddComponent<GUISplash>();
		}
		guiSplash.texture = texture;
		guiSplash.size = size;
		return guiSplash;
	}

	void Awake () {
		this.texture1 = GUITextureEx.CreateGUITexture (this.gameObject, null,
		new Vector2(1, 0.5f), 1f,
		new Rect(0, 0, 1, 1), 1);
		this.texture2 = GUITextureEx.CreateGUITexture (this.gameObject, null,
		new Vector2(1, 0.45f), 1f,
		new Rect(0, 0, 1, 1), 0.8f);
		this.texture2.color = new Color(0, 0, 0, 0.5f);
	}
	
	void Update () {
		if (timer < this.period) {
			// Texture and size are reapplied every frame, so values set after CreateSplash still
			// take effect.
			this.texture1.texture = this.texture;
			this.texture2.texture = this.texture;
			this.texture1.size = this.size;
			this.texture2.size = this.size;
			// Main alpha holds at 1 for the first half, then falls linearly: with period 2 and
			// timer 1.5 it is 2 - 1.5 = 0.5.
			this.texture1.color = new Color(1, 1, 1, Mathf.Clamp01(2 - 2*timer/this.period));
			this.texture2.color = new Color(0, 0, 0, 0.5f * Mathf.Clamp01(1 - timer/this.period));
			this.texture1.position = new Vector2(1 - timer*timer/this.period/this.period, this.y);
			this.texture2.position = new Vector2(1 - timer/this.period, this.y - 0.05f);
		} else {
			Destroy (this);
		}
		timer += Time.deltaTime;
	}
	
	void OnEnable () {
		this.texture1.enabled = true;
		this.texture2.enabled = true;
	}
	
	void OnDisable () {
		this.texture1.enabled = false;
		this.texture2.enabled = false;
	}
	
	void OnDestroy () {
		Destroy (this.texture1);
		Destroy (this.texture2);
	}
}
