/*
 * Animates a 4×4 sheet whose row follows the DirectionParameter quadrant and whose column cycles
 * through four frames every period seconds.
 */
using UnityEngine;

public class QuadAnimator4 : MonoBehaviour {
	public float period=0.5f;
	public Material material=null;
	
	private float timer;
	
	private DirectionParameter directionParameter;
	private TextureCell cell;
	private void Awake(){
		directionParameter=DirectionParameter.Attach(gameObject);
		cell=TextureCell.Attach(gameObject);
	}
	private void OnEnable(){
		renderer.material=material;
		timer=0;
		cell.verticalCount=4;
		cell.horizontalCount=4;
	}

	private void Update () {
		// quadrant is reduced by one to give a zero-based row.
		cell.verticalIndex=directionParameter.quadrant-1;
		cell.horizontalIndex=Mathf.FloorToInt((timer%(4*period))/period);
		timer+=Time.deltaTime;
	}
}
