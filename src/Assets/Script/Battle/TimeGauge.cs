/*
 * Shows a battle time readout: a gauge sprite and a larger base sprite cut from one gauge
 * material, plus a text label showing time. Enabling or disabling the component shows or hides all
 * three, and Update refreshes the label each frame.
 */
using UnityEngine;

public class TimeGauge:MonoBehaviour{
	GUITextureEx timeGauge;
	GUITextureEx timeGaugeBase;
	GUITextEx timeGaugeText;
	public float time=1;
	public float maxTime=9999;
	void Awake(){
		timeGauge=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.85f,0.08f),
			0.1f,
			new Rect(0,0,1/16f,1/16f),
			0.7f);
		
		timeGaugeBase=GUITextureEx.CreateGUIMaterial(gameObject,
			(Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial"),
			new Vector2(0.90f,0.08f),
			0.20f,
			new Rect(0,0,1/4f,1/8f),
			0.6f);
		
		timeGaugeText=GUITextEx.CreateGUIText(gameObject,"",
			new Vector2(0.89f,0.05f),0.7f,1f);
	}
	void OnEnable(){
		timeGauge.enabled=true;
		timeGaugeBase.enabled=true;
		timeGaugeText.enabled=true;
	}
	void OnDisable(){
		timeGauge.enabled=false;
		timeGaugeBase.enabled=false;
		timeGaugeText.enabled=false;
	}
	void Update(){
		timeGauge.texCoords=new Rect(15/16f,5/8f,1/16f,1/16f);
		// NaN shows dashes; any other value is floored and zero-padded to four digits, so 37.9
		// becomes "0037".
		if(float.IsNaN(time)){
			timeGaugeText.text="----";
		}else{
			timeGaugeText.text=Mathf.FloorToInt(time).ToString("0000");
		}
	}
}
