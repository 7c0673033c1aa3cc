/*
 * Keeps one hidden, scene-persistent system object that pauses time and audio while the window
 * lacks focus and saves on focus loss and on quit. Static accessors call Initialize lazily, which
 * in non-debug builds also takes a named mutex so a second running instance quits without saving.
 * Between BeginUnify and EndUnify, quitting sets the full-play Penalty.
 */
using UnityEngine;
using System.Threading;

/// <summary>
/// システムシングルトン.
/// </summary>
public class SystemSingleton : MonoBehaviour
{

	#region フィールド.

	private const string MUTEX_TEXT = "IAN0Unify";
	private static Mutex mutex;

	private static GameObject mSystemObject = null;
	private static SystemSingleton singleton = null;
    private static bool mPausing = false;
    private static bool mUnified = false;
	private static bool savePermittion = true;
	#endregion フィールド.

	#region 初期化.
	private static void Initialize()
	{
		if(singleton==null){
			mSystemObject = new GameObject("system");
			mSystemObject.hideFlags = HideFlags.HideInHierarchy;
			singleton = mSystemObject.AddComponent<SystemSingleton>();
			DontDestroyOnLoad(mSystemObject);
		}
		if (!Debug.isDebugBuild && mutex == null) 
		{
			Mutex boot = new Mutex(false, MUTEX_TEXT);
			// WaitOne(0) tests without blocking; a held mutex means another instance already runs.
			if (!boot.WaitOne(0, false))
			{
				savePermittion = false;
				Application.Quit();
			}
			else
			{
				mutex = boot;
			}
		}
	}
	#endregion 初期化.

	#region メソッド.
	
	public static void BeginUnify()
	{
		Initialize ();
		mUnified = true;
	}
	public static void EndUnify()
	{
		Initialize ();
		mUnified = false;
	}

	#endregion メソッド.

	#region プロパティ.
	
	public static GameObject systemObject
	{
		get
		{
			Initialize();
			return mSystemObject;
		}
	}

	public static bool pausing
	{
		get
		{
			Initialize ();
			return mPausing;
		}
	}

	#endregion プロパティ.

	#region ハンドラ.
	
	void OnApplicationFocus(bool focus)
	{
		mPausing = !focus;
		Time.timeScale = (focus ? 1 : 0);
		AudioListener.pause = !focus;
		if (!focus)
		{
			StrageSingleton.Save();
			System.GC.Collect();
		}
	}

	void OnApplicationQuit()
	{
		if (savePermittion)
		{
			if (mUnified)
			{
				// Penalty also writes NaN to the full-play Time.
				StrageSingleton.CurrentFullPlay.Penalty = true;
			}
			StrageSingleton.Save();
		}
		if (!Debug.isDebugBuild && mutex != null)
		{
			mutex.ReleaseMutex();
		}
	}
	
	#endregion ハンドラ.

}
