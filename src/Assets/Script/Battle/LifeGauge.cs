/*
 * Shows life as a percentage label and as one of 64 gauge cells over a base image. Both overlays
 * and the label follow this component's enabled state.
 */
using UnityEngine;

public class LifeGauge:MonoBehaviour{
	GUITextureEx lifeGauge;
	GUITextureEx lifeGaugeBase;
	GUITextEx lifeGaugeText;
	public float life=3;
	public float maxLife=3;
	void Awake(){
		lifeGauge=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.05f,0.08f),
			0.1f,
			new Rect(0,0,1/16f,1/16f),
			0.7f);
		
		lifeGaugeBase=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.10f,0.08f),
			0.20f,
			new Rect(1/4f,0,1/4f,1/8f),
			0.6f);
		
		lifeGaugeText=GUITextEx.CreateGUIText(gameObject,"",
			new Vector2(0.09f,0.05f),0.7f,1f);
	}
	void OnEnable(){
		lifeGauge.enabled=true;
		lifeGaugeBase.enabled=true;
		lifeGaugeText.enabled=true;
	}
	void OnDisable(){
		lifeGauge.enabled=false;
		lifeGaugeBase.enabled=false;
		lifeGaugeText.enabled=false;
	}
	void Update(){
		float ratio=life/maxLife;
		// The floor of ratio*63 picks among the 64 cells of the 8x8 block at columns 0-7, rows
		// 8-15. Life 1.5 of 3 gives 31, which is column 7, row 11.
		int cellIndex=Mathf.FloorToInt(ratio*63);
		lifeGauge.texCoords=new Rect((cellIndex%8)*1/16f,(8+cellIndex/8)*1/16f,1/16f,1/16f);
		// A ratio of 0.5 shows "50%".
		lifeGaugeText.text=(ratio*100).ToString("0")+"%";
	}
}
