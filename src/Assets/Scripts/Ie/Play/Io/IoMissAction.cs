/*
 * Miss action that takes over when the fall listener is positive. It shows Die, takes one from the
 * shared Life, fades to reload the current level and destroys Io at once.
 */
using UnityEngine;

public class IoMissAction : MonoBehaviour {

	private FallListener fallListener;

	private LifeParameter lifeParameter;

	private ViewParameter viewParameter;

	private Decision Condition()
	{
		if (fallListener.Positive)
		{
			return Decision.Occupy;
		}
		return Decision.Idle;
	}

	private void Awake()
	{
		lifeParameter = LifeParameter.Attach(gameObject);
		fallListener = FallListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Die";
		StrageSingleton.CurrentMainPlay.Life--;
		FadeEndLogic.Raise(Application.loadedLevel, 1, 1);
		Destroy(gameObject);
	}


}
