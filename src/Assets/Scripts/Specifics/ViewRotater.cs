/*
 * Adds rotationVelocity times deltaTime to the ViewTransform's Euler angles each frame, so
 * ViewTransform rebuilds its rotation.
 */
using UnityEngine;

/// <summary>
/// ビューローテータ.
/// 
/// 指定された軸に対して回転し続ける処理です。
/// ビュー視点で動作します。
/// </summary>
public class ViewRotater : MonoBehaviour
{

	public Vector3 rotationVelocity = Vector3.zero;

	private ViewTransform vTransform;

	void Start()
	{
		vTransform = gameObject.GetComponent<ViewTransform>();
	}

	void Update()
	{
		vTransform.eulerAngles += rotationVelocity * Time.deltaTime;
	}
	
}
