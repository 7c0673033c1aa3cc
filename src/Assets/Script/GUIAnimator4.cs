using UnityEngine;

/// <summary>
/// Steps a GUITextureEx through a grid of frames, one every period seconds, left to right and then
/// down, wrapping at the end.
/// </summary>
public class GUIAnimator4 : MonoBehaviour{
	public static GUIAnimator4 CreateAnimator(GUITextureEx texture){
		GUIAnimator4 animator=texture.gameObject.AddComponent<GUIAnimator4>();
		animator.texture=texture;
		return animator;
	}
	private GUITextureEx texture = null;
	public float period = 1;
	public int verticalCount = 2;
	public int horizontalCount = 2;
	private float timer;
	private void OnEnable(){
		// Null when CreateAnimator adds the component, because AddComponent runs OnEnable before
		// texture is assigned.
		if(texture != null){
			texture.texCoords = new Rect(0,0,1.0f/horizontalCount,1.0f/verticalCount);
		}
		timer = 0;
	}
	private void Update () {
		// A 2x2 grid with period 1 and timer 2.5 gives frame 2: column 0, row 1, rect (0,0.5).
		int frame=Mathf.FloorToInt(timer/period);
		if(texture != null){
			texture.texCoords=new Rect(
				(frame%horizontalCount)/(float)horizontalCount,
				((frame/horizontalCount)%verticalCount)/(float)verticalCount,
				1.0f/horizontalCount,1.0f/verticalCount);
		}
		// Advanced after drawing, so frame 0 shows first.
		timer+=Time.deltaTime;
	}
	private void OnDisable(){
		if(texture != null){
			texture.texCoords = new Rect(0,0,1.0f/horizontalCount,1.0f/verticalCount);
		}
	}
}
