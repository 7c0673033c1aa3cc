/*
 * Raise puts a copy of the loaded Warp prefab at a point. Awake gives each copy its material and
 * attaches a CountDestroyAction and an Animator16, each with its period.
 */
using UnityEngine;

public class WarpLogic : MonoBehaviour {

	public static void Raise(Vector3 position)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("General/Commons/Effects/Warp/Warp"));
		prefab.transform.position = position;
	}
	
	private void Awake()
	{
		renderer.material = (Material)Resources.Load("General/Commons/Effects/Warp/res/WarpMaterial");
		CountDestroyAction destroyAction = CountDestroyAction.Attach(gameObject);
		destroyAction.period = 1;
		Animator16 animator = Animator16.Attach(gameObject);
		animator.period = 0.0625f;
	}
}
