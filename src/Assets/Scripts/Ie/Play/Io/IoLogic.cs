/*
 * Controller for the Io player. Awake claims the player input layer, makes the camera follow Io,
 * attaches the shared listeners, and registers every Io action on a BasicActor. Each frame Update
 * counts play time, applies water drag and force, and turns input into action requests. Move gets
 * the input vector, and the act button requests Release or Attack depending on whether something
 * is held.
 */
using UnityEngine;

public class IoLogic : MonoBehaviour {

	private BasicActor actor;

	private WaterListener waterListener;

	private CatchListener catchListener;

	private DirectionParameter directionParameter;

	private void Awake()
	{
		InputSingleton.layer = InputSingleton.PLAYER_LAYER;
		CameraSingleton.Chase(gameObject);
		ShadowCaster.Attach(gameObject);
		waterListener = WaterListener.Attach(gameObject);
		catchListener = CatchListener.Attach(gameObject);
		directionParameter = DirectionParameter.Attach(gameObject);
		
		actor = BasicActor.Attach(gameObject);
		actor.AddAction<IoDieAction>("Die");
		actor.AddAction<IoMissAction>("Miss");
		actor.AddAction<IoDamageAction>("Damage");
		actor.AddAction<IoReleaseAction>("Release");
		actor.AddAction<IoAttackAction>("Attack");
		actor.AddAction<IoCatchAction>("Catch");
		actor.AddAction<IoMoveAction>("Move");
		actor.AddAction<IoFallAction>("Fall");
		actor.AddAction<IoStopAction>("Stop");
	}
	
	// Update is called once per frame
	private void Update()
	{
		StrageSingleton.CurrentMainPlay.Time += Time.deltaTime;

		// This is set every frame, so it also overrides the drag reset done when IoMoveAction
		// deactivates.
		rigidbody.drag = waterListener.positive ? 15 : 0;
		rigidbody.AddForce(waterListener.force);
		
		directionParameter.direction = InputSingleton.getDirection(InputSingleton.PLAYER_LAYER);
		if (InputSingleton.getDirected(InputSingleton.PLAYER_LAYER))
		{
            // The velocity is written before Request so the move action pushes along this frame's
            // input.
            actor.GetAction<IoMoveAction>().velocity = InputSingleton.getDirection(InputSingleton.PLAYER_LAYER);
			actor.Request("Move");
		}
		if (InputSingleton.getActing(InputSingleton.PLAYER_LAYER))
		{
			// The same button releases when holding something and attacks otherwise.
			if (catchListener.state == CatchListener.CatchState.Catched)
			{
				actor.Request("Release");
			}
			else
			{
				actor.Request("Attack");
			}
		}
	}

}
