/*
 * Plays a sprite-sheet animation by stepping a TextureCell through the cell numbers listed in
 * order, holding each for period seconds and looping after the last.
 */
using UnityEngine;

public class Animator : MonoBehaviour {
	public int verticalIndex=1;
	public int horizontalIndex=1;
	public float period=1;
	
	private TextureCell textureCell;
	private float timer;
	public int[] order=null;
	
	private void Awake(){
		textureCell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		textureCell.verticalCount=verticalIndex;
		textureCell.horizontalCount=horizontalIndex;
		timer=0;
	}
	private void Update () {
		textureCell.index=order[Mathf.FloorToInt((timer%(order.Length*period))/period)];
		timer+=Time.deltaTime;
	}
}
