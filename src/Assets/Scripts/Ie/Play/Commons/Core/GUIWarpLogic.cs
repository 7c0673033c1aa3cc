/*
 * Shows a one-off animated GUI texture at a screen position; Raise can set that position right
 * after AddComponent because Awake, which builds the texture, has already run by then.
 */
using UnityEngine;

public class GUIWarpLogic : MonoBehaviour {

	private const float PERIOD = 0.0625f;

	public static void Raise(Vector2 position)
	{
		GameObject obj = new GameObject("GUIWarp");
		obj.AddComponent<GUIWarpLogic>().texture.position = position;
	}

	private GUITextureEx texture;

	private void Awake()
	{
		texture = GUITextureEx.CreateGUITexture(gameObject, Resources.Load("General/Commons/Effects/GUIWarp/res/GUIWarpTexture") as Texture,
			Vector2.zero, 1f, new Rect(0, 0, 0.5f, 0.5f), 0.9f);
		GUIAnimator4 animator = GUIAnimator4.CreateAnimator(texture);
		animator.period = PERIOD;
		CountDestroyAction destroyAction = CountDestroyAction.Attach(gameObject);
		// Four animation periods, 0.25 s.
		destroyAction.period = PERIOD * 4;
	}
}
