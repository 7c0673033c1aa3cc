/*
 * Death action that takes over once the shared Life is 0 or less. It shows the Die view and fades
 * to GameOverScene in full play or MainScene in trial play. The two flags are checked separately.
 */
using UnityEngine;

public class IoDieAction : MonoBehaviour {

	private ViewParameter viewParameter;

	private Decision Condition()
	{
		if (StrageSingleton.CurrentMainPlay.Life <= 0)
		{
			return Decision.Occupy;
		}
		return Decision.Idle;
	}

	private void Awake()
	{
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Die";
        if (StrageSingleton.FullPlay)
        {
            FadeEndLogic.Raise("GameOverScene", 1, 1);
        }
        if (StrageSingleton.TrialPlay)
        {
            FadeEndLogic.Raise("MainScene", 1, 1);
        }
	}

}
