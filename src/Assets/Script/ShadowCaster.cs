using UnityEngine;

/// <summary>
/// Casts a blob shadow under this object through a downward orthographic Projector on a child. It
/// is sized to the collider's width and follows the same quality and fog rule as LightCaster.
/// </summary>
[AddComponentMenu("Texture/ShadowCaster")]
public class ShadowCaster : MonoBehaviour {
	GameObject obj;
	Projector projector;
	static public ShadowCaster Attach(GameObject obj){
		ShadowCaster shadow=obj.GetComponent<ShadowCaster>();
		if(shadow==null){
			return obj.AddComponent<ShadowCaster>();
		}
		return shadow;
	}
	private void Awake(){
		obj=new GameObject("BlobShadow");
		obj.transform.parent=transform;
		obj.transform.position=transform.position;
		obj.transform.eulerAngles=new Vector3(90,0,0);
		projector=obj.AddComponent<Projector>();
		projector.nearClipPlane=0.1f;
		projector.farClipPlane=50;
		projector.fieldOfView=30;
		projector.aspectRatio=1;
		projector.orthographic=true;
		// Without a collider, the projected square uses a fixed size of 0.5.
		projector.orthoGraphicSize=(collider==null)?0.5f:collider.bounds.size.x;
		projector.material=(Material)Resources.Load("General/res/Graphics/Materials/BlobShadowMaterial");
	}
	private void Update () {
		obj.active=(QualitySingleton.Shadow)&&(!RenderSettings.fog||Mathf.Abs(transform.position.z-Camera.main.transform.position.z)<RenderSettings.fogEndDistance);
		RaycastHit hit=new RaycastHit();
		Vector3 p=transform.position;
		// Starts the ray at the collider's lowest z instead of its centre.
		if(collider!=null)p.z=gameObject.collider.bounds.min.z;
		// The ray is limited to 10 units and to the layers in this mask. On a miss, the far clip
		// keeps its last value.
		if(Physics.Raycast(p,Vector3.down,out hit,10,2048)){
			if(hit.collider==null){
				projector.farClipPlane=5;
			}else{
				// Set half a unit past the hit so the shadow reaches the surface without extending
				// far below it.
				projector.farClipPlane=hit.distance+0.5f;
			}
		}
	}
}
