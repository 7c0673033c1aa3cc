/*
 * Each frame tilts the object by the angle between world up and the camera's backward vector, then
 * applies a stored rotation and a half turn about Y.
 */
using UnityEngine;

/// <summary>
/// ビルボードに対し、オイラー角から回転を加えます。
/// </summary>
[ExecuteInEditMode]
public class BillboardRotater : MonoBehaviour
{
	
	private Vector3 preEulerAngles = Vector3.zero;
	public Vector3 eulerAngles = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	
	void Update()
	{
		Vector3 n = Vector3.up;
		Vector3 m = -Camera.main.transform.forward;
		Vector3 l = Vector3.Cross(n, m);
		// Rotation is rebuilt only when the angles change.
		if (eulerAngles != preEulerAngles)
		{
			preEulerAngles = eulerAngles;
			rotation = Quaternion.Euler(eulerAngles);
		}
		// Skipped when the camera looks straight up or down.
		if(l != Vector3.zero)
		{
			Quaternion r = Quaternion.AngleAxis(
				-Vector3.Angle(n, m),
				l
				);
			transform.rotation = rotation * Quaternion.Euler(0, 180, 0) * r;
		}
	}

}
