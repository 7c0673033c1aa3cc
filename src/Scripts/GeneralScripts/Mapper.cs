/*
 * Marker component with no state; Attach returns the existing instance or adds one.
 */
using UnityEngine;

public class Mapper : MonoBehaviour {
	public static Mapper Attach (GameObject obj) {
		var component = obj.GetComponent<Mapper>();
		return component==null ? obj.AddComponent<Mapper>() : component;
	}
}
