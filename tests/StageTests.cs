using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
	// Job 28: the warp and enemy-die effects play their cells at the point and go.
	[Theory]
	[InlineData("Warp")]
	[InlineData("BlackWarp")]
	[InlineData("EnemyDie")]
	public void WarpEffectsPlayTheirCellsAndGo(string effect)
	{
		Vector3 at = new Vector3(1, 2, 3);
		if (effect == "Warp") WarpLogic.Raise(at);
		else if (effect == "BlackWarp") BlackWarpLogic.Raise(at);
		else EnemyDieLogic.Raise(at);
		// Unity names an instantiated copy after its prefab with "(Clone)" appended.
		GameObject warp = Find(effect + "(Clone)");
		Assert.Equal(at, warp.transform.position);
		Assert.NotNull(warp.renderer.sharedMaterial);

		Engine.Run(0.5f);
		TextureCell cell = warp.GetComponent<TextureCell>();
		Assert.Equal(4, cell.horizontalCount);
		Assert.InRange(cell.index, 6, 9);

		Engine.Run(0.6f);
		// Unity's overloaded == is true for a destroyed object, so this checks that the effect is
		// gone, not that the reference was cleared.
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
		// The GUI warp's material must go with it and not be left behind.
		Assert.Equal(0, Count("guiMaterial"));
	}

	// Job 28: an explosion hurts Io and an enemy alike, and is gone after its sixteen cells.
	[Fact]
	public void ExplosionHurtsBothSidesAndGoes()
	{
		Play();
		float life = StrageSingleton.CurrentMainPlay.Life;
		// Io at x 0 and the Pom at x 1.6 are each 0.8 from the blast at x 0.8, so both sides get
		// the same hit.
		GameObject pom = Enemy<PomView, PomLogic>("Pom", new Vector3(1.6f, 0.5f, 0));
		ExplosionLogic.Raise(new Vector3(0.8f, 0.5f, 0));

		Engine.Run(0.1f);
		Assert.Equal(life - 1, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal(0, pom.GetComponent<LifeParameter>().life);
		Assert.Equal(1, Count("Explosion(Clone)"));

		Engine.Run(0.8f);
		Assert.Equal(0, Count("Explosion(Clone)"));
	}

	// Job 24: the anchor weighs its carrier down while carried and goes home when released.
	[Fact]
	public void AnchorWeighsItsCarrierDownAndGoesHome()
	{
		GameObject io = Play();
		GameObject anchor = Carriage<AnchorLogic>();
		Carry(io, anchor);
		Assert.Equal(io.transform.position, anchor.transform.position);
		Assert.Equal(3.5f, io.rigidbody.mass);

		Release(io);
		Engine.Run(0.1f);
		// 1 is Unity's default Rigidbody mass, so the anchor's extra weight must be fully taken
		// off.
		Assert.Equal(1, io.rigidbody.mass);
		Assert.Equal(Home, anchor.transform.position);
	}

	// Job 24: the balloon lifts its carrier while its gauge counts down; released, it floats up for
	// two seconds, then comes back home.
	[Fact]
	public void BalloonLiftsItsCarrierWhileItsGaugeCounts()
	{
		GameObject io = Play();
		GameObject balloon = Carriage<BalloonLogic>();
		TimerGauge gauge = balloon.GetComponent<TimerGauge>();
		Assert.False(gauge.enabled);
		Carry(io, balloon);
		Engine.Run(1);
		// Io started at y 0.5, so it must have risen more than 0.3.
		Assert.True(io.transform.position.y > 0.8f);
		Assert.True(gauge.enabled);
		Assert.InRange(gauge.time, 4.5f, 5);

		Release(io);
		Engine.Run(1);
		Assert.False(gauge.enabled);
		Assert.True(balloon.transform.position.y > io.transform.position.y + 1);

		// 1 + 1.1 = 2.1 s since release, past the two seconds of floating.
		Engine.Run(1.1f);
		Assert.Equal(Home, balloon.transform.position);
	}

	// Job 24: the invinciblizer puts its barrier on the carrier, keeps it from harm and plays its
	// music; released, it takes them back and goes home.
	[Fact]
	public void InvinciblizerShieldsItsCarrierWhileCarried()
	{
		GameObject io = Play();
		// The chained assignment keeps the stage clip so that it can be compared by reference
		// after release.
		AudioClip stageMusic = MusicSingleton.clip = new AudioClip();
		float life = StrageSingleton.CurrentMainPlay.Life;
		GameObject invinciblizer = Carriage<InvinciblizerLogic>();
		Carry(io, invinciblizer);
		Assert.Same(io.transform, Find("InvinciblizerBarrier(Clone)").transform.parent);
		Assert.Equal("InvincibleMusic", MusicSingleton.clip.name);
		ExplosionLogic.Raise(io.transform.position, false, true);
		Engine.Run(0.1f);
		Assert.Equal(life, StrageSingleton.CurrentMainPlay.Life);

		Release(io);
		Engine.Run(0.1f);
		Assert.Null(Find("InvinciblizerBarrier(Clone)"));
		Assert.Same(stageMusic, MusicSingleton.clip);
		// The barrier's protection must be undone along with the barrier itself.
		Assert.True(io.GetComponent<DamageListener>().enabled);
		Assert.Equal(Home, invinciblizer.transform.position);
	}

	// Job 24: the lamp thins the stage's fog while carried and gives it back when thrown.
	[Fact]
	public void LampThinsTheFogWhileCarried()
	{
		GameObject io = Play();
		GraphicsSingleton.fogDensity = FogDensity.Dense;
		GameObject lamp = Carriage<LampLogic>();
		Carry(io, lamp);
		Assert.Equal(FogDensity.Normal, GraphicsSingleton.fogDensity);

		Release(io);
		Engine.Run(0.1f);
		Assert.Equal(FogDensity.Dense, GraphicsSingleton.fogDensity);
	}

	// Job 24: the stone, let go, flies on at seven times its carrier's speed as an attack for two
	// seconds, then goes home.
	[Fact]
	public void StoneIsThrownAsAnAttack()
	{
		GameObject io = Play();
		GameObject stone = Carriage<StoneLogic>();
		AttackEmitter attack = stone.GetComponent<AttackEmitter>();
		Carry(io, stone);
		Assert.False(attack.enabled);
		Release(io);
		io.rigidbody.velocity = Vector3.right;
		// Release has already spent one frame; allow up to three more for the throw to start
		// before failing.
		for (int i = 0; i < 3 && !attack.enabled; i++) Engine.Frame(1 / 60f);
		Assert.True(attack.enabled);
		// Io moves at 1 along x, so the stone should leave at 7, compared to three decimal places.
		Assert.Equal(7 * io.rigidbody.velocity.x, stone.rigidbody.velocity.x, 3);
		Engine.Run(1);
		Assert.True(attack.enabled);
		// Away.x + 2 is 0, so the stone must have flown more than 2 units right of where it was
		// let go.
		Assert.True(stone.transform.position.x > Away.x + 2);

		// 1 + 1.1 = 2.1 s since the throw, past the two-second attack.
		Engine.Run(1.1f);
		Assert.False(attack.enabled);
		Assert.Equal(Home, stone.transform.position);
	}

	// Job 24: the time bomb counts down from its catch and explodes where it was set down, then
	// comes back home.
	[Fact]
	public void TimeBombCountsDownAndExplodes()
	{
		GameObject io = Play();
		GameObject bomb = Carriage<TimeBombLogic>();
		Carry(io, bomb);
		Release(io);
		Engine.Run(2);
		Assert.Equal(1, bomb.GetComponent<TextureCell>().verticalIndex);
		Assert.Equal(0, Count("Explosion(Clone)"));

		Engine.Run(4.7f);
		// The bomb is home again by now, so the explosion at Away shows it went off where it was
		// set down.
		Assert.Equal(Away, Find("Explosion(Clone)").transform.position);
		Assert.Equal(Home, bomb.transform.position);
	}

	// Job 24: the toggler holds its flag up while carried only.
	[Fact]
	public void TogglerHoldsItsFlagWhileCarried()
	{
		GameObject io = Play();
		GameObject toggler = Carriage<TogglerLogic>();
		Mediator mediator = toggler.GetComponent<Mediator>();
		// The fallback is the opposite of the expected value, so a flag that was never set cannot
		// pass this check.
		Assert.False(mediator.GetBool("Toggler", true));
		Carry(io, toggler);
		Assert.True(mediator.GetBool("Toggler", false));

		Release(io);
		Engine.Run(0.1f);
		Assert.False(mediator.GetBool("Toggler", true));
	}

	// Job 25: Io's attack toggles the switch bubble, but not again within its lock-out second.
	[Fact]
	public void AttackTogglesTheSwitchBubbleOncePerSecond()
	{
		Play();
		GameObject bubble = Put<ToggleBubbleLogic>("SwitchBubble", new Vector3(0.9f, 0.5f, 0), 0.3f);
		Mediator mediator = bubble.GetComponent<Mediator>();
		Engine.Run(0.2f, 50);
		Assert.False(mediator.GetBool("Switch1", false));

		Attack();
		Assert.True(mediator.GetBool("Switch1", false));
		Assert.Equal("SwitchOnBubbleSphereMaterial", bubble.renderer.sharedMaterial.name);
		Engine.Run(0.3f, 50);
		// About 0.38 s after the first toggle, still inside the lock-out, so the flag must stay
		// up.
		Attack();
		Assert.True(mediator.GetBool("Switch1", false));

		// From the end of the first swing to the start of the third is 0.3 + 0.08 + 0.8 = 1.18 s,
		// past the lock-out second.
		Engine.Run(0.8f, 50);
		Attack();
		Assert.False(mediator.GetBool("Switch1", true));
		Assert.Equal("SwitchOffBubbleSphereMaterial", bubble.renderer.sharedMaterial.name);
	}

	// Job 26: Io near the indicator: a warp, and it is gone for good, also when the level loads again.
	[Fact]
	public void IndicatorWarpsAwayForGoodWhenIoComesNear()
	{
		Vector3 at = new Vector3(3, 0.5f, 0);
		StrageSingleton.BeginFullPlay();
		Engine.levels.Add("Stage1101");
		Engine.levelLoaded = level =>
		{
			Scenes.MainCamera();
			Ground();
			Put<IndicatorLogic>("Indicator", at);
		};
		Engine.Begin("Stage1101");
		Engine.Run(0.2f);
		Assert.Equal(1, Count("Indicator"));

		// 1.5 from the indicator at x 3 counts as near.
		Find("Io").transform.position = new Vector3(1.5f, 0.5f, 0);
		Engine.Run(0.1f);
		Assert.Equal(0, Count("Indicator"));
		Assert.Equal(at, Find("Warp(Clone)").transform.position);

		// The load hook puts the indicator back each time, so a count of zero means the level
		// remembers it is gone.
		Engine.Begin("Stage1101");
		Engine.Run(0.1f);
		Assert.Equal(0, Count("Indicator"));
	}

	// Job 26: a trial play's level has no indicator, not even with Io on it.
	[Fact]
	public void TrialPlayHasNoIndicator()
	{
		StrageSingleton.BeginTrialPlay(1);
		Engine.levels.Add("Stage1101");
		Engine.levelLoaded = level =>
		{
			Scenes.MainCamera();
			Put<IndicatorLogic>("Indicator", Ground().transform.position);
		};
		Engine.Begin("Stage1101");
		Engine.Run(0.1f);
		Assert.Equal(0, Count("Indicator"));
		// With no indicator there is also nothing to warp.
		Assert.Equal(0, Count("Warp(Clone)"));
	}

	// Job 27: a watched object's end raises its flag, and every reactor on the flag acts.
	[Fact]
	public void ReactorsActWhenTheWatchedObjectIsDestroyed()
	{
		string[] gate = { "Gate" };
		GameObject key = new GameObject("Key");
		key.AddComponent<DestroyWatcher>().keys = gate;
		ChangeBackgroundReactor background = new GameObject("Sky").AddComponent<ChangeBackgroundReactor>();
		background.flags = gate;
		Texture2D sky = background.texture = new Texture2D(1, 1);
		GameObject door = Put<ChangeMaterialReactor>("Door", Vector3.zero);
		door.GetComponent<ChangeMaterialReactor>().flags = gate;
		Material open = door.GetComponent<ChangeMaterialReactor>().material = new Material(null);
		ChangeMusicReactor music = new GameObject("Music").AddComponent<ChangeMusicReactor>();
		music.flags = gate;
		AudioClip fanfare = music.clip = new AudioClip();
		new GameObject("Wall").AddComponent<DestroyReactor>().flags = gate;
		GameObject bridge = new GameObject("Bridge");
		bridge.AddComponent<ConditionalAppearAction>().flags = gate;
		new GameObject("Fog").AddComponent<FogChangeAction>().keys = gate;

		Engine.Run(0.1f);
		// Before the key is destroyed, none of the reactors may have acted yet.
		Assert.Null(GraphicsSingleton.background);
		Assert.NotSame(open, door.renderer.sharedMaterial);
		Assert.Null(MusicSingleton.clip);
		Assert.Equal(1, Count("Wall"));
		Assert.False(bridge.active);
		Assert.Equal(FogDensity.Hard, GraphicsSingleton.fogDensity);

		// Object.Destroy takes effect only after the current frame, so the flag can rise only on
		// the run that follows.
		Object.Destroy(key);
		Engine.Run(0.1f);
		Assert.Same(sky, GraphicsSingleton.background);
		Assert.Same(open, door.renderer.sharedMaterial);
		Assert.Same(fanfare, MusicSingleton.clip);
		Assert.Equal(0, Count("Wall"));
		Assert.True(bridge.active);
		Assert.Equal(FogDensity.None, GraphicsSingleton.fogDensity);
	}

	// Job 27: an enemy's life falling below the watcher's limit raises its flag; at the limit it does not.
	[Fact]
	public void LessLifeWatcherRaisesItsFlagBelowItsLimit()
	{
		Play();
		GameObject pom = Enemy<PomView, PomLogic>("Pom", new Vector3(3, 0.5f, 3));
		pom.AddComponent<LessLifeWatcher>().flags = new[] { "PomBeaten" };
		Mediator mediator = pom.GetComponent<Mediator>();
		Engine.Run(0.2f);
		Assert.False(mediator.GetBool("PomBeaten", false));

		ExplosionLogic.Raise(pom.transform.position);
		Engine.Run(0.1f);
		Assert.True(mediator.GetBool("PomBeaten", false));
	}

	// Job 27: the no-damage flag stands from the start and falls when Io is hurt.
	[Fact]
	public void NoDamageWatcherLowersItsFlagWhenIoIsHurt()
	{
		GameObject io = Play();
		Mediator mediator = Engine.Put<NoDamageWatcher>(new GameObject("Watcher"), w => w.keys = new[] { "Unhurt" }).GetComponent<Mediator>();
		Engine.Run(0.5f);
		Assert.True(mediator.GetBool("Unhurt", false));

		ExplosionLogic.Raise(io.transform.position, false, true);
		Engine.Run(0.1f);
		Assert.False(mediator.GetBool("Unhurt", true));
	}

	/// <summary>
	/// Home and Away are 4 apart along x, far enough that Io standing at Away is not still touching
	/// the carriage.
	/// </summary>
	static readonly Vector3 Home = new Vector3(2, 0.5f, 0);
	static readonly Vector3 Away = new Vector3(-2, 0.5f, 0);

	// A full play on a floor with Io.
	static GameObject Play()
	{
		StrageSingleton.BeginFullPlay();
		return Ground();
	}

	// A level's floor and Io.
	static GameObject Ground()
	{
		Scenes.Floor();
		return Scenes.Io(new Vector3(0, 0.5f, 0));
	}

	// A stage object: a collider, a mesh and its renderer (a body for what moves), then its logic.
	static GameObject Put<T>(string name, Vector3 at, float radius = 0.5f, bool body = false) where T : Component
	{
		GameObject put = new GameObject(name);
		put.transform.position = at;
		if (body) put.AddComponent<Rigidbody>();
		put.AddComponent<SphereCollider>().radius = radius;
		put.AddComponent<MeshFilter>();
		put.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
		put.AddComponent<T>();
		return put;
	}

	// A carriage waiting at its home.
	static GameObject Carriage<T>() where T : Component
	{
		GameObject carriage = Put<T>(typeof(T).Name, Home, 0.5f, true);
		// Runs the logic once so that it has started before the test touches it.
		Engine.Run(0.1f);
		return carriage;
	}

	// Io walks onto the carriage, catches it and carries it away.
	static void Carry(GameObject io, GameObject carriage)
	{
		io.transform.position = carriage.transform.position;
		// Io has to stand on the carriage this long to catch it.
		Engine.Run(0.3f);
		io.transform.position = Away;
		Engine.Run(0.1f);
	}

	// Action lets it go; Io steps off it.
	static void Release(GameObject io)
	{
		Engine.SetInput("Action", 1);
		// Action is held for a single frame so it counts as one press.
		Engine.Frame(1 / 60f);
		Engine.SetInput("Action", 0);
		// Stepping 2 back along z moves Io off the carriage it has just let go.
		io.transform.position = Away + 2 * Vector3.back;
	}

	// One swing of Io's barrier, a fixed step a frame so that the touch falls within it.
	static void Attack()
	{
		Engine.SetInput("Action", 1);
		Engine.Run(0.04f, 50);
		Engine.SetInput("Action", 0);
		Engine.Run(0.04f, 50);
	}
}
