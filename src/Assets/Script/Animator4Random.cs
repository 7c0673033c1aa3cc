/*
 * Cycles a TextureCell through the four cells of a 2×2 sheet every period seconds.
 */
using UnityEngine;

[AddComponentMenu("Animator/Animator4Random")]
public class Animator4Random : MonoBehaviour {
	public float period=1;
	
	private TextureCell textureCell;
	private float timer;
	
	private void Awake(){
		textureCell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		textureCell.verticalCount=2;
		textureCell.horizontalCount=2;
		// Starts at a random point in the cycle, so instances enabled together do not animate in
		// step.
		timer=Random.Range(0,4*period);
	}
	private void Update () {
		textureCell.index=Mathf.FloorToInt((timer%(4*period))/period);
		timer+=Time.deltaTime;
	}
}
