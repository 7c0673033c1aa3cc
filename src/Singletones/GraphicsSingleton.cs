/*
 * Builds a layered camera setup and fog controls on the shared system object. A background camera
 * renders a screen-filling GUITexture first, the main scene camera clears only depth and draws
 * over it, and an orthographic GUI camera renders layer 8 on top. The static fog and background
 * properties only record values and raise a changed flag. The component, created on the first set,
 * applies them in its next Update through Reflect, which pushes shader globals and the main
 * camera's far clip. While the game is paused, a translucent black overlay covers the screen.
 */
using System;
using UnityEngine;     

public class GraphicsSingleton : MonoBehaviour {
	private static GraphicsSingleton singleton = null;
	/// <summary>
	/// Shared between the property setters and Update, so that Reflect runs once on the next frame
	/// however many properties were set.
	/// </summary>
	private static bool changed = false;
	private static FogDensity mFogDensity = FogDensity.None;
	private static Color mFogColor = Color.black;
	private static Texture mBackground = null;
	private GameObject backgroundCamera;
	private GameObject backgroundObj;
	private GameObject guiCamera;
	private Texture2D texture;
	private Texture2D defaultBack;
	private float timer;
	public static FogDensity fogDensity {
		set {
			Initialize();
			changed = true;
			mFogDensity = value;
		}
		get {
			return mFogDensity;
		}
	}
	public static Color fogColor {
		set {
			Initialize();
			changed = true;
			mFogColor = value;
		}
		get {
			return mFogColor;
		}
	}
	public static Texture background {
		set {
			Initialize();
			changed = true;
			mBackground = value;
		}
		get {
			return mBackground;
		}
	}
	private static void Initialize() {
		if(singleton == null) {
			singleton = SystemSingleton.systemObject.AddComponent<GraphicsSingleton>();
		}
	}
	/// <summary>
	/// With no background set, a 1x1 black texture stands in on both the GUITexture and the
	/// _BackTex global. Each fog level sets the far clip plane equal to _BackEnd, so nothing
	/// renders beyond where the fog ends: for Normal the fade runs from 10 to 15 and the camera
	/// clips at 15. Any level without its own case, including None, uses 900 to 1000.
	/// </summary>
	private void Reflect() {
		if(mBackground == null) {
			backgroundObj.guiTexture.texture = defaultBack;
			Shader.SetGlobalTexture("_BackTex", defaultBack);
		}
		else {
			backgroundObj.guiTexture.texture = mBackground;
			Shader.SetGlobalTexture("_BackTex", mBackground);
		}
		switch(mFogDensity) {
		case FogDensity.Sparse :
			Shader.SetGlobalFloat("_BackStart",  13);
			Shader.SetGlobalFloat("_BackEnd",    17);
			Camera.main.farClipPlane = 17;
			break;
		case FogDensity.Normal :
			Shader.SetGlobalFloat("_BackStart",  10);
			Shader.SetGlobalFloat("_BackEnd",    15);
			Camera.main.farClipPlane = 15;
			break;
		case FogDensity.Dense :
			Shader.SetGlobalFloat("_BackStart",   7);
			Shader.SetGlobalFloat("_BackEnd",     9);
			Camera.main.farClipPlane = 9;
			break;
		case FogDensity.Hard :
			Shader.SetGlobalFloat("_BackStart",   2);
			Shader.SetGlobalFloat("_BackEnd",     4);
			Camera.main.farClipPlane = 4;
			break;
		default :
			Shader.SetGlobalFloat("_BackStart", 900);
			Shader.SetGlobalFloat("_BackEnd",  1000);
			Camera.main.farClipPlane = 1000;
			break;
		}
	}
	private void Awake() {
		Color black = Color.black;
		// 70% opaque black, which OnGUI stretches over the whole screen as the pause overlay.
		black.a = 0.7f;
		texture = new Texture2D(1,1);
		texture.SetPixel(0, 0, black);
		texture.Apply();
		DontDestroyOnLoad(texture);
		
		backgroundObj = new GameObject("BackGround");
		backgroundObj.hideFlags = HideFlags.HideInHierarchy;
		GUITexture back = backgroundObj.AddComponent<GUITexture>();
		back.pixelInset = new Rect(0, 0, 0, 0);
		back.texture = mBackground;
		// GUITexture works in viewport units centred on the position. A height of 1.333 centred at
		// y 0.333 spans -0.333 to 1.0, so the bottom third lies below the screen, while the width
		// covers 0 to 1 exactly.
		backgroundObj.transform.position = new Vector3(0.5f, 0.33333333f, 0);
		backgroundObj.transform.localScale = new Vector3(1, 1.33333333f, 1);
		backgroundObj.layer = 11;
		DontDestroyOnLoad(backgroundObj);
		
		backgroundCamera = new GameObject("BackGroundCamera");
		backgroundCamera.hideFlags = HideFlags.HideInHierarchy;
		Camera cam = backgroundCamera.AddComponent<Camera>();
		backgroundCamera.AddComponent<GUILayer>();
		// Renders only layer 11, the background object, one depth step below the main camera so
		// that it draws first.
		cam.cullingMask = 1 << 11;
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.depth = Camera.main.depth - 1;
		DontDestroyOnLoad(backgroundCamera);
		
		defaultBack = new Texture2D(1,1);
		defaultBack.SetPixel(0, 0, Color.black);
		defaultBack.Apply();
		DontDestroyOnLoad(defaultBack);
		
		guiCamera = new GameObject("GUICamera");
		guiCamera.hideFlags = HideFlags.HideInHierarchy;
		guiCamera.transform.position = new Vector3(0, 0, -1);
		guiCamera.transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		cam = guiCamera.AddComponent<Camera>();
		cam.cullingMask = 1 << 8;
		cam.clearFlags = CameraClearFlags.Nothing;
		// Draws layer 8 after the main camera without clearing, so its content overlays the scene.
		cam.depth = Camera.main.depth + 1;
		cam.orthographic = true;
		cam.orthographicSize = 1;
		cam.fieldOfView = 60;
		DontDestroyOnLoad(guiCamera);
	}
	private void InitSettings() {
		// Clearing only depth keeps the background camera's image behind the scene. Removing
		// layers 8 and 11 stops the main camera from drawing the GUI and background objects a
		// second time.
		Camera.main.clearFlags = CameraClearFlags.Depth;
		Camera.main.cullingMask &= ~(1 << 8);
		Camera.main.cullingMask &= ~(1 << 11);
		Shader.SetGlobalFloat("_FrontStart", 1);
		Shader.SetGlobalFloat("_FrontEnd",   0.5f);
		Reflect();
	}
	/// <summary>
	/// Runs again after each level load so that the loaded scene's main camera also gets these
	/// flags and masks.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		InitSettings();
	}
	private void Start () {
		InitSettings();
	}
	private void Update () {
		if(changed) {
			Reflect();
			changed = false;
		}
		timer += Time.deltaTime;
	}
	private void OnGUI() {
		float screenH = Screen.width;
		float screenV = Screen.height;
		// GUI state is reset so that a skin, tint or matrix left by other OnGUI code cannot alter
		// the overlay. The lowest depth value draws it above the other GUI.
		if(SystemSingleton.pausing) {
			GUI.skin = null;
			GUI.color = Color.white;
			GUI.backgroundColor = Color.white;
			GUI.contentColor = Color.white;
			GUI.matrix = Matrix4x4.identity;
			GUI.depth = Int32.MinValue;
			GUI.DrawTexture(new Rect(0, 0, screenH, screenV), texture);
		}
	}
	private void OnApplicationQuit() {
		// Restores the same shader range that Reflect uses for the no-fog case.
		Shader.SetGlobalFloat("_BackStart", 900);
		Shader.SetGlobalFloat("_BackEnd",  1000);
	}
}
