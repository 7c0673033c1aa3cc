/*
 * Follows a boolean read from IOSingleton under key, exposing its current value and, for one
 * frame, whether it just turned true (flagged) or false (unflagged).
 */
using UnityEngine;

public class IOWatcher : MonoBehaviour {
	public string key;
	
	public bool flag {get; private set;}
	public bool flagged {get; private set;}
	public bool unflagged {get; private set;}
	bool buf;
	
	void Awake () {
		this.flag = false;
		this.flagged = false;
		this.unflagged = false;
	}
	
	void Start () {
		this.flag = IOSingleton.ReadBool (this.key, false);
		// Seeding buf with the first read means no edge is reported unless the value changes.
		this.buf = this.flag;
	}
	
	void LateUpdate () {
		this.buf = this.flag;
		this.flag = IOSingleton.ReadBool (this.key, false);
		this.flagged = this.flag && !this.buf;
		this.unflagged = !this.flag && this.buf;
	}
	
	public static IOWatcher Attach (GameObject obj) {
		IOWatcher component = obj.GetComponent<IOWatcher>();
		return component==null ? obj.AddComponent<IOWatcher>() : component;
	}
}
