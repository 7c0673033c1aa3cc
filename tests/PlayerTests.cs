using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	// Io on the floor of a trial stage, as the stage levels put it in.
	static GameObject PlayIo(Vector3 position)
	{
		StrageSingleton.BeginTrialPlay(1);
		Scenes.Floor();
		return Scenes.Io(position);
	}

	// A still object with a trigger collider and the given part, such as water or a sign.
	static T Touching<T>(Vector3 position, float radius) where T : Component
	{
		GameObject o = new GameObject(typeof(T).Name);
		o.transform.position = position;
		SphereCollider c = o.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.radius = radius;
		return o.AddComponent<T>();
	}

	static string[] Shown(GameObject o)
	{
		return o.GetComponents<GUITextEx>().Where(t => t.enabled).Select(t => t.text).ToArray();
	}

	// Job 11: the keyboard and the touch drag push Io the way they point, and Io faces it; let go, it
	// stops on the floor, and the camera follows it.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InputPushesIoAlongXAndTurnsItThatWay(bool touch)
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		Engine.Run(0.1f);
		if (touch)
		{
			Input.multiTouchEnabled = true;
			Engine.SetTouches(new Vector2(8, 0));
		}
		else Engine.SetInput("Keyboard X", 1);

		Engine.Run(1);
		// The speed is left loose: after 1 s of pushing, Io must be between 0.5 and 2 along x.
		Assert.InRange(io.transform.position.x, 0.5f, 2);
		Assert.Equal(0.5f, io.transform.position.y, 2);
		Assert.Equal(Vector3.right, io.GetComponent<DirectionParameter>().direction);
		Assert.Equal(3, io.transform.FindChild("View").GetComponent<TextureCell>().verticalIndex);
		Assert.Equal("Walk", io.GetComponent<ViewParameter>().view);

		// Letting go ends the push; Io keeps facing the way it went.
		if (touch) Engine.SetTouches(); else Engine.SetInput("Keyboard X", 0);
		Vector3 released = io.transform.position;
		Engine.Run(0.1f);
		Assert.NotEqual("Walk", io.GetComponent<ViewParameter>().view);
		Assert.Equal(Vector3.right, io.GetComponent<DirectionParameter>().direction);
		Engine.Run(3);
		// Io ends within 0.5 of where it was let go 3 s earlier, so it stops rather than drifts.
		Near(released, io.transform.position, 0.5f);
		Near(io.transform.position + new Vector3(0, 1.2f, -4), Camera.main.transform.position, 0.05f);
	}

	// Job 11: walking in the air shows the fall; in water Io swims with drag.
	[Fact]
	public void IoFallsAndSwimsWithDragInWater()
	{
		GameObject io = PlayIo(new Vector3(0, 3, 0));
		// The water starts far out of reach at y 50 and is moved onto Io later, so Io meets it
		// without walking.
		WaterEmitter water = Touching<WaterEmitter>(new Vector3(0, 50, 0), 3);
		Engine.SetInput("Keyboard X", 1);
		// From y 3, 0.4 s is not enough to reach the floor, so the view is the fall.
		Engine.Run(0.4f);
		Assert.Equal("Fall", io.GetComponent<ViewParameter>().view);
		Engine.Run(0.5f);
		water.transform.position = new Vector3(0, 0.5f, 0);
		Engine.Run(0.5f);
		Assert.Equal(15, io.rigidbody.drag);
		Assert.Equal("Swim", io.GetComponent<ViewParameter>().view);

		water.transform.position = new Vector3(0, 50, 0);
		Engine.Run(0.2f);
		Assert.Equal(0, io.rigidbody.drag);
		Assert.Equal("Walk", io.GetComponent<ViewParameter>().view);
	}

	// Job 12: Action with empty hands raises the barrier, which hits an enemy once and drains life.
	[Fact]
	public void ActionRaisesTheBarrierThatHurtsAnEnemy()
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		GameObject barrier = io.transform.FindChild("IoBarrierView").gameObject;
		GameObject pom = Scenes.Character("Pom", new Vector3(1.2f, 0.5f, 0));
		Scenes.View<PomView>(pom);
		pom.AddComponent<PomLogic>();
		Assert.False(barrier.active);

		Engine.SetInput("Action", 1);
		Engine.Frame(1 / 60f);
		Assert.True(barrier.active);
		Assert.True(barrier.GetComponent<AttackEmitter>().enabled);
		Engine.Run(0.1f);
		Assert.Equal(0, pom.GetComponent<LifeParameter>().life);
		// The emitter is off again after the hit, so the enemy is hit only once.
		Assert.False(barrier.GetComponent<AttackEmitter>().enabled);

		Engine.Run(0.9f);
		Assert.Equal(3.8f, StrageSingleton.CurrentMainPlay.Life, 1);
		// Unity's == treats a destroyed object as null, so this checks that Pom is gone.
		Assert.True(pom == null);
		Engine.SetInput("Action", 0);
		Engine.Run(0.1f);
		Assert.False(barrier.active);
	}

	// Job 13: touching a carryable object catches it; Action lets it go.
	[Fact]
	public void IoCatchesWhatItTouchesAndActionReleasesIt()
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		CatchEmitter box = Touching<CatchEmitter>(new Vector3(0.8f, 0.5f, 0), 0.5f);
		Engine.Run(0.5f);
		Assert.True(box.catched);
		Assert.Same(io, box.catcherObject);
		Assert.Equal("BringStop", io.GetComponent<ViewParameter>().view);

		Engine.SetInput("Action", 1);
		Engine.Run(0.1f);
		Assert.False(box.catched);
		Assert.Equal("Release", io.GetComponent<ViewParameter>().view);
		// The release shows its frames from the first, 0.05 s each.
		Assert.Equal(2, io.transform.FindChild("View").GetComponent<TextureCell>().horizontalIndex);
		// The same Action that raises the barrier with empty hands only lets go of what is held.
		Assert.False(io.transform.FindChild("IoBarrierView").gameObject.active);
	}

	// Job 14: a hurtful touch costs life and throws Io back, with the pinch sound when life falls to 1.
	[Theory]
	[InlineData(4, "Damage")]
	[InlineData(2, "IoPinch")]
	public void DamageLowersLifeAndPushesIoBack(float life, string sound)
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		// From 2 the touch leaves 1, which brings the pinch sound; from 4 it leaves 3 and the
		// plain damage sound.
		StrageSingleton.CurrentMainPlay.Life = life;
		Touching<DamageEmitter>(new Vector3(0.8f, 0.5f, 0), 0.5f);
		Engine.Run(0.5f);
		Assert.Equal(life - 1, StrageSingleton.CurrentMainPlay.Life);
		Assert.True(io.transform.position.x < -1);
		Assert.Equal(AllyState.Damaged, io.GetComponent<AllyEmitter>().state);
		Assert.Equal(sound, SystemSingleton.systemObject.GetComponent<AudioSource>().clip.name);
	}

	/// <summary>
	/// A death waits: nothing loads at once, and a second later a full play goes to GameOverScene
	/// and a trial back to MainScene.
	/// </summary>
	[Theory]
	[InlineData(true, "GameOverScene")]
	[InlineData(false, "MainScene")]
	public void IoDiesAtLifeZero(bool full, string level)
	{
		var loaded = Levels("MainScene", "GameOverScene");
		if (full) StrageSingleton.BeginFullPlay(); else StrageSingleton.BeginTrialPlay(1);
		Scenes.Floor();
		GameObject io = Scenes.Io(new Vector3(0, 0.5f, 0));
		StrageSingleton.CurrentMainPlay.Life = 1;
		Touching<DamageEmitter>(new Vector3(0.8f, 0.5f, 0), 0.5f);
		Engine.Run(0.5f);
		Assert.Equal(0, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal("Die", io.GetComponent<ViewParameter>().view);
		Assert.Empty(loaded);
		Engine.Run(1);
		Assert.Equal(new[] { level }, loaded);
	}

	[Fact]
	public void FallingBelowTheLimitCostsALifeAndReloadsTheLevel()
	{
		var loaded = Levels("MainScene", "Stage1101");
		// Begin loads the stage itself, which is the first name in the list; the second is the
		// reload.
		Engine.Begin("Stage1101");
		StrageSingleton.BeginTrialPlay(1);
		GameObject io = Scenes.Io(new Vector3(0, -49, 0));
		Engine.Run(0.5f);
		Assert.True(io == null);
		Assert.Equal(3, StrageSingleton.CurrentMainPlay.Life);
		Engine.Run(1);
		Assert.Equal(new[] { "Stage1101", "Stage1101" }, loaded);
	}

	// Job 15: the sprite's material and cell follow the view state; the ring follows the life.
	[Fact]
	public void IoViewAndLifeRingFollowStateAndLife()
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		Renderer view = io.transform.FindChild("View").renderer;
		TextureCell cell = view.GetComponent<TextureCell>();
		Engine.Run(0.5f);
		Assert.Equal("IoStopMaterial", view.sharedMaterial.name);
		Assert.Equal(2, cell.horizontalIndex);

		Engine.SetInput("Action", 1);
		Engine.Run(0.1f);
		Assert.Equal("IoActionMaterial", view.sharedMaterial.name);
		Assert.InRange(cell.horizontalIndex, 2, 3);
		Engine.SetInput("Action", 0);

		GameObject ring = io.transform.FindChild("LifeRing").gameObject;
		StrageSingleton.CurrentMainPlay.Life = 2;
		Engine.Run(1.5f);
		Assert.Equal(31, ring.GetComponent<TextureCell>().index);
		Assert.Equal(0.5f, cell.color.r, 3);
		Assert.True(ring.renderer.enabled);
		// The ring shows 1.5 s after the life changes and is hidden 5.5 s after it.
		Engine.Run(4);
		Assert.False(ring.renderer.enabled);
	}

	// Job 16: the HUD shows the life gauge for a while after a change, the time always, and a sign's text.
	[Fact]
	public void HudShowsLifeAfterAChangeTimeAndTheTelop()
	{
		GameObject io = PlayIo(new Vector3(0, 0.5f, 0));
		Engine.Run(3.5f);
		// Before any change only the time shows, in whole seconds with four digits: 3.5 s reads
		// 0003.
		Assert.Equal(new[] { "0003" }, Shown(io));

		StrageSingleton.CurrentMainPlay.Life = 2;
		Engine.Run(0.1f);
		Assert.Contains("50%", Shown(io));

		TextEmitter sign = Touching<TextEmitter>(new Vector3(0.5f, 0.5f, 0), 0.5f);
		sign.text = new[] { "Hello" };
		Engine.Run(1);
		// Same proves the telop holds the sign's own array, not a copy.
		Assert.Same(sign.text, io.GetComponent<GUITelop>().Text);
		Assert.Contains("Hello", Shown(io));

		sign.transform.position = new Vector3(5, 0.5f, 0);
		Engine.Run(0.1f);
		Assert.Null(io.GetComponent<GUITelop>().Text);
		Assert.DoesNotContain("Hello", Shown(io));
	}

	// Job 37: a mouse drag past 3 pixels turns into a direction; letting go clears it. The right
	// button begins and holds the action.
	[Fact]
	public void PlayerInputTurnsAMouseDragIntoFlags()
	{
		PlayerInput input = new GameObject("Player").AddComponent<PlayerInput>();
		Engine.SetMouse(new Vector3(100, 100, 0), true);
		Engine.Frame(1 / 60f);
		// A move of 2 pixels counts as moving but stays under the 3-pixel threshold, so there is
		// no direction yet.
		Engine.SetMouse(new Vector3(102, 100, 0), true);
		Engine.Frame(1 / 60f);
		Assert.True(input.moving);
		Assert.Equal(Vector3.zero, input.direction);

		Engine.SetMouse(new Vector3(110, 100, 0), true);
		Engine.Frame(1 / 60f);
		Assert.Equal(Vector3.right, input.direction);
		Engine.SetMouse(new Vector3(110, 120, 0), true);
		Engine.Frame(1 / 60f);
		// Screen y turns into z, and the diagonal comes out as 0.707, a 45-degree direction.
		Assert.Equal(0.707f, input.direction.z, 3);

		Engine.SetMouse(new Vector3(110, 120, 0), false, true);
		Engine.Frame(1 / 60f);
		Assert.False(input.moving);
		Assert.Equal(Vector3.zero, input.direction);
		Assert.True(input.actionBegin && input.actioning);
		Engine.Frame(1 / 60f);
		Assert.False(input.actionBegin);
		Assert.True(input.actioning);
	}

	// Job 37: the walk and stop sprites show by the state the player sends; walking leaves dust that
	// shows after a moment, shrinks and goes. The dust prefab is a plain object with DustLogic.
	[Fact]
	public void WalkAndStopViewsFollowTheStateAndWalkingRaisesDust()
	{
		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 1, 0);
		PlayerWalkView walk = Scenes.Sprite(player, "Walk", 4).AddComponent<PlayerWalkView>();
		PlayerStopView stop = Scenes.Sprite(player, "Stop", 4).AddComponent<PlayerStopView>();
		GameObject dust = new GameObject("Dust");
		dust.AddComponent<MeshRenderer>();
		dust.AddComponent<DustLogic>().lifeTime = 0.5f;
		walk.DustPrefab = dust;

		player.BroadcastMessage("FollowState", "Walk");
		player.BroadcastMessage("FollowDirection", 2);
		Engine.Run(0.3f);
		Assert.True(walk.renderer.enabled);
		Assert.False(stop.renderer.enabled);
		Assert.Equal(2, walk.GetComponent<TextureCell>().verticalIndex);
		GameObject puff = Find("Dust(Clone)");
		// The puff is put at y 0, a unit below the player at y 1.
		Assert.Equal(new Vector3(0, 0, 0), puff.transform.position);
		Assert.False(puff.renderer.enabled);

		player.BroadcastMessage("FollowState", "Stop");
		Engine.Run(0.3f);
		Assert.False(walk.renderer.enabled);
		Assert.True(stop.renderer.enabled);
		Assert.True(puff.renderer.enabled);
		// By now the puff shows and is shrinking: its scale is between 0.5 and 0.9.
		Assert.InRange(puff.transform.localScale.x, 0.5f, 0.9f);
		Engine.Run(0.5f);
		// With a lifeTime of 0.5, the puff is gone by 1.1 s after the walk began.
		Assert.Equal(0, Count("Dust(Clone)"));
	}

	// Job 37: a bubble rises while it is in water and goes once it is out.
	[Fact]
	public void BubbleRisesInWaterAndGoesOutOfIt()
	{
		Touching<WaterEmitter>(Vector3.zero, 2);
		GameObject bubble = new GameObject("Bubble");
		bubble.AddComponent<MeshFilter>();
		bubble.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
		bubble.AddComponent<PlayerBubbleLogic>();
		Engine.Run(1);
		Assert.InRange(bubble.transform.position.y, 0.9f, 1.1f);
		Engine.Run(1.5f);
		// By 2.5 s the bubble has risen past the water's radius of 2 and been destroyed.
		Assert.True(bubble == null);
	}

	// Job 37: the pause button fades out and then opens the title.
	[Fact]
	public void PauseButtonFadesOutThenLoadsTheTitle()
	{
		var loaded = Levels("TitleScene");
		GameObject button = new GameObject("PauseButton");
		button.AddComponent<Fader>();
		button.AddComponent<PauseButtonHandler>();
		button.SendMessage("OnClick");
		Engine.Run(0.5f);
		Assert.Empty(loaded);
		// A drawing at depth int.MinValue is the black fade, in front of all other GUI.
		Assert.Contains(Engine.drawn, d => d.depth == int.MinValue);
		Engine.Run(0.6f);
		// The title loads only once the fade is done, between 0.5 and 1.1 s after the click.
		Assert.Equal(new[] { "TitleScene" }, loaded);
	}
}
