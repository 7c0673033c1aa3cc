/*
 * Counts time down by the frame time in each LateUpdate, clamped to [0, maxTime] so it stops at 0;
 * it starts at 2000 of a 9999 maximum.
 */
using UnityEngine;

public class TimeParameter : MonoBehaviour {
	#region Property Handling
	
	float mMaxTime = 9999f;
	float mTime = 2e3f;
	
	public float maxTime {
		get {
			return this.mMaxTime;
		}
		set {
			this.mMaxTime = Mathf.Max (value, 0);
		}
	}

	public float time {
		get {
			return this.mTime;
		}
		set {
			this.mTime = Mathf.Clamp (value, 0, this.mMaxTime);
		}
	}
	
	#endregion
	
	void LateUpdate () {
		this.time -= Time.deltaTime;
	}
	
	public static TimeParameter Attach (GameObject obj) {
		var component = obj.GetComponent<TimeParameter>();
		return component==null ? obj.AddComponent<TimeParameter>() : component;
	}
}
