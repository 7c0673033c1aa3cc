/*
 * Pins the object to a viewport point each frame with a camera-relative Euler rotation, sizing X
 * and Z from the main texture's pixels.
 */
using UnityEngine;

/// <summary>
/// ビュートランスフォームフィックススケール.
/// </summary>
[ExecuteInEditMode]
public class ViewTransformFixedScale : MonoBehaviour
{
	
	public Vector3 position = new Vector3(0.5f, 0.5f, 1);
	public Vector3 rotation = new Vector3(90, 180, 0);
	public float scale = 1;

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
		transform.position = Camera.main.ViewportToWorldPoint(position);
		transform.rotation = Camera.main.transform.rotation * Quaternion.Euler(rotation);
		// Y stays 1; with scale 1, a 256-pixel-wide texture gives an X of 256.
		transform.localScale = new Vector3(
			renderer.sharedMaterial.mainTexture.width * scale,
			1,
			renderer.sharedMaterial.mainTexture.height * scale);
	}
	
}
