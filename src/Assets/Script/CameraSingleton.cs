using UnityEngine;

/// <summary>
/// Static camera controller. The first public call adds one instance to
/// SystemSingleton.systemObject, and its FixedUpdate then drives the main camera. Visit and Chase
/// ease toward a point or an object, LookAt snaps to a point, and the shake calls add a vertical
/// wobble.
/// </summary>
public class CameraSingleton:MonoBehaviour{
	public static Vector3 cameraPosition{
		get{
			if(Camera.main==null){
				return Vector3.zero;
			}
			return Camera.main.gameObject.transform.position;
		}
	}
	
	static CameraSingleton singleton=null;
	static int mode=2;
	static Vector3 position=Vector3.zero;
	static bool shaking=false;
	static float shakeTimer=0;
	/// <summary>
	/// Offset from the framed point to the camera. The camera also faces along this vector, so the
	/// framed point stays in view.
	/// </summary>
	static Vector3 center=new Vector3(0,-1.2f,4);
	/// <summary>
	/// Fraction of the remaining gap closed per second of step time.
	/// </summary>
	static float unitSpeed=1.8f;
	
	// visit 
	static Vector3 target=Vector3.zero;
	
	// chase
	static GameObject chasedObject=null;
	
	void FixedUpdate(){
		switch(mode){
		case 0:// fixed
			break;
		case 1:// visit
			Vector3 toTarget=target-center-position;
			// With a 0.02 s step, each step closes 3.6% of the gap, so the approach slows as it
			// nears the target.
			position+=toTarget*Time.deltaTime*unitSpeed;
			break;
		case 2:// chase
			// A destroyed target drops the controller to fixed mode and skips this step's camera
			// update.
			if(chasedObject==null){
				mode=0;
				return;
			}
			Vector3 toChased=chasedObject.transform.position-center-position;
			position+=toChased*Time.deltaTime*unitSpeed;
			break;
		}
		// Runs while BeginShake holds or while Shake's 0.3 s timer has time left. The wobble is
		// added to the stored position, so it carries into later steps.
		if(shaking||shakeTimer>0){
			shakeTimer-=Time.deltaTime;
			position.y+=0.05f*Mathf.Sin(shakeTimer*Mathf.PI*64);
		}
		if(Camera.main!=null){
			GameObject cam=Camera.mainCamera.gameObject;
			cam.transform.position=position;
			Quaternion lookat=new Quaternion();
			// The rotation never changes; only the position moves.
			lookat.SetLookRotation(center);
			cam.transform.rotation=lookat;
		}
	}
	
	static void Initialize(){
		if(singleton==null){
			singleton=SystemSingleton.systemObject.AddComponent<CameraSingleton>();
		}
	}
	
	public static void Visit(Vector3 targetPosition){
		Initialize();
		target=targetPosition;
		mode=1;
	}

	public static void Chase(GameObject obj){
		Initialize();
		chasedObject=obj;
		mode=2;
	}
	
	public static void LookAt(Vector3 targetPosition){
		Initialize();
		position=targetPosition-center;
		mode=0;
	}
	public static void Shake(){
		Initialize();
		shakeTimer=0.3f;
	}
	public static void BeginShake(){
		Initialize();
		shaking=true;
	}
	public static void EndShake(){
		Initialize();
		shaking=false;
	}
}
