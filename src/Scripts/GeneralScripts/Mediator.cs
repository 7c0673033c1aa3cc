/*
 * Keeps per-type key/value tables shared through one static instance. Every getter and setter uses
 * the static mediator's tables, not its own, so any Mediator component is a handle to the same
 * data. Getters return def for absent keys, and setters overwrite.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mediator : MonoBehaviour {
	Dictionary<string,bool> boolBuffer;
	Dictionary<string,int> intBuffer;
	Dictionary<string,float> floatBuffer;
	Dictionary<string,string> stringBuffer;
	Dictionary<string,object> objectBuffer;
	
	bool isImplementor;
	
	#region Singleton

	static Mediator mediator=null;

	/// <summary>
	/// The first Mediator to wake creates a hidden object holding the shared instance. Setting the
	/// static field to this before AddComponent stops the new component's Awake, which Unity runs
	/// inside AddComponent, from creating yet another object. The next line then replaces it with
	/// the new component.
	/// </summary>
	void Awake () {
		if (Mediator.mediator==null) {
			var obj = new GameObject("mediator");
			obj.hideFlags = HideFlags.HideInHierarchy;
			Mediator.mediator = this;
			Mediator.mediator = obj.AddComponent<Mediator>();
			Mediator.mediator.Initialize();
		}
	}
	
	/// <summary>
	/// Only the shared instance is initialised; other Mediators keep null tables that the getters
	/// and setters never touch.
	/// </summary>
	void Initialize () {
		this.boolBuffer = new Dictionary<string, bool>();
		this.intBuffer = new Dictionary<string, int>();
		this.floatBuffer = new Dictionary<string, float>();
		this.stringBuffer = new Dictionary<string, string>();
		this.objectBuffer = new Dictionary<string, object>();
	}
	
	public bool GetBool (string key, bool def) {
		return mediator.boolBuffer.ContainsKey (key) ? mediator.boolBuffer [key] : def;
	}
	
	public int GetInt (string key, int def) {
		return mediator.intBuffer.ContainsKey (key) ? mediator.intBuffer [key] : def;
	}
	
	public float GetFloat (string key, float def) {
		return mediator.floatBuffer.ContainsKey (key) ? mediator.floatBuffer [key] : def;
	}
	
	public string GetString (string key, string def) {
		return mediator.stringBuffer.ContainsKey (key) ? mediator.stringBuffer [key] : def;
	}
	
	public object GetObject (string key, object def) {
		return mediator.objectBuffer.ContainsKey (key) ? mediator.objectBuffer [key] : def;
	}
	
	public void SetBool (string key, bool val) {
		mediator.boolBuffer[key] = val;
	}
	
	public void SetInt (string key, int val) {
		mediator.intBuffer[key] = val;
	}
	
	public void SetFloat (string key, float val) {
		mediator.floatBuffer[key] = val;
	}
	
	public void SetString (string key, string val) {
		mediator.stringBuffer[key] = val;
	}
	
	public void SetObject (string key, object val) {
		mediator.objectBuffer[key] = val;
	}
	
	public static Mediator Attach (GameObject obj) {
		var component = obj.GetComponent<Mediator>();
		return component==null ? obj.AddComponent<Mediator>() : component;
	}
	
	#endregion
}
