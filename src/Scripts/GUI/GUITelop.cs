/*
 * Types out an array of text lines, one character per TEXT_SPEED seconds, over a backing strip
 * drawn from the gauge material. Assigning Text restarts the reveal. Update then picks a layout by
 * line count: a single line centred in the strip, or for several lines the current line typed one
 * LINE_HEIGHT above the previous one, with the oldest line scrolling away and fading. A null array
 * hides everything.
 */
using UnityEngine;
using System.Linq;

public class GUITelop : MonoBehaviour {
	/// <summary>
	/// Resetting line, character and timer makes the new text reveal from its start.
	/// </summary>
	public string[] Text {
		set {
			this.text = value;
			this.currentLine = 0;
			this.currentChar = 0;
			this.timer = 0;
		}
		
		get {
			return this.text;
		}
	}
	
	float TEXT_SPEED = 0.1f;
	float LINE_FEED = 0.5f;
	float LINE_HEIGHT = 0.083333336f;
	float LINE_BASE = 0.84f;
	
	GUITextureEx guiTextureEx;
	GUITextEx guiText1;
	GUITextEx guiText2;
	GUITextEx guiText3;
	int currentLine;
	int currentChar;
	float timer;
	string[] text;
	
	public static GUITelop Attach (GameObject obj) {
		var component = obj.GetComponent<GUITelop>();
		return component==null ? obj.AddComponent<GUITelop>() : component;
	}
	
	void Awake () {
		// The backing uses a sub-rectangle of the gauge material, and the three text slots start
		// empty and are placed each frame.
		this.guiTextureEx = GUITextureEx.CreateGUIMaterial (this.gameObject,
		(Material)Resources.Load ("General/res/Graphics/Materials/GUIGaugeMaterial"),
		new Vector2(0.5f, 0.88f), 0.85f,
		new Rect(0, 0.375f, 0.5f, 0.125f), 0.6f
		);
		this.guiText1 = GUITextEx.CreateGUIText (this.gameObject, string.Empty,
		Vector2.zero, 1f, 1f);
		this.guiText2 = GUITextEx.CreateGUIText (this.gameObject, string.Empty,
		Vector2.zero, 1f, 1f);
		this.guiText3 = GUITextEx.CreateGUIText (this.gameObject, string.Empty,
		Vector2.zero, 1f, 1f);
	}
	
	void Update () {
		if (this.text==null) {
			this.guiTextureEx.enabled = false;
			this.guiText1.enabled = false;
			this.guiText2.enabled = false;
			this.guiText3.enabled = false;
			
		} else if (this.text.Length==1) {
			this.guiTextureEx.enabled = true;
			
			this.guiText1.enabled = true;
			Vector2 extent = guiText1.GetTextExtent (this.text[0]);
			this.guiText1.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2 + this.LINE_HEIGHT/2);
			// Substring uses currentChar from the previous frame, so the first frame shows
			// nothing; a 12-character line is complete after about 1.2 seconds.
			this.guiText1.text = this.text[0].Substring (0, this.currentChar);
			
			this.currentChar = Mathf.Min ((int)(this.timer / TEXT_SPEED), this.text[this.currentLine].Length);
			this.timer += Time.deltaTime;
			
		} else {
			Vector2 extent;
			if (this.currentLine==0) {
				// 1st line only
				this.guiTextureEx.enabled = true;
				
				this.guiText1.enabled = true;
				extent = this.guiText1.GetTextExtent (this.text[0]);
				this.guiText1.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2);
				this.guiText1.text = this.text[0].Substring (0, this.currentChar);
				
				this.guiText2.enabled = false;
				this.guiText3.enabled = false;
				
			} else if (this.currentLine==1) {
				// 2 lines
				this.guiTextureEx.enabled = true;
				
				this.guiText1.enabled = true;
				extent = this.guiText1.GetTextExtent (this.text[0]);
				this.guiText1.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2);
				this.guiText1.text = this.text[0];
				
				this.guiText2.enabled = true;
				extent = this.guiText2.GetTextExtent (this.text[1]);
				this.guiText2.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2 + this.LINE_HEIGHT);
				this.guiText2.text = this.text[1].Substring (0, this.currentChar);
				
				this.guiText3.enabled = false;
				
			} else {
				// 3 lines
				this.guiTextureEx.enabled = true;
				
				// Fraction of LINE_FEED elapsed since the line advanced, capped at 1, so the
				// scroll takes 0.5 seconds while the new line is already being typed.
				float smoothStep = Mathf.Min (this.timer/this.LINE_FEED, 1);
				// As the fraction goes from 0 to 1, each slot's centre drops by one LINE_HEIGHT:
				// the line two back goes from LINE_BASE to one LINE_HEIGHT below it while fading,
				// the previous line from one LINE_HEIGHT above LINE_BASE to LINE_BASE, and the
				// typed line from two LINE_HEIGHT above to one.
				if (this.timer<this.LINE_FEED) {
					this.guiText3.enabled = true;
					extent = this.guiText3.GetTextExtent (this.text[this.currentLine-2]);
					this.guiText3.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2 - this.LINE_HEIGHT*smoothStep);
					this.guiText3.color = new Color(1, 1, 1, 1 - this.timer/this.LINE_FEED);
					this.guiText3.text = this.text[this.currentLine-2];
				}
				
				this.guiText1.enabled = true;
				extent = this.guiText3.GetTextExtent (this.text[this.currentLine-1]);
				this.guiText1.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2 - this.LINE_HEIGHT*(smoothStep-1));
				this.guiText1.text = this.text[this.currentLine-1];
				
				this.guiText2.enabled = true;
				extent = this.guiText3.GetTextExtent (this.text[this.currentLine]);
				this.guiText2.position = new Vector2(.5f - extent.x/2, this.LINE_BASE - extent.y/2 - this.LINE_HEIGHT*(smoothStep-2));
				this.guiText2.text = this.text[this.currentLine].Substring (0, this.currentChar);
				
			}
			
			// Advances as soon as the current line is fully typed, e.g. after 1.0 seconds for a
			// 10-character line; the last line never advances, so it stays shown.
			if (this.currentLine < this.text.Length - 1 && this.timer > this.text[this.currentLine].Length * TEXT_SPEED) {
				this.timer = 0;
				this.currentLine++;
			}
			// Recomputed after a possible advance, so a new line starts at 0 characters because
			// timer was reset.
			this.currentChar = Mathf.Min ((int)(this.timer / TEXT_SPEED), this.text[this.currentLine].Length);
			this.timer += Time.deltaTime;
		}
	}
}
