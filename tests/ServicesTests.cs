using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
	// Job 29: the fog preset and the background reach the camera and shaders, again after a level load.
	[Theory]
	[InlineData(FogDensity.None, 900, 1000)]
	[InlineData(FogDensity.Hard, 2, 4)]
	public void FogPresetAndBackgroundReachTheCameraAndShaders(FogDensity fog, float start, float end)
	{
		Levels("Stage1101");
		Texture back = (Texture)Resources.Load("Specific/res/Textures/BackGround/StageBack1");
		GraphicsSingleton.fogDensity = fog;
		GraphicsSingleton.background = back;
		Engine.Frame(1 / 60f);
		// The far clip plane ends where the fog does.
		Assert.Equal(end, Camera.main.farClipPlane);
		Assert.Equal(start, Shader.GetGlobalFloat("_BackStart"));
		Assert.Equal(end, Shader.GetGlobalFloat("_BackEnd"));
		Assert.Same(back, Shader.GetGlobalTexture("_BackTex"));
		Assert.Same(back, Find("BackGround").guiTexture.texture);

		Application.LoadLevel("Stage1101");
		Engine.Frame(1 / 60f);
		Assert.Equal(end, Camera.main.farClipPlane);
		// The camera clears depth only, leaving the background to the shaders.
		Assert.Equal(CameraClearFlags.Depth, Camera.main.clearFlags);
		Assert.Same(back, Shader.GetGlobalTexture("_BackTex"));
	}

	// Job 29: while paused a dark overlay covers the screen.
	[Fact]
	public void PauseDrawsTheOverlay()
	{
		GraphicsSingleton.background = null;
		Engine.Focus(false);
		Engine.Frame(1 / 60f);
		GUIDrawing overlay = Assert.Single(Engine.drawn);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), overlay.position);
		// In Unity's GUI a lower depth draws on top, so int.MinValue puts the overlay above
		// everything.
		Assert.Equal(int.MinValue, overlay.depth);
		Engine.Focus(true);
		Engine.Frame(1 / 60f);
		Assert.Empty(Engine.drawn);
	}

	// Job 30: music restarts only for a new clip and eases to its volume; a sound plays at a position.
	[Fact]
	public void MusicAndSoundPlay()
	{
		AudioClip first = (AudioClip)Resources.Load("Specific/res/Music/StageMusic1");
		MusicSingleton.clip = first;
		AudioSource music = SystemSingleton.systemObject.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		music.time = 12;
		MusicSingleton.clip = first;
		// Setting the same clip again neither restarts nor rewinds it.
		Assert.Equal(12, music.time);
		MusicSingleton.clip = (AudioClip)Resources.Load("Specific/res/Music/StageMusic2");
		Assert.Equal("StageMusic2", music.clip.name);
		// A new clip starts from the beginning.
		Assert.Equal(0, music.time);

		MusicSingleton.targetVolume = 0.2f;
		Engine.Frame(1 / 60f);
		Assert.Equal(0.6f, music.volume, 4);
		Engine.Run(0.5f);
		Assert.InRange(music.volume, 0.19f, 0.21f);

		SoundSingleton.Play("General/res/Audio/SE/PushSound", new Vector3(1, 2, 3));
		// The music source loops, so the one non-looping source is the sound.
		AudioSource sound = SystemSingleton.systemObject.GetComponents<AudioSource>().Single(s => !s.loop);
		Assert.Equal("PushSound", sound.clip.name);
		Assert.True(sound.isPlaying);
		// The sound is placed by moving the system object itself.
		Assert.Equal(new Vector3(1, 2, 3), SystemSingleton.systemObject.transform.position);
	}

	// Job 31: the camera chases an object, visits a point, looks at one at once, and shakes.
	[Fact]
	public void CameraChasesVisitsLooksAndShakes()
	{
		Vector3 center = new Vector3(0, -1.2f, 4);
		GameObject io = new GameObject("Io");
		io.transform.position = new Vector3(2, 0, 5);
		CameraSingleton.Chase(io);
		Engine.Run(5);
		Transform cam = Camera.main.transform;
		// The chased object is seen from an offset of -center, along the center direction.
		Near(io.transform.position - center, cam.position, 0.01f);
		Near(center.normalized, cam.forward, 0.001f);

		CameraSingleton.Visit(new Vector3(-3, 0, 0));
		Engine.Run(5);
		// A visited point gets the same offset: (-3, 0, 0) - (0, -1.2, 4).
		Near(new Vector3(-3, 1.2f, -4), cam.position, 0.01f);

		CameraSingleton.LookAt(new Vector3(0, 0, 10));
		Engine.Frame(0.02f);
		// LookAt lands within a single frame: (0, 0, 10) - (0, -1.2, 4).
		Near(new Vector3(0, 1.2f, 6), cam.position);

		CameraSingleton.Shake();
		Engine.Frame(0.02f);
		Assert.NotEqual(1.2f, cam.position.y, 3);
		Engine.Run(0.4f);
		float after = cam.position.y;
		Engine.Run(0.2f);
		// The shake is over within about 0.42 s, and the camera then holds still.
		Assert.Equal(after, cam.position.y);
	}

	// Job 31: slow frames lower the quality, and the blob shadows go; at full speed they stay.
	[Theory]
	[InlineData(20, false)]
	[InlineData(60, true)]
	public void SlowFramesTurnShadowsOff(int framesPerSecond, bool shadows)
	{
		GameObject pom = Scenes.Character("Pom", Vector3.zero);
		pom.rigidbody.isKinematic = true;
		ShadowCaster.Attach(pom);
		Engine.Run(7.5f, framesPerSecond);
		Assert.Equal(shadows, pom.transform.FindChild("BlobShadow").gameObject.active);
	}

	// An action whose decision the test sets.
	class Wish : MonoBehaviour
	{
		public Decision wish = Decision.Idle;
		public int activations;
		Decision Condition() { return wish; }
		void OnActivate() { activations++; }
	}

	class Demand : MonoBehaviour { public Decision Condition = Decision.RequestOccupy; }

	class Ask : MonoBehaviour { public Decision Condition = Decision.RequestOnce; }

	// Job 32: the actor runs the first action (in the order added) that wants to run, by decisions,
	// requests, occupation and chaining.
	[Fact]
	public void ActorPicksActionsByDecisionsAndRequests()
	{
		BasicActor actor = BasicActor.Attach(new GameObject("Pom"));
		Wish fall = actor.AddAction<Wish>("Fall");
		Demand attack = actor.AddAction<Demand>("Attack");
		Wish recover = actor.AddProAction<Wish>("Recover");
		actor.AddAction<Ask>("Menace");
		Wish walk = actor.AddAction<Wish>("Walk");
		// Each step runs one frame and returns the action the actor then runs.
		Func<string> step = () => { Engine.Frame(1 / 60f); return actor.current; };

		Assert.Null(step());
		walk.wish = Decision.Occupy;
		Assert.Equal("Walk", step());
		actor.Request("Menace");
		Assert.Equal("Menace", step());
		// Menace was asked for once, so Walk takes the actor back on the next frame.
		Assert.Equal("Walk", step());

		actor.Request("Attack");
		Assert.Equal("Attack", step());
		actor.Request("Menace");
		// Attack occupies the actor: a one-off request made meanwhile doesn't interrupt it, and it
		// is not run afterwards either.
		Assert.Equal("Attack", step());
		attack.enabled = false;
		// The pro action takes over when the occupying action ends, ahead of the waiting Menace,
		// and keeps running until it is disabled.
		Assert.Equal("Recover", step());
		Assert.Equal("Recover", step());
		recover.enabled = false;
		Assert.Equal("Walk", step());

		fall.wish = Decision.Once;
		Assert.Equal("Fall", step());
		Assert.Equal("Walk", step());
		Assert.Equal(1, fall.activations);
		// Walk was entered four times: first, then after Menace, after Recover and after Fall.
		Assert.Equal(4, walk.activations);
	}

	// Job 32: the switcher sends Activate, Update and Deactivate with the time in the case.
	[Fact]
	public void SwitcherSendsItsEventsWithTheTime()
	{
		List<string> log = new List<string>();
		Switcher switcher = Switcher.Attach(new GameObject("Opening"));
		foreach (string name in new[] { "Fade", "Logo" })
		{
			// A copy per pass, so each handler logs its own name whatever rule the compiler uses
			// for capturing foreach variables.
			string n = name;
			switcher.Add(n, (e, t) => log.Add(n + " " + e + " " + Text(t)));
		}
		switcher.Switch("Fade");
		Engine.Run(0.5f, 4);
		switcher.Switch("Logo");
		Engine.Frame(0.25f);
		// No case has this name, and nothing for it reaches the log.
		switcher.Switch("Nothing");
		Engine.Frame(0.25f);
		switcher.Switch(null);
		Engine.Frame(0.25f);
		Assert.Equal(new[] { "Fade Activate 0", "Fade Update 0", "Fade Update 0.25", "Fade Update 0.5",
			"Fade Deactivate 0.5", "Logo Activate 0", "Logo Update 0", "Logo Update 0.25", "Logo Update 0.5",
			"Logo Deactivate 0.5" }, log);
		// Switching to null ends the running case and leaves none current.
		Assert.Null(switcher.current);
	}

	// Job 32: the caller runs the first call that holds (a null condition while NullPermit, any that is
	// permitted), with its delegates, until its update returns false.
	[Fact]
	public void CallerRunsTheFirstCallThatHolds()
	{
		List<string> log = new List<string>();
		bool near = false;
		Caller caller = new GameObject("Balloon").AddComponent<Caller>();
		caller.AddCall("Near", () => near, t => { log.Add("Near"); return near; },
			callActivateCall: () => log.Add("Near on"), callDeactivateCall: () => log.Add("Near off"));
		caller.AddCall("Blink", () => false, t => { log.Add("Blink " + Text(t)); return t < 0.5f; },
			callActivateCall: () => log.Add("Blink on"), callDeactivateCall: () => log.Add("Blink off"));
		caller.AddCall("Wait", null, t => true,
			callActivateCall: () => log.Add("Wait on"), callDeactivateCall: () => log.Add("Wait off"),
			callRemovedCall: () => log.Add("Wait removed"));
		Engine.Frame(0.25f);
		Assert.Equal("Wait", caller.id);

		// Once permitted, Blink runs though its condition is false. Its update returns false after
		// t reaches 0.5, so it logs 0, 0.25 and 0.5.
		caller.PermitCall("Blink");
		Engine.Run(1, 4);
		near = true;
		// A call whose condition holds displaces Wait, which only runs on its null condition.
		Engine.Frame(0.25f);
		Assert.Equal("Near", caller.id);
		// With NullPermit off, Wait can't come back once Near ends, so the caller is left with no
		// call.
		caller.NullPermit = false;
		near = false;
		Engine.Run(0.5f, 4);
		Assert.Null(caller.id);
		// Removing a call runs its removed delegate.
		caller.RemoveCall("Wait");
		Engine.Frame(0.25f);
		Assert.Equal(new[]
		{
			"Wait on", "Wait off", "Blink on", "Blink 0", "Blink 0.25", "Blink 0.5", "Blink off",
			"Wait on", "Wait off", "Near on", "Near", "Near", "Near off", "Wait removed",
		}, log);
	}

	// Job 32: the flag box and the watchers (of the mediator, one store for all, and of the save data)
	// mark a flag for one frame when it is set and when it is cleared.
	[Fact]
	public void FlagsAndWatchersSeeChanges()
	{
		GameObject stage = new GameObject("Stage"), door = new GameObject("Door");
		Watcher watcher = Watcher.Attach(door);
		watcher.key = "Stage/Switch";
		IOWatcher saved = IOWatcher.Attach(door);
		saved.key = "Stage1/Door";
		FlagBox box = FlagBox.Attach(door);
		Engine.Frame(1 / 60f);

		Action<bool> set = on =>
		{
			Mediator.Attach(stage).SetBool("Stage/Switch", on);
			IOSingleton.WriteBool("Stage1/Door", on);
			box.Set("open", on);
		};
		set(true);
		// A change shows only after the next frame.
		Assert.False(box.Get("open"));
		Engine.Frame(1 / 60f);
		Assert.True(watcher.flag && watcher.flagged && saved.flag && saved.flagged && box.Get("open") && box.Flagged("open"));
		Engine.Frame(1 / 60f);
		// The marks last a single frame; the values stay.
		Assert.False(watcher.flagged || saved.flagged || box.Flagged("open"));
		Assert.True(watcher.flag && saved.flag && box.Get("open"));
		set(false);
		Engine.Frame(1 / 60f);
		Assert.True(watcher.unflagged && saved.unflagged && box.Unflagged("open"));
		Assert.False(watcher.flag || saved.flag || box.Get("open"));
	}

	// Reads listeners in Update, where the scripts read them.
	class Probe : MonoBehaviour
	{
		public Action read;
		void Update() { read(); }
	}

	static GameObject Trigger(string name, Vector3 position)
	{
		GameObject o = new GameObject(name);
		o.transform.position = position;
		o.AddComponent<SphereCollider>().isTrigger = true;
		return o;
	}

	// Job 33: damage, catch, text and water listeners report what touches them until it parts; two
	// currents give their mean force.
	[Fact]
	public void ListenersReportTheEmittersTheyTouch()
	{
		Scenes.Floor();
		GameObject io = Scenes.Character("Io", new Vector3(0, 0.5f, 0));
		DamageListener damage = DamageListener.Attach(io);
		CatchListener catcher = CatchListener.Attach(io);
		TextListener text = TextListener.Attach(io);
		WaterListener water = WaterListener.Attach(io);
		float hurt = 0;
		io.AddComponent<Probe>().read = () =>
		{
			// The peak is kept so the check doesn't hang on the one frame in which the damage
			// shows.
			hurt = Mathf.Max(hurt, damage.damage);
			catcher.Catch();
		};
		Trigger("Thorn", new Vector3(0.5f, 0.5f, 0)).AddComponent<DamageEmitter>().damage = 2;
		GameObject stone = Trigger("Stone", new Vector3(-0.5f, 0.5f, 0));
		CatchEmitter carried = stone.AddComponent<CatchEmitter>();
		GameObject sign = Trigger("Sign", new Vector3(0, 0.5f, 0.5f));
		sign.AddComponent<TextEmitter>().text = new[] { "Hello" };
		GameObject river = Trigger("River", new Vector3(0, 0.2f, 0));
		river.AddComponent<WaterEmitter>().force = new Vector3(2, 0, 0);
		WaterEmitter lake = Trigger("Lake", new Vector3(0, 0.3f, 0)).AddComponent<WaterEmitter>();
		lake.force = new Vector3(0, 0, 4);
		Engine.Run(0.2f);

		Assert.Equal(2, hurt);
		Assert.Same(stone, catcher.catchedObject);
		Assert.Same(io, carried.catcherObject);
		Assert.Equal(new[] { "Hello" }, text.text);
		// The mean of (2, 0, 0) and (0, 0, 4) is (1, 0, 2).
		Assert.Equal(new Vector3(1, 0, 2), water.force);

		sign.transform.position = river.transform.position = stone.transform.position = new Vector3(10, 0.5f, 0);
		catcher.Release();
		Engine.Run(0.1f);
		Assert.Null(text.text);
		// With the river gone, only the lake's force is left.
		Assert.Equal(new Vector3(0, 0, 4), water.force);
		Assert.Null(catcher.catchedObject);
		Assert.False(carried.catched);

		// Water that is destroyed where it touches is water no more.
		UnityEngine.Object.Destroy(lake);
		Engine.Run(0.1f);
		Assert.False(water.positive);
		Assert.Equal(Vector3.zero, water.force);
	}

	// Job 33: an enemy hears the attack touching it while the emitter is on, sees the ally within its
	// radius and knows when it is below the fall limit.
	[Fact]
	public void EnemyListenersReportAttackAllyAndFall()
	{
		GameObject io = Ally(new Vector3(0, 0.5f, 0));
		GameObject barrier = Trigger("IoBarrierView", io.transform.position);
		barrier.transform.parent = io.transform;
		AttackEmitter emitter = barrier.AddComponent<AttackEmitter>();
		emitter.damage = 3;
		GameObject pom = Scenes.Character("Pom", new Vector3(3, 0.5f, 0));
		pom.rigidbody.isKinematic = true;
		AttackListener attacked = AttackListener.Attach(pom);
		AllyListener ally = AllyListener.Attach(pom);
		FallListener fall = FallListener.Attach(pom);
		Engine.Run(0.1f);
		Assert.Null(attacked.attacker);
		Assert.True(ally.Positive);
		// The direction points from the enemy at x = 3 to the ally at x = 0.
		Assert.Equal(new Vector3(-3, 0, 0), ally.Direction);
		Assert.False(fall.Positive);

		pom.transform.position = new Vector3(0.8f, 0.5f, 0);
		Engine.Run(0.1f);
		Assert.Same(barrier, attacked.attacker);
		Assert.Equal(3, attacked.damage);
		// From the enemy at x = 0.8 to the barrier at the origin.
		Near(new Vector3(-0.8f, 0, 0), attacked.direction);
		emitter.enabled = false;
		Engine.Frame(1 / 60f);
		Assert.Null(attacked.attacker);

		pom.transform.position = new Vector3(0, -51, 5);
		// Read with no frame run in between, the fall check already sees the new height.
		Assert.True(fall.Positive);
		Assert.False(ally.Positive);
	}

	// A sprite (a quad) placed in the scene, its component's inspector values set before it wakes.
	static T Sprite<T>(string name, Action<T> inspector = null) where T : Component
	{
		GameObject o = new GameObject(name);
		// The four corners get their UVs up front, so the cell has a quad's UVs to rewrite.
		o.AddComponent<MeshFilter>().mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		o.AddComponent<MeshRenderer>().sharedMaterial = new Material(null);
		// Components added to an inactive object wake only when it is activated, so the inspector
		// values set below are in place before Awake.
		o.active = false;
		T c = o.AddComponent<T>();
		if (inspector != null) inspector(c);
		o.active = true;
		return c;
	}

	// Job 34: the texture cell shows its cell of the grid (row 0 at the top) and its colour on the mesh.
	[Fact]
	public void TextureCellSetsTheMeshCell()
	{
		TextureCell cell = Sprite<TextureCell>("View", c => { c.verticalCount = 4; c.horizontalCount = 4; });
		Engine.Frame(1 / 60f);
		cell.index = 6;
		cell.color = new Color(1, 0, 0, 1);
		Engine.Frame(1 / 60f);
		Mesh mesh = cell.GetComponent<MeshFilter>().mesh;
		float[] u = { 0.50125f, 0.74875f, 0.50125f, 0.74875f }, v = { 0.50125f, 0.50125f, 0.74875f, 0.74875f };
		// Index 6 of a 4x4 grid is row 1, column 2. With row 0 at the top, that cell spans 0.5 to
		// 0.75 on both axes. Each edge is pulled in by 0.00125, half a percent of the 0.25 cell.
		for (int i = 0; i < 4; i++) Near(new Vector3(u[i], v[i]), mesh.uv[i], 1e-5f);
		Assert.All(mesh.colors, c => Assert.Equal(new Color(1, 0, 0, 1), c));
	}

	// Job 34: each animator steps its cells with the time (frames of 0.25 s, periods of 0.5 s).
	[Fact]
	public void AnimatorsStepTheirCells()
	{
		TextureCell a16 = Sprite<Animator16>("A16", a => a.period = 0.5f).GetComponent<TextureCell>();
		TextureCell a4 = Sprite<Animator4>("A4", a => a.period = 0.5f).GetComponent<TextureCell>();
		TextureCell a2 = Sprite<Animator2H>("A2", a => a.period = 0.5f).GetComponent<TextureCell>();
		TextureCell ordered = Sprite<Animator>("A", a => { a.period = 0.5f; a.verticalIndex = a.horizontalIndex = 3; a.order = new[] { 5, 2, 7 }; }).GetComponent<TextureCell>();
		TextureCell random = Sprite<Animator4Random>("A4R", a => a.period = 0.5f).GetComponent<TextureCell>();
		TextureCell quart = Sprite<QuartAnimator4>("Ryuka", a => { a.period = 0.5f; a.material = new Material(null); }).GetComponent<TextureCell>();
		DirectionParameter.Attach(quart.gameObject).direction = Vector3.back;
		GUIAnimator4 gui = GUIAnimator4.CreateAnimator(GUITextureEx.CreateGUITexture(new GameObject("Warp"), null, Vector2.zero, 1, new Rect(0, 0, 1, 1)));
		gui.period = 0.5f;

		Engine.Run(1.5f, 4);
		int start = random.index;
		Assert.Equal(new[] { 2, 2, 0 }, new[] { a16.index, a4.index, a2.index });
		Assert.Equal(new[] { 1, 2 }, new[] { ordered.horizontalIndex, ordered.verticalIndex });
		Assert.Equal(new[] { 2, 2 }, new[] { quart.verticalIndex, quart.horizontalIndex });
		// The GUI animator's coordinates cover one quarter cell of the texture.
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), gui.GetComponent<GUITextureEx>().texCoords);
		Engine.Run(0.5f, 4);
		// One period of 0.5 s moves the random animator one cell, wrapping at 4.
		Assert.Equal((start + 1) % 4, random.index);
	}

	// Job 34: the quad animator takes the row of the direction's quadrant, as the other views do.
	[Fact]
	public void QuadAnimatorRowFollowsTheQuadrant()
	{
		QuadAnimator4 animator = Sprite<QuadAnimator4>("Pom", a => a.material = new Material(null));
		DirectionParameter.Attach(animator.gameObject).direction = new Vector3(-1, 0, -1);
		Engine.Run(2, 4);
		TextureCell cell = animator.GetComponent<TextureCell>();
		Assert.Equal(new[] { 2, 3 }, new[] { cell.verticalIndex, cell.horizontalIndex });
		Assert.All(cell.GetComponent<MeshFilter>().mesh.uv, uv => Assert.InRange(uv.y, 0f, 1f));
	}

	// Job 35: the view transforms place, turn, move and warp their objects in the camera's view (the
	// camera at (0, 3, -6) looks along +z: the view's centre at depth d is (0, 3, d - 6)).
	[Fact]
	public void ViewTransformsPlaceTheirObjectsInTheView()
	{
		GameObject cloud = new GameObject("Cloud"), star = new GameObject("Star"), sign = new GameObject("Sign");
		cloud.AddComponent<ViewTransform>();
		cloud.AddComponent<ViewLinearTransporter>().velocity = new Vector3(0, 0, 2);
		cloud.AddComponent<ViewRotater>().rotationVelocity = new Vector3(0, 90, 0);
		star.AddComponent<ViewTransform>();
		star.AddComponent<ViewRegularWarper>().destination = new Vector3(0.5f, 0.5f, 5);
		sign.AddComponent<MeshRenderer>().sharedMaterial = (Material)Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial");
		ViewTransformFixedScale fixedScale = sign.AddComponent<ViewTransformFixedScale>();
		fixedScale.position = new Vector3(0.5f, 0.5f, 2);
		fixedScale.scale = 0.01f;
		ViewTransformEx ex = new GameObject("Mark").AddComponent<ViewTransformEx>();

		// The view transform, added first, shows the movers' values a frame later.
		Engine.Run(1.25f, 4);
		Near(new Vector3(0, 3, -3), cloud.transform.position);
		Near(Vector3.right, cloud.transform.forward);
		Near(new Vector3(0, 3, -5), star.transform.position);
		Near(new Vector3(0, 3, -4), sign.transform.position);
		Near(new Vector3(2.56f, 1, 2.56f), sign.transform.localScale);
		Near(Vector3.back, sign.transform.rotation * Vector3.up);
		Near(new Vector3(0, 3, -5), ex.transform.position);
		ex.transform.position = new Vector3(0, 3, -2);
		ex.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Frame(0.25f);
		Near(new Vector3(0, 3, -1), star.transform.position);
		// World depth z = -2 is view depth -2 + 6 = 4.
		Near(new Vector3(0.5f, 0.5f, 4), ex.position);
		Near(Vector3.right, ex.rotation * Vector3.forward);
		// A view position set at run time moves the object; its turn stays.
		ex.position = new Vector3(0.5f, 0.5f, 3);
		Engine.Run(0.5f, 4);
		Near(new Vector3(0, 3, -3), ex.transform.position);
		Near(Vector3.right, ex.transform.forward);
		// The view turn is taken from the camera's pose: a camera turned right, a view pitched down.
		Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
		ex.eulerAngles = new Vector3(30, 0, 0);
		Engine.Frame(0.25f);
		// The camera yaws 90 degrees and the view pitches 30 down, so forward is (cos 30, -sin 30,
		// 0), about (0.866, -0.5, 0).
		Near(new Vector3(Mathf.Sqrt(3) / 2, -0.5f, 0), ex.transform.forward);
	}

	// Job 35: billboards face the camera, the rotater spins, the stretcher swings, the transposer
	// follows and the GUI texture transform fits the screen.
	[Fact]
	public void WorldHelpersTurnScaleAndFollow()
	{
		Camera.main.transform.rotation = Quaternion.Euler(30, 0, 0);
		Vector3 toCamera = -Camera.main.transform.forward;
		Transform board = new GameObject("Board").AddComponent<Billboarder>().transform;
		Transform plane = new GameObject("Plane").AddComponent<BillboardRotater>().transform;
		Rotater wheel = new GameObject("Wheel").AddComponent<Rotater>();
		wheel.rotationVelocity = new Vector3(0, 90, 0);
		Transform jelly = new GameObject("Jelly").AddComponent<ScaleStretcher>().transform;
		GameObject io = new GameObject("Io");
		RelativeTransposer mark = new GameObject("Mark").AddComponent<RelativeTransposer>();
		mark.target = io;
		mark.position = new Vector3(0, 1, 0);
		GameObject title = new GameObject("Title");
		title.AddComponent<GUITexture>().texture = new Texture2D(512, 256);
		GuiTextureTransform fit = title.AddComponent<GuiTextureTransform>();
		fit.position = new Vector2(0.25f, 0.25f);
		fit.zOrder = 0.3f;

		Engine.Run(0.25f, 8);
		Near(new Vector3(1.1f, 0.9f, 1), jelly.localScale);
		Near(toCamera, board.rotation * Vector3.back);
		Near(toCamera, plane.rotation * Vector3.up);
		// A 2:1 picture on the 4:3 screen keeps its shape: half the width, a third of the height.
		Near(new Vector3(0.5f, 1 / 3f, 0), title.transform.localScale);
		// The position's y counts from the top: 0.25 down becomes 0.75 up, and zOrder becomes z.
		Near(new Vector3(0.25f, 0.75f, 0.3f), title.transform.position);
		io.transform.position = new Vector3(4, 0, 2);
		Engine.Run(0.75f, 8);
		// The mark keeps the target's position plus its (0, 1, 0) offset.
		Near(new Vector3(4, 1, 2), mark.transform.position);
		// 90 degrees a second over the 0.25 + 0.75 s run is a quarter turn, so forward points
		// along +x.
		Near(Vector3.right, wheel.transform.forward);
	}

	// Job 35: the casters project down to the floor from under the object, not beyond the fog; the
	// red line draws its circle.
	[Fact]
	public void CastersProjectUnderTheirObjects()
	{
		Scenes.Floor().layer = 11;
		GameObject pom = Scenes.Character("Pom", new Vector3(2, 0.5f, 0));
		ShadowCaster.Attach(pom);
		GameObject ryuka = Scenes.Character("Ryuka", new Vector3(-2, 1.5f, 0));
		ryuka.rigidbody.isKinematic = true;
		LightCaster.Attach(ryuka);
		GameObject line = new GameObject("RedLine");
		line.AddComponent<LineRenderer>();
		line.AddComponent<RedLineLogic>().radius = 2;
		GameObject lamp = new GameObject("Lamp");
		lamp.transform.position = new Vector3(0, 1, 0);
		ShadowCaster.Attach(lamp);
		Engine.Run(0.1f);

		Projector shadow = pom.transform.FindChild("BlobShadow").GetComponent<Projector>();
		Near(pom.transform.position, shadow.transform.position);
		Near(Vector3.down, shadow.transform.forward);
		Assert.Equal(new object[] { true, 1f, 1f, "BlobShadowMaterial" },
			new object[] { shadow.orthographic, shadow.orthoGraphicSize, shadow.farClipPlane, shadow.material.name });
		Projector light = ryuka.transform.FindChild("BlobShadow").GetComponent<Projector>();
		Assert.Equal(new object[] { 2f, 2.5f, "BlobLightMaterial", 0x200 },
			new object[] { light.orthoGraphicSize, light.farClipPlane, light.material.name, light.ignoreLayers });
		// Without a collider the shadow is half a metre wide and reaches the floor below.
		Projector lampShadow = lamp.transform.FindChild("BlobShadow").GetComponent<Projector>();
		Assert.Equal(new[] { 0.5f, 1.5f }, new[] { lampShadow.orthoGraphicSize, lampShadow.farClipPlane });

		RenderSettings.fog = true;
		RenderSettings.fogEndDistance = 10;
		// At z = 10 the object stands at the fog's end distance.
		pom.transform.position = new Vector3(2, 0.5f, 10);
		Engine.Frame(1 / 60f);
		Assert.False(shadow.gameObject.active);

		Vector3[] circle = line.GetComponent<LineRenderer>().positions;
		// 33 points close the circle: 32 segments, with the last point repeating the first.
		Assert.Equal(33, circle.Length);
		// Point 8 is a quarter of the way round the 32 segments, 90 degrees from the start.
		Near(new Vector3(0, 0, 2), circle[8]);
		Assert.All(circle, p => Assert.Equal(2, p.magnitude, 4));
	}

	static GameObject[] Shown() { return Engine.Objects.Where(o => o.name == "guiMaterial").ToArray(); }

	// Job 36: a GUI texture shows its cell and a GUI text a quad per letter, where they are placed.
	[Fact]
	public void GuiTextureAndTextShowWherePlaced()
	{
		GameObject hud = new GameObject("HUD");
		Texture2D picture = new Texture2D(512, 256);
		GUITextureEx texture = GUITextureEx.CreateGUITexture(hud, picture, new Vector2(0.25f, 0.5f), 0.5f, new Rect(0.5f, 0, 0.5f, 0.5f), 0.6f);
		GUITextEx label = GUITextEx.CreateGUIText(hud, "Io", new Vector2(0.5f, 0.25f), 0.7f);
		Engine.Frame(1 / 60f);

		GameObject[] shown = Shown();
		Assert.All(shown, o => Assert.True(o.renderer.enabled && o.layer == 8));
		Assert.Same(picture, shown[0].renderer.sharedMaterial.mainTexture);
		Near(new Vector3(-2 / 3f, 0, 0.4f), shown[0].transform.position);
		Near(new Vector3(2 / 3f, 1 / 3f, 2 / 3f), shown[0].transform.localScale);
		// The rect's y counts from the top: rect rows 0 to 0.5 map to v 1 down to 0.5, and u runs
		// from 1 down to 0.5.
		Assert.Equal(new[] { new Vector2(1, 1), new Vector2(1, 0.5f), new Vector2(0.5f, 1), new Vector2(0.5f, 0.5f) },
			shown[0].GetComponent<MeshFilter>().mesh.uv);
		Near(new Vector3(0, 0.5f, 0.5f), shown[1].transform.position);
		Mesh text = shown[1].GetComponent<MeshFilter>().mesh;
		// Four vertices per letter: the two letters of "Io" give 8, and the three of "Nao" give
		// 12.
		Assert.Equal(8, text.vertices.Length);
		Assert.Equal(new Vector2(9 / 32f, 15 / 16f), text.uv[0]);
		// A new text gets a new mesh; the old one goes.
		label.text = "Nao";
		Engine.Frame(1 / 60f);
		// Unity's == reports a destroyed mesh as null while the C# reference is still set, so
		// Assert.Null would fail here.
		Assert.True(text == null);
		Assert.Equal(12, shown[1].GetComponent<MeshFilter>().mesh.vertices.Length);

		texture.enabled = false;
		// Turning the component off hides its shown object at once, with no frame in between.
		Assert.False(shown[0].active);
	}

	// Job 36: the telop types its lines; a third pushes the others up and the oldest fades.
	[Fact]
	public void TelopTypesItsLines()
	{
		GUITelop telop = GUITelop.Attach(new GameObject("Io"));
		GUITextEx[] lines = telop.gameObject.GetComponents<GUITextEx>();
		telop.Text = new[] { "abcd", "ef", "gh" };
		Engine.Run(0.5f, 8);
		Assert.True(telop.GetComponent<GUITextureEx>().enabled);
		Assert.Equal("ab", lines[0].text);
		Engine.Run(0.375f, 8);
		Assert.Equal(new[] { "abcd", "e" }, new[] { lines[0].text, lines[1].text });
		// Lines sit a twelfth of the screen apart.
		Assert.Equal(0.083333336f, lines[1].position.y - lines[0].position.y, 4);
		Engine.Run(0.5f, 8);
		Assert.Equal(new[] { "ef", "gh", "abcd" }, lines.Select(l => l.text).ToArray());
		Assert.True(lines[2].position.y < lines[0].position.y && lines[0].position.y < lines[1].position.y);
		// The oldest line, pushed below, is fading out.
		Assert.InRange(lines[2].color.a, 0, 0.5f);
	}

	// Job 36: the splash slides in from the right with its shadow, fades, and goes.
	[Fact]
	public void SplashSlidesInAndOut()
	{
		GameObject nao = new GameObject("Nao");
		Texture face = new Texture2D(256, 128);
		GUISplash.CreateSplash(nao, face, 0.8f);
		Engine.Run(1.25f, 4);
		GUITextureEx[] layers = nao.GetComponents<GUITextureEx>();
		Assert.All(layers, l => Assert.Same(face, l.texture));
		Assert.Equal(new Vector2(0.75f, 0.5f), layers[0].position);
		Assert.Equal(new Vector2(0.5f, 0.45f), layers[1].position);
		Assert.Equal(new[] { 1, 0.25f }, layers.Select(l => l.color.a).ToArray());
		Assert.Equal(2, Shown().Count(o => o.renderer.enabled));

		Engine.Run(1.25f, 4);
		Assert.Null(nao.GetComponent<GUISplash>());
		Assert.Empty(nao.GetComponents<GUITextureEx>());
		Assert.Empty(Shown());
	}

	// Job 36: the warning draws its two labels in its area; the gauges show their values as text.
	[Fact]
	public void WarningAndGaugesShowTheirValues()
	{
		new GameObject("Warning").AddComponent<WarningGUI>();
		LifeGauge life = new GameObject("Life").AddComponent<LifeGauge>();
		LevelGauge level = new GameObject("Level").AddComponent<LevelGauge>();
		TimeGauge time = new GameObject("Time").AddComponent<TimeGauge>();
		TimerGauge timer = new GameObject("Timer").AddComponent<TimerGauge>();
		life.life = level.level = 2;
		time.time = float.NaN;
		timer.time = 1.5f;
		Engine.Frame(1 / 60f);

		Assert.Equal(new[] { "Warning", "" }, Engine.drawn.Select(d => d.text).ToArray());
		// These are 10% and 80% of 1024 and 15% and 75% of 768.
		Assert.All(Engine.drawn, d => Assert.Equal(new[] { 102.4f, 115.2f, 819.2f, 576 },
			new[] { d.position.x, d.position.y, d.position.width, d.position.height }, (a, b) => Math.Abs(a - b) < 0.001f));
		Func<Component, string> shown = gauge => gauge.GetComponent<GUITextEx>().text;
		// Life and level are 2 of 3, and 66.7 rounds to 67%. The timer shows 1.5 s as 01:50,
		// seconds then hundredths. A NaN time shows dashes.
		Assert.Equal(new[] { "67%", "02/03", "----", "01:50" }, new[] { shown(life), shown(level), shown(time), shown(timer) });
		time.time = 123.9f;
		Engine.Frame(1 / 60f);
		// 123.9 is cut, not rounded, and padded to four digits.
		Assert.Equal("0123", shown(time));
	}

	/// <summary>
	/// The invariant culture keeps the decimal point a dot, so the log reads "0.25" under any
	/// culture.
	/// </summary>
	static string Text(float f) { return f.ToString(System.Globalization.CultureInfo.InvariantCulture); }
}
