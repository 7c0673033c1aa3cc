/*
 * Each frame, also in edit mode, places this object at the target's position plus a fixed offset;
 * it does nothing without a target.
 */
using UnityEngine;

/// <summary>
/// 相対トランスポーター.
/// 
/// 指定されたオブジェクトに対して、相対位置を保ち続けるように位置を代入します。
/// </summary>
[ExecuteInEditMode]
public class RelativeTransposer : MonoBehaviour
{
	
	public GameObject target = null;
	public Vector3 position = Vector3.zero;
	
	void Start()
	{
	}
	
	void Update()
	{
		if (target != null)
		{
			transform.position = target.transform.position + position;
		}
	}

}
