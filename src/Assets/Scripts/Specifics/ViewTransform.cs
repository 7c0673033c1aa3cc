/*
 * Places the object from viewport coordinates and a camera-relative rotation, reapplied every
 * frame and in edit mode; other components move it by editing these fields.
 */
using UnityEngine;

/// <summary>
/// ビュートランスフォーム.
/// 
/// カメラから見た画面に対する、相対位置として、
/// ビュー位置を座標X、Y、ビュー姿勢を角度X、Y、Zで指定することで、位置を教えてくれます。
/// 主に現在カメラが見ている座標を、UV座標で指定したい時など便利です。
/// 
/// ビュー座標系は左下が(0, 0)右上が(1, 1)です。
/// Zはカメラからの奥行きです。
/// 
/// ビュー姿勢は、カメラの姿勢に対して角度X、Y、Zで加えます。
/// </summary>
[ExecuteInEditMode]
public class ViewTransform : MonoBehaviour
{

	/// <summary>
	/// The default is the screen centre, one unit from the camera.
	/// </summary>
	public Vector3 position = new Vector3(0.5f, 0.5f, 1);
	public Quaternion rotation = Quaternion.identity;
	public Vector3 eulerAngles = Vector3.zero;
	public Vector3 scale = Vector3.one;

	private Vector3 preEulerAngles = Vector3.zero;

	void Start()
	{
		ResetTRS();
	}
	
	void Update()
	{
        ResetTRS();
	}

	private void ResetTRS()
	{
		// Only a change to eulerAngles rebuilds rotation, so a rotation set directly lasts until
		// the angles change.
		if(eulerAngles != preEulerAngles)
		{
			preEulerAngles = eulerAngles;
			rotation = Quaternion.Euler(eulerAngles);
		}
		transform.position = Camera.main.ViewportToWorldPoint(position);
		transform.rotation = Camera.main.transform.rotation * rotation;
		transform.localScale = scale;
    }

}
