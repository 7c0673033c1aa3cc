/*
 * Shows remaining time as a gauge cell over a base image and as a seconds:hundredths label. The
 * overlays follow this component's enabled state.
 */
using UnityEngine;

public class TimerGauge:MonoBehaviour{
	GUITextureEx timerGauge;
	GUITextureEx timerGaugeBase;
	GUITextEx timerGaugeText;
	public float time=0;
	public float maxTime=1;
	void Awake(){
		timerGauge=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.85f,0.23f),
			0.1f,
			new Rect(0,0,1/16f,1/16f),
			0.7f);
		
		timerGaugeBase=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.90f,0.23f),
			0.20f,
			new Rect(0f,0,1/4f,1/8f),
			0.6f);
		
		timerGaugeText=GUITextEx.CreateGUIText(gameObject,"",
			new Vector2(0.89f,0.20f),0.7f,1f);
	}
	void OnEnable(){
		timerGauge.enabled=true;
		timerGaugeBase.enabled=true;
		timerGaugeText.enabled=true;
	}
	void OnDisable(){
		timerGauge.enabled=false;
		timerGaugeBase.enabled=false;
		timerGaugeText.enabled=false;
	}
	void Update(){
		// A full timer picks cell 0 and an empty one cell 63, both from the 8x8 block at columns
		// 8-15, rows 8-15.
		int cellIndex=Mathf.FloorToInt((1-time/maxTime)*63);
		timerGauge.texCoords=new Rect((8+cellIndex%8)*1/16f,(8+cellIndex/8)*1/16f,1/16f,1/16f);
		// Starting a DateTime from tick zero lets it format the seconds. 12.345 s shows "12:34",
		// and negative time shows "00:00". Minutes are not shown, so 75 s shows "15:00".
		System.DateTime t=new System.DateTime(0);
		t=t.AddSeconds(Mathf.Max(time,0));
		timerGaugeText.text=t.ToString("ss:ff");
	}
}
