/*
 * Snaps the ViewTransform on the same object to its destination each time the accumulated time
 * exceeds the period.
 */
using UnityEngine;

/// <summary>
/// ビューレギュラーウォーパー.
/// </summary>
public class ViewRegularWarper : MonoBehaviour
{

	public Vector3 destination = Vector3.zero;
	public float period = 1.0f;

	private ViewTransform vTransform;
	private float mTimer;


	void Start()
	{
		vTransform = gameObject.GetComponent<ViewTransform>();
	}

	void Update()
	{
		mTimer += Time.deltaTime;
		if(mTimer > period)
		{
			// Resetting to zero drops any overshoot beyond the period.
			mTimer = 0;
			vTransform.position = destination;
		}
	}

}
