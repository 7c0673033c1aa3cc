/*
 * Cycles a TextureCell through all 16 cells of a 4×4 sheet, holding each for period seconds and
 * restarting from cell 0 on enable.
 */
using UnityEngine;

[AddComponentMenu("Animator/Animator16")]
public class Animator16 : MonoBehaviour {
	public float period=5;
	
	private TextureCell textureCell;
	private float timer;
	
	static public Animator16 Attach(GameObject obj){
		Animator16 animator=obj.GetComponent<Animator16>();
		if(animator==null){
			return obj.AddComponent<Animator16>();
		}
		return animator;
	}
	
	private void Awake(){
		textureCell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		textureCell.verticalCount=4;
		textureCell.horizontalCount=4;
		timer=0;
	}
	private void Update () {
		// With period 5 and timer 12: 12 % 80 = 12, then 12 / 5 = 2.4, which floors to cell 2.
		textureCell.index=Mathf.FloorToInt((timer%(16*period))/period);
		timer+=Time.deltaTime;
	}
}
