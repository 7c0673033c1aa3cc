/*
 * Idle action that shows Stop, switching each frame to BringStop while something is held, and
 * clears the view on deactivation.
 */
using UnityEngine;

public class IoStopAction : MonoBehaviour {

	private Decision Condition;

	private CatchListener catchListener;

	private ViewParameter viewParameter;

	private void Awake()
	{
		catchListener = CatchListener.Attach(gameObject);
		viewParameter = ViewParameter.Attach(gameObject);
	}

	private void OnActivate()
	{
		viewParameter.view = "Stop";
	}

	private void Update()
	{
        if (catchListener.state == CatchListener.CatchState.Catched)
        {
            viewParameter.view = "BringStop";
        }
        else
        {
            viewParameter.view = "Stop";
        }
	}
	
	private void OnDeactivate()
	{
		viewParameter.view = null;
	}

}
