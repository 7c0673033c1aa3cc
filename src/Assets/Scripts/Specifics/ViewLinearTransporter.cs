/*
 * Moves the ViewTransform on the same object at a constant velocity, in viewport units per second.
 */
using UnityEngine;

/// <summary>
/// ビュー線形トランスポーター.
/// </summary>
public class ViewLinearTransporter : MonoBehaviour
{
	
	public Vector3 velocity;
	
	private ViewTransform vTransform;
	
	void Start()
	{
		vTransform = gameObject.GetComponent<ViewTransform>();
	}
	
	void Update()
	{
		vTransform.position += velocity * Time.deltaTime;
	}
	
}
