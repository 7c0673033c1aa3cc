/*
 * Each frame, in the editor too, scales a GUITexture so its image keeps its aspect ratio within a
 * size fraction of the screen, and places it at position measured from the top, with zOrder as
 * depth.
 */
using UnityEngine;

/// <summary>
/// GUIテクスチャトランスフォーム.
/// 縦横方向位置、幅、奥行き位置を指定できます。
/// 画像から、縁取り画面サイズに合わせます。
/// </summary>
[ExecuteInEditMode]
public class GuiTextureTransform : MonoBehaviour
{

	public int verticalIndex = 0;
	public int horizontalIndex = 0;
	public Vector2 position = new Vector2(0.5f, 0.5f);
	public float size = 0.5f;
	public float zOrder = 0.5f;
	public int verticalCount = 1;
	public int horizontalCount = 1;

	void Start()
	{
		Reset();
    }
	
	void Update()
	{
		Reset();
	}

	private void Reset()
	{
		if(guiTexture == null)
		{
			return;
		}
		if(guiTexture.texture == null)
		{
			return;
		}
		guiTexture.pixelInset = new Rect(0, 0, 0, 0);
		float w = (float)guiTexture.texture.width;
		float h = (float)guiTexture.texture.height;
		transform.rotation = Quaternion.identity;
		// Example: a 200x100 image on an 800x600 screen is wider than the screen, so x is 1 and y
		// is 0.5*800/600, about 0.67, both times size.
		transform.localScale = ((w * Screen.height)>(h * Screen.width)) ?
            new Vector3(1f, (h/w) * Screen.width / Screen.height, 0)*size : new Vector3((w/h) * Screen.height / Screen.width, 1f, 0)*size;
		transform.position = new Vector3(position.x, 1f - position.y, zOrder);
	}
	
}
