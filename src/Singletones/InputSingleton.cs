/*
 * Polls touch, mouse and joystick once per frame into static flags and vectors. Held states become
 * one-frame Begin and End edges by comparison with the previous frame. The public getters merge
 * these with Unity's named buttons and axes. Each getter returns false or zero unless its layer
 * argument equals the current layer, so only one consumer at a time sees input. The first getter
 * call adds the component to the system object, and from then on its Update keeps the touch and
 * joystick state current.
 */
using System;
using UnityEngine;

public class InputSingleton : MonoBehaviour {
	
	private static InputSingleton singleton = null;
	
	public const int NO_LAYER = 0;
	public const int MENU_LAYER = 1;
	public const int PLAYER_LAYER = 2;
	

	/// <summary>
	/// Touch action means two or more fingers are down. Begin and End are true only for the single
	/// frame in which that changes.
	/// </summary>
	public static bool touchActionBegin = false;
	public static bool touchActing       = false;
	public static bool touchActionEnd   = false;

	private static bool joystickDirectBegin = false;
	private static bool touchDirectBegin = false;
	private static bool joystickDirectEnd = false;
	private static bool touchDirectEnd = false;
	private static bool joystickDirected = false;
	private static bool touchDirected   = false;

	private static Vector2 mouseDirection = Vector2.zero;
	private static Vector2 touchDirection = Vector2.zero;
	
	private bool started = false;
	private Vector3 startMousePos = Vector3.zero;
	private Vector3 preMousePos = Vector3.zero;
	
	private void Update () {
		// initialize touch state
		touchDirection = Vector3.zero;

		// touch device directional check
		if(Input.multiTouchEnabled) {
			Vector2 rel = Vector3.zero;
			bool exist = touchDirected;
			bool acting = touchActing;

			// action
			touchActing = Input.touchCount > 1;

			// direct
			touchDirected = false;
			foreach(Touch touch in Input.touches) {
				touchDirected = true;
				rel += touch.deltaPosition;
			}
			// Edge flags are cleared before being recomputed, so a Begin or End set last frame
			// lasts exactly one frame.
			if(touchDirectBegin) {
				touchDirectBegin = false;
			}
			if(touchDirectEnd) {
				touchDirectEnd = false;
			}
			if(!exist && touchDirected) {
				touchDirectBegin = true;
			}
			if(exist && !touchDirected) {
				touchDirectEnd = true;
			}
		
			if(touchActionBegin) {
				touchActionBegin = false;
			}
			if(touchActionEnd) {
				touchActionEnd = false;
			}
			if(!acting && touchActing) {
				touchActionBegin = true;
			}
			if(acting && !touchActing) {
				touchActionEnd = true;
			}

			rel = Vector2.ClampMagnitude(rel, 1);
			// touchDirection was just zeroed, so this scales the clamped delta by its own length.
			// A delta of (0.3, 0.4), length 0.5, becomes (0.15, 0.2), while a full-length delta
			// passes unchanged, which damps small finger movements.
			touchDirection = Vector3.Lerp(touchDirection, rel, rel.magnitude);
			Vector2.ClampMagnitude(mouseDirection, 1);
		}

		// mouse device directional check
		if(Input.GetButton("Mouse Refrect")) {
			float mx = Mathf.Clamp(Input.GetAxis("Mouse X"), -1f, 1f);
			float my = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1f, 1f);
			Vector2 rel = new Vector2(mx, my);
			rel = Vector2.ClampMagnitude(rel, 1);
			// Lerping from the previous mouse direction by the new movement's length lets large
			// movements take over at once, while small ones blend with the previous direction.
			// Releasing the button zeroes the direction.
			mouseDirection = Vector3.Lerp(mouseDirection, rel, rel.magnitude);
			Vector2.ClampMagnitude(mouseDirection, 1);
		}
		else {
			mouseDirection = Vector2.zero;
		}

