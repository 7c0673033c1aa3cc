/*
 * Alternates a TextureCell between the two cells of a one-row, two-column sheet every period
 * seconds, starting from the left cell on enable.
 */
using UnityEngine;

[AddComponentMenu("Animator/Animator2H")]
public class Animator2H : MonoBehaviour {
	public float period=1;
	
	private TextureCell textureCell;
	private float timer;
	
	private void Awake(){
		textureCell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		textureCell.verticalCount=1;
		textureCell.horizontalCount=2;
		timer=0;
	}
	private void Update () {
		textureCell.index=Mathf.FloorToInt((timer%(2*period))/period);
		timer+=Time.deltaTime;
	}
}
