/*
 * Keeps viewport-space fields and the object's transform in sync both ways against Camera.main:
 * position is a viewport point with z as distance from the camera, rotation is relative to the
 * camera, and scale is copied as is. The pre fields cache the last synced values, so Update can
 * tell which side changed.
 */
using UnityEngine;

/// <summary>
/// ビュートランスフォーム拡張.
/// 
/// カメラから見た画面に対する、相対位置として、
/// ビュー位置を座標X、Y、ビュー姿勢を角度X、Y、Zで指定することで、位置を教えてくれます。
/// 主に現在カメラが見ている座標を、UV座標で指定したい時など便利です。
/// 
/// ビュー位置のデータとワールド位置のデータを同時に管理します。
/// 
/// ビュー座標系は左下が(0, 0)右上が(1, 1)です。
/// Zはカメラからの奥行きです。
/// 
/// ビュー姿勢は、カメラの姿勢に対して角度X、Y、Zで拾います。
/// </summary>
public class ViewTransformEx : MonoBehaviour
{
	
	public Vector3 position = new Vector3(0.5f, 0.5f, 1);
	public Vector3 eulerAngles = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;

	private Vector3 prePosition;
	private Vector3 preScale;
	private Quaternion preRotation;

	private Vector3 preViewPosition;
	private Vector3 preViewEulerAngles;
	private Vector3 preViewScale;
	private Quaternion preViewRotation;

	void Start()
	{
		preViewPosition = position;
		preViewEulerAngles = eulerAngles;
		preViewRotation = rotation;
		preViewScale = scale;
		transform.position = Camera.main.ViewportToWorldPoint(position);
		transform.rotation = Camera.main.transform.rotation * rotation;
		transform.localScale = scale;
		prePosition = transform.position;
		preRotation = transform.rotation;
		preScale = transform.localScale;
	}
	
	/// <summary>
	/// Only changes trigger a sync; moving the camera alone leaves both the transform and the
	/// fields where they are.
	/// </summary>
	void Update()
	{
		// Transform-side changes are pulled first and refresh the preView caches, so the later
		// checks skip them; if both sides changed in one frame, the transform wins.
		if (transform.position != prePosition)
		{
			prePosition = transform.position;
			position = Camera.main.WorldToViewportPoint(transform.position);
			preViewPosition = position;
		}
		if (transform.rotation != preRotation)
		{
			preRotation = transform.rotation;
			rotation = Quaternion.Inverse(Camera.main.transform.rotation) * transform.rotation;
			eulerAngles = rotation.eulerAngles;
			preViewRotation = rotation;
			preViewEulerAngles = eulerAngles;
		}
		if (transform.localScale != preScale)
		{
			preScale = transform.localScale;
			scale = transform.localScale;
			preViewScale = scale;
		}
		if (preViewPosition != position)
		{
			preViewPosition = position;
			transform.position = Camera.main.ViewportToWorldPoint(position);
			prePosition = transform.position;
		}
		// Euler edits are checked before quaternion edits and refresh preViewRotation, so an Euler
		// change is not applied twice.
		if(preViewEulerAngles != eulerAngles)
		{
			rotation.eulerAngles = eulerAngles;
			preViewRotation = rotation;
			preViewEulerAngles = eulerAngles;
			transform.rotation = Camera.main.transform.rotation * rotation;
			preRotation = transform.rotation;
		}
		if (preViewRotation != rotation)
		{
			eulerAngles = rotation.eulerAngles;
			preViewRotation = rotation;
			preViewEulerAngles = eulerAngles;
			transform.rotation = Camera.main.transform.rotation * rotation;
			preRotation = transform.rotation;
		}
		if (preViewScale != scale)
		{
			preViewScale = scale;
			transform.localScale = scale;
			preScale = transform.localScale;
		}
	}
}
