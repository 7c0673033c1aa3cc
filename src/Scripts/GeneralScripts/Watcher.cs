/*
 * Same one-frame edge detection as IOWatcher, but the boolean comes from the shared Mediator
 * store.
 */
using UnityEngine;

public class Watcher : MonoBehaviour {
	bool buf;
	Mediator mediator;
	
	public string key;
	public bool flag {get; private set;}
	public bool flagged {get; private set;}
	public bool unflagged {get; private set;}
	
	void Awake () {
		// Attaching a Mediator here also creates the shared store if none exists yet, so Start can
		// read from it.
		this.mediator = Mediator.Attach (this.gameObject);
		this.flag = false;
		this.flagged = false;
		this.unflagged = false;
	}
	
	void Start () {
		this.flag = this.mediator.GetBool (this.key, false);
		this.buf = this.flag;
	}
	
	void LateUpdate () {
		this.buf = this.flag;
		this.flag = this.mediator.GetBool (this.key, false);
		this.flagged = this.flag && !this.buf;
		this.unflagged = !this.flag && this.buf;
	}
	
	public static Watcher Attach (GameObject obj) {
		var component = obj.GetComponent<Watcher>();
		return component==null ? obj.AddComponent<Watcher>() : component;
	}
}
