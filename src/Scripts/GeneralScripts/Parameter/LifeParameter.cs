/*
 * Holds life clamped to [0, maxLife], with maxLife kept non-negative.
 */
using UnityEngine;

public class LifeParameter : MonoBehaviour {
	#region Property Handling
	
	float mMaxLife = 1;
	float mLife = 1;
	
	public float maxLife {
		get {
			return this.mMaxLife;
		}
		// Lowering maxLife does not re-clamp the current life; it is clamped only on its next
		// assignment.
		set {
			this.mMaxLife = Mathf.Max (value, 0);
		}
	}

	public float life {
		get {
			return this.mLife;
		}
		set {
			this.mLife = Mathf.Clamp (value, 0, this.mMaxLife);
		}
	}
	
	#endregion
	
	public static LifeParameter Attach (GameObject obj) {
		var component = obj.GetComponent<LifeParameter>();
		return component==null ? obj.AddComponent<LifeParameter>() : component;
	}
}
