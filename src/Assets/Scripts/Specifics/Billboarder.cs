/*
 * Each frame rotates the object so its local back axis points toward the camera.
 */
using UnityEngine;

/// <summary>
/// ビルボード.
/// 射影面を常にカメラの面に対し平行を保つよう回転をさせる処理です。
/// 球体などの回転対象の中心が、座標の基準位置となります。
/// </summary>
public class Billboarder : MonoBehaviour
{
	
	void Update()
	{
		Vector3 n = Vector3.back;
		Vector3 m = -Camera.main.transform.forward;
		Vector3 l = Vector3.Cross(n, m);
		// Skipped when the camera looks along Z, leaving the rotation unchanged.
		if(l != Vector3.zero)
		{
			Quaternion r = Quaternion.AngleAxis(
				Vector3.Angle(n, m),
				l
				);
			transform.rotation = r;
		}
	}
	
}
