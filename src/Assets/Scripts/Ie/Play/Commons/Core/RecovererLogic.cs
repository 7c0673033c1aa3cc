/*
 * Raise instantiates the recoverer prefab at a point and gives it an amount; each frame Update
 * checks its AllyListener (radius 1) and, once that is positive, adds the amount to the current
 * play's life and destroys the object.
 */
using UnityEngine;

public class RecovererLogic : MonoBehaviour {

	public static void Raise(Vector3 position, float amount)
	{
		GameObject prefab = (GameObject)Instantiate(Resources.Load("General/Commons/Effects/Recoverer/Recoverer"));
		prefab.transform.position = position;
		prefab.GetComponent<RecovererLogic>().amount = amount;
	}

	private float amount;

	private AllyListener allyListener;

	private void Awake()
	{
		allyListener = AllyListener.Attach(gameObject);
		allyListener.radius = 1.0f;
	}

	private void Update()
	{
		if (allyListener.Positive)
		{
			StrageSingleton.CurrentMainPlay.Life += amount;
			Destroy(gameObject);
		}
	}
}
