/*
 * Stores a facing direction in the horizontal plane and sorts it into numbered quadrants or
 * sectors.
 */
using UnityEngine;

public class DirectionParameter : MonoBehaviour {
	#region Property Handling
	
	Vector3 mDirection = Vector3.forward;
	public Vector3 direction {
		get {
			return this.mDirection;
		}
		set {
			// Drops y and normalises; a zero horizontal vector is ignored, so the previous
			// direction stays.
			var vec = value;
			vec.y = 0;
			if (vec.magnitude==0) return;
			this.mDirection = Vector3.Normalize (vec);
		}
	}
	
	public int quadrant {
		get {
			// Gives 1 for x≥0, z≥0; 2 for x<0, z≥0; 3 when both are negative; and 4 for x≥0, z<0.
			// For example, 2.5 + 1.5·(−1) = 1.
			return (int) (2.5f + ((this.mDirection.x>=0 ? 1.5f : 0.5f) * (this.mDirection.z>=0 ? -1 : 1)));
		}
	}
	
	public int quarter {
		get {
			float angle = Vector3.Angle (new Vector3(this.mDirection.x, 0, this.mDirection.z), Vector3.forward);
			// 0 within 30° of forward, 2 beyond 150°, otherwise 3 on the +x side and 1 on the
			// other.
			if (angle < 30) {
				return 0;
			} else if (angle > 150) {
				return 2;
			} else {
				return this.mDirection.x > 0 ? 3 : 1;
			}
		}
	}
	
	public void Direct (Vector3 direction) {
		this.mDirection = direction;
	}
	
	#endregion
	
	public static DirectionParameter Attach (GameObject obj) {
		var component = obj.GetComponent<DirectionParameter>();
		return component==null ? obj.AddComponent<DirectionParameter>() : component;
	}
}
