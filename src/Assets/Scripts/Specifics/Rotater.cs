/*
 * Spins the object continuously by an Euler rotation given per second.
 */
using UnityEngine;

/// <summary>
/// ローテータ.
/// 
/// 指定された軸に対して回転し続ける処理です。
/// </summary>
public class Rotater : MonoBehaviour
{
	
	public Vector3 rotationVelocity= Vector3.zero;
	
	void Start()
	{
	}
	
	void Update()
	{
		Quaternion r = Quaternion.Euler(rotationVelocity);
		// Slerping from identity by deltaTime takes this frame's share of that rotation, applied
		// in local space.
		r = Quaternion.Slerp(Quaternion.identity, r, Time.deltaTime);
		transform.rotation *= r;
	}

}
