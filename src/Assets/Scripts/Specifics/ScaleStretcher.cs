/*
 * Oscillates the local scale around its starting value, growing X while shrinking Y by the same
 * sine.
 */
using UnityEngine;

/// <summary>
/// スケールストレッチャー.
/// 
/// x軸、y軸の大きさを、sinで互いに逆向きに交互に変化させます。
/// </summary>

public class ScaleStretcher : MonoBehaviour
{

	public float period = 0.5f;
	public float amplitude = 0.1f;

	private float timer;
	private Vector3 initial;

	void Start()
	{
		initial = transform.localScale;
	}

	void Update()
	{
		// With period 0.5, one full cycle takes half a second; Z keeps its initial value.
		transform.localScale =
			initial +
			amplitude*new Vector3(
				Mathf.Sin(timer / period * 2f * Mathf.PI),
				-Mathf.Sin(timer / period * 2f * Mathf.PI),
				0);
		timer += Time.deltaTime;
	}
	
}
