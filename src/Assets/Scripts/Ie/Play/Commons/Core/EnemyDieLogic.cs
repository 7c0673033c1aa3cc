/*
 * Raise spawns the death-effect prefab at a position; each spawned instance's Awake picks its
 * material and attaches a destroy counter and animator.
 */
using UnityEngine;

public class EnemyDieLogic : MonoBehaviour {

	public static void Raise(Vector3 position)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("General/Commons/Effects/EnemyDie/EnemyDie"));
		prefab.transform.position = position;
	}
	
	private void Awake()
	{
        // Integer Random.Range excludes 3, so material 1 or 2.
        renderer.material = (Material)Resources.Load("General/Commons/Effects/EnemyDie/res/EnemyDieMaterial" + UnityEngine.Random.Range(1, 3));
		CountDestroyAction destroyAction = CountDestroyAction.Attach(gameObject);
		destroyAction.period = 1;
		Animator16 animator = Animator16.Attach(gameObject);
		animator.period = 0.0625f;
	}
}
