/*
 * Raise puts a copy of the loaded BlackWarp prefab at a point. Awake gives each copy its material
 * and attaches a CountDestroyAction and an Animator16, each with its period.
 */
using UnityEngine;

public class BlackWarpLogic : MonoBehaviour {

	public static void Raise(Vector3 position)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("General/Commons/Effects/BlackWarp/BlackWarp"));
		prefab.transform.position = position;
	}
	
	private void Awake()
	{
		renderer.material = (Material)Resources.Load("General/Commons/Effects/BlackWarp/res/BlackWarpMaterial");
		CountDestroyAction destroyAction = CountDestroyAction.Attach(gameObject);
		destroyAction.period = 1;
		Animator16 animator = Animator16.Attach(gameObject);
		animator.period = 0.0625f;
	}
}
