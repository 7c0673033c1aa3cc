/*
 * Draws a circle of the given radius on the XZ plane through the attached LineRenderer, once at
 * start.
 */
using UnityEngine;

public class RedLineLogic : MonoBehaviour
{
	/// <summary>
	/// 半径
	/// </summary>
	public float radius = 3f;
	/// <summary>
	/// 線の本数
	/// </summary>
	private const int LINE_COUNT = 32;
	
	/// <summary>
	/// One extra vertex repeats the first point (angle 2π) so the loop closes.
	/// </summary>
	private void Start()
	{
		// 線レンダラーを得る
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		
		// バーテックス数を設定
		lineRenderer.SetVertexCount(LINE_COUNT + 1);
		
		// 点の数だけループ
		for(int i = 0; i <= LINE_COUNT; i ++)
		{
			// ラインレンダラーに位置を設定(極座標)
			lineRenderer.SetPosition(i, 
			                         new Vector3(Mathf.Cos(2.0f * i * Mathf.PI / LINE_COUNT), 0.0f, Mathf.Sin(2.0f * i * Mathf.PI / LINE_COUNT)) * radius);
		}
	}
}