		// joystick directional check
		bool joystickExist = joystickDirected;
		// Any non-zero joystick axis counts as directed.
		joystickDirected = Input.GetAxis("Joystick X") != 0 || Input.GetAxis("Joystick Y") != 0;
		if(joystickDirectBegin) {
			joystickDirectBegin = false;
		}
		if(joystickDirectEnd) {
			joystickDirectEnd = false;
		}
		if(!joystickExist && joystickDirected) {
			joystickDirectBegin = true;
		}
		if(joystickExist && !joystickDirected) {
			joystickDirectEnd = true;
		}
	}
	
	private static void Initialize() {
		if(singleton == null) {
			singleton = SystemSingleton.systemObject.AddComponent<InputSingleton>();
		}
	}
	
	/// <summary>
	/// Active layer, starting at NO_LAYER. Getters answer only for callers that pass this exact
	/// value.
	/// </summary>
	private static int mLayer = NO_LAYER;
	public static int layer {
		set { mLayer = value; }
		get { return mLayer; }
	}
	
	public static bool getActionBegin(int layer) {
		Initialize();
		return layer == mLayer && (Input.GetButtonDown("Action") || touchActionBegin);
	}
	public static bool getActing(int layer) {
		Initialize();
		return layer == mLayer && (Input.GetButton("Action") || touchActing);
	}
	public static bool getActionEnd(int layer) {
		Initialize();
		return layer == mLayer && (Input.GetButtonUp("Action") || touchActionEnd);
	}
	public static bool getDirectBegin(int layer) {
		Initialize();
		return layer == mLayer && (
			Input.GetButtonDown("Keyboard X") ||
			Input.GetButtonDown("Keyboard Y") ||
			joystickDirectBegin ||
			touchDirectBegin ||
			Input.GetButtonDown("Mouse Refrect"));
	}
	public static bool getDirectEnd(int layer) {
		Initialize();
		return layer == mLayer && (
			Input.GetButtonUp("Keyboard X") ||
			Input.GetButtonUp("Keyboard Y") ||
			joystickDirectEnd ||
			touchDirectEnd ||
			Input.GetButtonUp("Mouse Refrect"));
	}
	public static bool getDirected(int layer) {
		Initialize();
		return layer == mLayer && (
			Input.GetButton("Keyboard X") ||
			Input.GetButton("Keyboard Y") ||
			joystickDirected ||
			touchDirected ||
			Input.GetButton("Mouse Refrect"));
	}
	/// <summary>
	/// Keyboard and joystick axes are summed with the mouse and touch vectors and clamped to length
	/// 1. The 2D y becomes z, so the result lies on the horizontal XZ plane.
	/// </summary>
	public static Vector3 getDirection(int layer) {
		Initialize();
		if(layer == mLayer && getDirected(layer)) {
			Vector2 dir = Vector3.zero;
			dir.x = Input.GetAxis("Keyboard X") + Input.GetAxis("Joystick X");
			dir.y = Input.GetAxis("Keyboard Y") + Input.GetAxis("Joystick Y");
			dir = Vector2.ClampMagnitude(dir + mouseDirection + touchDirection, 1);
			return new Vector3(dir.x, 0, dir.y);
		}
		return Vector3.zero;
	}
	/// <summary>
	/// Same sum as getDirection but without the touch vector, returned as a plain 2D vector.
	/// </summary>
	public static Vector2 getDirection2D(int layer) {
		Initialize();
		Vector2 dir = Vector2.zero;
		if(layer == mLayer && getDirected(layer)) {
			dir.x = Input.GetAxis("Keyboard X") + Input.GetAxis("Joystick X");
			dir.y = Input.GetAxis("Keyboard Y") + Input.GetAxis("Joystick Y");
			dir = Vector2.ClampMagnitude(dir + mouseDirection, 1);
		}
		return dir;
	}
	/// <summary>
	/// Needs near-full deflection along one axis. Keyboard X of -1 alone gives -1 and counts. The
	/// same input together with Y of 1 clamps to about (-0.707, 0.707), so a diagonal fires neither
	/// left nor up.
	/// </summary>
	public static bool getDirectionLeft(int layer) {
		return InputSingleton.getDirection2D(layer).x < -0.99;
	}
	public static bool getDirectionRight(int layer) {
		return InputSingleton.getDirection2D(layer).x > 0.99;
	}
	public static bool getDirectionUp(int layer) {
		return InputSingleton.getDirection2D(layer).y > 0.99;
	}
	public static bool getDirectionDown(int layer) {
		return InputSingleton.getDirection2D(layer).y < -0.99;
	}
}
