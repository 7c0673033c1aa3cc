using UnityEngine;

/// <summary>
/// Casts a blob of light under this object through a downward orthographic Projector on a child. It
/// is shown only when shadows are enabled and, under fog, only within the fog end distance of the
/// camera along z.
/// </summary>
[AddComponentMenu("Texture/LightCaster")]
public class LightCaster : MonoBehaviour {
	GameObject obj;
	Projector projector;
	static public LightCaster Attach(GameObject obj){
		LightCaster caster=obj.GetComponent<LightCaster>();
		if(caster==null){
			return obj.AddComponent<LightCaster>();
		}
		return caster;
	}
	private void Awake(){
		obj=new GameObject("BlobShadow");
		obj.transform.parent=transform;
		obj.transform.position=transform.position;
		// Rotating 90 degrees on x points the projector straight down.
		obj.transform.eulerAngles=new Vector3(90,0,0);
		projector=obj.AddComponent<Projector>();
		projector.nearClipPlane=0.1f;
		projector.farClipPlane=50;
		projector.fieldOfView=30;
		projector.aspectRatio=1;
		projector.orthographic=true;
		projector.orthoGraphicSize=2;
		projector.material=(Material)Resources.Load("General/res/Graphics/Materials/BlobLightMaterial");
		projector.ignoreLayers=0x00000200;
	}
	private void Update () {
		obj.active=(QualitySingleton.Shadow)&&(!RenderSettings.fog||Mathf.Abs(transform.position.z-Camera.main.transform.position.z)<RenderSettings.fogEndDistance);
		RaycastHit hit=new RaycastHit();
		if(Physics.Raycast(transform.position,Vector3.down,out hit)){
			// Ends the projection just past the surface below. On a miss, the last depth is kept.
			projector.farClipPlane=hit.distance+1;
		}
	}
}
