/*
 * Measures the average frame rate over 5-second windows after a 2-second start-up delay and lowers
 * quality flags when it falls below 30. The first slow window turns Shadow off, and a later one
 * turns Culling on. Neither flag is ever restored.
 */
using UnityEngine;

public class QualitySingleton : MonoBehaviour {
	const float WAIT_PERIOD = 2;    // 起動からゲーム開始するまでに掛かる時間(この間は処理には加味されません)
	const float EVAL_INTERVAL = 5;  // 処理落ちを判定する間隔
	private static QualitySingleton singleton;
	private float timer = 0;
	private int frame = 0;
	private bool shadow = true;
	private bool culling = false;
	private bool waiting = true;

	public static void Initialize() {
		if(QualitySingleton.singleton == null) {
			singleton = SystemSingleton.systemObject.AddComponent<QualitySingleton>();
		}
	}

	public static bool Culling {
		get {
			Initialize();
			return singleton.culling;
		}
	}

	public static bool Shadow {
		get {
			Initialize();
			return singleton.shadow;
		}
	}
	
	private void Update () {
		timer += Time.deltaTime;
		frame++;
		if(waiting) {
			if(timer > WAIT_PERIOD) {
				waiting = false;
				timer = 0;
				frame = 0;
			}
		}
		else {
			float fps = (float)frame / timer;
			// For example, 120 frames in 5.02 seconds gives about 23.9 fps, which is below 30.
			if(timer > EVAL_INTERVAL) {
				if(fps < 30) {
					if(shadow) {
						shadow = false;
					}
					else if(!culling) {
						culling = true;
					}
				}
				frame = 0;
				// Subtracting the interval rather than zeroing carries the overshoot into the next
				// window.
				timer -= EVAL_INTERVAL;
			}
		}
	}
}
