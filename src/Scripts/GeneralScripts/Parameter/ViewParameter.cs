/*
 * Holds one view string set from outside; Attach returns an existing instance or adds one.
 */
using UnityEngine;

public class ViewParameter : MonoBehaviour {
	public string view;
	
	public static ViewParameter Attach (GameObject obj) {
		var component = obj.GetComponent<ViewParameter>();
		return component==null ? obj.AddComponent<ViewParameter>() : component;
	}
}
