using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	// Job 28: the warp effects play their cells at the point and go.
	[Theory]
	[InlineData("Warp")]
	[InlineData("BlackWarp")]
	public void WarpEffectsPlayTheirCellsAndGo(string effect)
	{
		Vector3 at = new Vector3(1, 2, 3);
		if (effect == "Warp") WarpLogic.Raise(at); else BlackWarpLogic.Raise(at);
		GameObject warp = Find(effect + "(Clone)");
		Assert.Equal(at, warp.transform.position);
		Assert.NotNull(warp.renderer.sharedMaterial);

		Engine.Run(0.5f);
		TextureCell cell = warp.GetComponent<TextureCell>();
		Assert.Equal(4, cell.horizontalCount);
		Assert.InRange(cell.index, 6, 9);

		Engine.Run(0.6f);
		Assert.True(warp == null);
	}

	[Fact]
	public void GuiWarpAnimatesOnTheScreenAndGoes()
	{
		GUIWarpLogic.Raise(new Vector2(0.5f, 0.5f));
		GameObject warp = Find("GUIWarp");
		GUITextureEx texture = warp.GetComponent<GUITextureEx>();
		Assert.Equal(new Vector2(0.5f, 0.5f), texture.position);

		Engine.Run(0.1f);
		Assert.Equal(0.5f, texture.texCoords.x);

		Engine.Run(0.2f);
		Assert.True(warp == null);
		Assert.Equal(0, Count("guiMaterial"));
	}
}
