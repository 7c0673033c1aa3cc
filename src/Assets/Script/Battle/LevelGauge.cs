/*
 * Shows a level gauge built from three overlays on this object: a moving cell and its base, both
 * from one gauge material, plus a label such as "01/03". All three are switched on and off with
 * this component.
 */
using UnityEngine;

public class LevelGauge:MonoBehaviour{
	GUITextureEx levelGauge;
	GUITextureEx levelGaugeBase;
	GUITextEx levelGaugeText;
	public int level=0;
	public int maxLevel=3;
	void Awake(){
		levelGauge=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.435f,0.08f),
			0.13f,
			new Rect(0,0,0.125f,0.125f),
			0.7f);
		
		levelGaugeBase=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.500f,0.08f),
			0.24f,
			new Rect(0,0.125f,0.3f,0.125f),
			0.6f);
		
		levelGaugeText=GUITextEx.CreateGUIText(gameObject,"",
			new Vector2(0.485f,0.05f),0.7f,1f);
	}
	void OnEnable(){
		levelGauge.enabled=true;
		levelGaugeBase.enabled=true;
		levelGaugeText.enabled=true;
	}
	void OnDisable(){
		levelGauge.enabled=false;
		levelGaugeBase.enabled=false;
		levelGaugeText.enabled=false;
	}
	void Update(){
		// Maps level to one of 16 cells in the 4x4 block at columns 4-7. Level 1 of 3 gives
		// round(5)=5, which is column 5, row 1, rect (0.625,0.125).
		int cellIndex=Mathf.RoundToInt((float)level/(float)maxLevel*15);
		levelGauge.texCoords=new Rect((4+cellIndex%4)/8f,(cellIndex/4)/8f,0.125f,0.125f);
		levelGaugeText.text=level.ToString("00")+"/"+maxLevel.ToString("00");
	}
}
