/*
 * Cycles a TextureCell through the four cells of a 2×2 sheet, holding each for period seconds and
 * restarting from cell 0 on enable.
 */
using UnityEngine;

[AddComponentMenu("Animator/Animator4")]
public class Animator4 : MonoBehaviour {
	public float period=1;
	
	private TextureCell textureCell;
	private float timer;
	
	/// <summary>
	/// Returns the Animator4 already on obj and adds one only when none exists, so repeated calls
	/// never stack components.
	/// </summary>
	static public Animator4 Attach(GameObject obj){
		Animator4 animator=obj.GetComponent<Animator4>();
		if(animator==null){
			return obj.AddComponent<Animator4>();
		}
		return animator;
	}
	
	private void Awake(){
		textureCell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		textureCell.verticalCount=2;
		textureCell.horizontalCount=2;
		timer=0;
	}
	private void Update () {
		textureCell.index=Mathf.FloorToInt((timer%(4*period))/period);
		timer+=Time.deltaTime;
	}
}
