using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossesTests : GameTest
{
	const string Nao = "General/Charactors/Bosses/Nao/";
	const string Textures = Nao + "res/Materials/Textures/";

	readonly GameObject io;

	public BossesTests()
	{
		// Trial play provides StrageSingleton.CurrentMainPlay, whose Life the tests read to see Io
		// hurt.
		StrageSingleton.BeginTrialPlay(1);
		Scenes.Floor();
		io = Scenes.Io(new Vector3(0, 0.5f, -4));
		// The camera held still, so that only a shake moves it.
		CameraSingleton.LookAt(Vector3.zero);
	}

	// A boss as its stage puts it: the body, the barrier child and the view child before the logic.
	static GameObject Boss<TView>(string name, Vector3 position) where TView : Component
	{
		GameObject boss = Scenes.Character(name, position);
		Scenes.Barrier(boss, name + "BarrierView");
		Scenes.View<TView>(boss);
		return boss;
	}

	// Nao's barrier carries the stage's DamageEmitter (no script puts one there).
	static GameObject PutNao()
	{
		GameObject nao = Boss<NaoView>("Nao", new Vector3(0, 1, 0));
		nao.transform.FindChild("NaoBarrierView").gameObject.AddComponent<DamageEmitter>();
		nao.AddComponent<NaoLogic>();
		nao.AddComponent<NaoControl>();
		return nao;
	}

	static GameObject PutRyuka(Vector3 position)
	{
		GameObject ryuka = Boss<RyukaView>("Ryuka", position);
		ryuka.AddComponent<RyukaLogic>();
		ryuka.AddComponent<RyukaControl>();
		return ryuka;
	}

	/// <summary>
	/// This is null when the boss has no action running.
	/// </summary>
	static string Current(GameObject boss) { return boss.GetComponent<BasicActor>().current; }
	static string View(GameObject boss) { return boss.GetComponent<ViewParameter>().view; }
	static LifeParameter Life(GameObject boss) { return boss.GetComponent<LifeParameter>(); }
	static GameObject[] All(string name) { return Engine.Objects.Where(o => o.name == name).ToArray(); }

	// The screen pictures (GUITextureEx quads) now showing the texture.
	static int Shown(string texture)
	{
		Object t = Resources.Load(Textures + texture);
		// Pictures are matched by reference to the loaded texture, and only those both active and
		// rendered are counted.
		return Engine.Objects.Count(o => o.name == "guiMaterial" && o.active && o.renderer.enabled
			&& o.renderer.sharedMaterial.mainTexture == t);
	}

	// Io strikes with Action from where it stands.
	void Strike(Vector3 at)
	{
		io.transform.position = at;
		// Action is released after 0.05 s, so each call makes one fresh press.
		Engine.SetInput("Action", 1);
		Engine.Run(0.05f);
		Engine.SetInput("Action", 0);
	}

	// The camera's heights over some frames: a shake makes them differ.
	static int CameraHeights(float seconds)
	{
		var heights = new HashSet<float>();
		// Frames run at 60 a second, so 0.3 s is 18 frames. A count of 1 means the camera stayed
		// still.
		for (int i = 0; i < seconds * 60; i++)
		{
			Engine.Run(1 / 60f);
			heights.Add(Camera.main.transform.position.y);
		}
		return heights.Count;
	}

	// Job 22: Nao arrives with its splash; at full life it waits, then warps around Io.
	[Fact]
	public void NaoArrivesWithItsSplashAndDancesInWarpsAroundIo()
	{
		GameObject nao = PutNao();
		Engine.Run(1.5f);
		// After 1.5 s two quads show the splash, and no warp has come yet.
		Assert.Equal(2, Shown("NaoTexture4"));
		Assert.Equal("Attack1", Current(nao));
		Assert.Equal("Attack3", View(nao));
		Assert.Equal(0, Count("BlackWarp(Clone)"));

		Engine.Run(0.6f);
		Assert.Equal(0, Shown("NaoTexture4"));
		Assert.Equal(1, Count("BlackWarp(Clone)"));
		Assert.StartsWith("Play", View(nao));
		Vector3 off = nao.transform.position - io.transform.position;
		// The distance is measured without height: Nao lands about 3 from Io.
		Assert.InRange(new Vector2(off.x, off.z).magnitude, 2.5f, 3.01f);

		GameObject barrier = nao.transform.FindChild("NaoBarrierView").gameObject;
		float life = StrageSingleton.CurrentMainPlay.Life;
		bool strike = false, hidden = false;
		// The loop runs at most 400 steps of 0.05 s, which is 20 s. It stops once a barrier strike
		// has been seen and the GUIWarp is up.
		for (int i = 0; i < 400 && !(strike && Count("GUIWarp") > 0); i++)
		{
			Engine.Run(0.05f);
			strike |= barrier.active && View(nao) == "Attack1";
			hidden |= Shown("NaoTexture1") == 1 && nao.transform.position.x < -20;
		}
		Assert.True(strike);
		Assert.True(StrageSingleton.CurrentMainPlay.Life < life);
		Assert.True(hidden);
		Assert.Equal(1, Count("GUIWarp"));
	}

	// Job 22: each lower life takes the next pattern, which warps in and puts Io back at its place.
	[Fact]
	public void NaoTakesTheNextPatternAsItsLifeFalls()
	{
		GameObject nao = PutNao();
		Engine.Run(0.1f);
		Assert.Equal("Attack1", Current(nao));
		for (int pattern = 2; pattern <= 7; pattern++)
		{
			// Full life is 7. Pattern n starts at life 8 - n, so pattern 2 starts at 6 and pattern
			// 7 at 1.
			Life(nao).life = 8 - pattern;
			Engine.Run(0.05f);
			Assert.Equal("Attack" + pattern, Current(nao));
			Assert.Equal(new Vector2(0, -8), new Vector2(io.transform.position.x, io.transform.position.z));
			// Warp clones pile up, one for each pattern change.
			Assert.Equal(pattern - 1, Count("Warp(Clone)"));
		}
	}

	// Job 22: patterns 2 and 4 circle with four barriers that stay two away from Nao, and go with the pattern.
	[Theory]
	[InlineData(6)]
	[InlineData(4)]
	public void NaoCirclesWithFourBarriers(int life)
	{
		// Life 6 gives pattern 2, and life 4 gives pattern 4.
		GameObject nao = PutNao();
		Life(nao).life = life;
		Engine.Run(0.5f);
		GameObject[] barriers = All("BossBarrier(Clone)");
		Assert.Equal(4, barriers.Length);
		Assert.All(barriers, b => Assert.False(b.active));

		Engine.Run(2.5f);
		Assert.Equal("Attack4", View(nao));
		Vector3 first = barriers[0].transform.position;
		Assert.All(barriers, b => Assert.True(b.active && b.GetComponent<DamageEmitter>().enabled));
		// With an int third argument, xUnit compares to that many decimal places, so each distance
		// must round to 2.000.
		Assert.All(barriers, b => Assert.Equal(2, Vector3.Distance(b.transform.position, nao.transform.position), 3));
		Engine.Run(0.2f);
		Assert.NotEqual(first, barriers[0].transform.position);

		Life(nao).life -= 1;
		Engine.Run(0.1f);
		// Destroyed objects compare equal to null through Unity's == operator.
		Assert.All(barriers, b => Assert.True(b == null));
	}

	// Job 22: pattern 4 first shows its attack cells, warps out of sight behind Nao's pictures, then warps in.
	[Fact]
	public void NaoWarpsOutOfSightBeforeItsSecondBarrierDance()
	{
		GameObject nao = PutNao();
		Renderer view = nao.transform.FindChild("View").renderer;
		// Life 4 gives pattern 4.
		Life(nao).life = 4;
		Engine.Run(0.5f);
		Assert.Equal("Attack4", Current(nao));
		Assert.Same(Resources.Load(Nao + "res/Materials/NaoAttackMaterial"), view.sharedMaterial);

		Engine.Run(0.5f);
		Assert.Equal(1, Count("BlackWarp(Clone)"));
		Assert.True(nao.transform.position.x < -20);
		Assert.Equal(1, Shown("NaoTexture2"));

		Engine.Run(0.6f);
		Assert.Equal(1, Shown("NaoTexture3"));
		Engine.Run(0.4f);
		Assert.Equal(0, Shown("NaoTexture3"));
		Assert.Equal(1, Count("GUIWarp"));
		Assert.True(nao.transform.position.magnitude < 3);
	}

	// Job 22: pattern 3 fires eight bullets in a row, each aimed within 30 degrees of Io; they fly, then go.
	[Fact]
	public void NaoFiresEightBulletsAimedAtIo()
	{
		GameObject nao = PutNao();
		// Life 5 gives pattern 3. Its bullets come out between 2 s and 2.9 s.
		Life(nao).life = 5;
		Engine.Run(2f);
		Assert.Empty(All("BossBullet(Clone)"));

		Engine.Run(0.9f);
		GameObject[] bullets = All("BossBullet(Clone)");
		Assert.Equal(8, bullets.Length);
		foreach (GameObject b in bullets)
		{
			Vector3 aim = b.GetComponent<BossBulletLogic>().direction;
			Assert.InRange(Vector3.Angle(aim, io.transform.position - b.transform.position), 0, 30.01f);
			// The line's second point is the aim scaled by 100.
			Assert.Equal(aim * 100, b.GetComponent<LineRenderer>().positions[1]);
		}
		Vector3 last = bullets[7].transform.position;
		Engine.Run(0.8f);
		// Directions are compared, not positions: over 0.8 s the last bullet moves straight along
		// its aim.
		Assert.Equal(Vector3.Normalize(bullets[7].GetComponent<BossBulletLogic>().direction),
			Vector3.Normalize(bullets[7].transform.position - last));
		Engine.Run(1.5f);
		Assert.All(bullets, b => Assert.True(b == null));
	}

	// Job 22: pattern 5 sends eight copies of Nao roaming after 3 s; they go with the pattern.
	[Fact]
	public void NaoSendsEightCopies()
	{
		GameObject nao = PutNao();
		// Life 3 gives pattern 5.
		Life(nao).life = 3;
		Engine.Run(2.5f);
		Assert.Empty(All("BossCopy(Clone)"));

		Engine.Run(1f);
		GameObject[] copies = All("BossCopy(Clone)");
		Assert.Equal(8, copies.Length);
		Vector3 first = copies[0].transform.position;
		Engine.Run(0.5f);
		Assert.NotEqual(first, copies[0].transform.position);
		// Positions are compared as printed text, so all eight must differ at that precision.
		Assert.Equal(8, copies.Select(c => c.transform.position.ToString()).Distinct().Count());

		Life(nao).life -= 1;
		Engine.Run(0.1f);
		Assert.All(copies, c => Assert.True(c == null));
	}

	// Job 22: pattern 6 lifts Io while the camera shakes and six bullets circle Nao, then shoots at Io.
	[Fact]
	public void NaoLiftsIoAndShootsAtIt()
	{
		GameObject nao = PutNao();
		// Life 2 gives pattern 6.
		Life(nao).life = 2;
		Engine.Run(0.1f);
		GameObject[] ring = All("BossBullet3(Clone)");
		Assert.Equal(6, ring.Length);
		// Precision 1 means each bullet sits 3 away to one decimal place.
		Assert.All(ring, b => Assert.Equal(3, Vector3.Distance(b.transform.position, nao.transform.position), 1));

		// 2.5 s is 150 frames, and more than 10 distinct heights means a shake.
		Assert.True(CameraHeights(2.5f) > 10);
		Assert.True(io.transform.position.y > 3);
		Engine.Run(0.5f);
		// A single height over 0.2 s shows the shake has stopped before the first shot.
		Assert.Equal(1, CameraHeights(0.2f));
		Assert.Empty(All("BossBullet2(Clone)"));

		Engine.Run(0.2f);
		GameObject shot = All("BossBullet2(Clone)").Single();
		Vector3 aim = shot.GetComponent<BossBullet2Logic>().direction;
		Assert.Equal(1, aim.magnitude, 3);
		Assert.True(Vector3.Angle(aim, io.transform.position - nao.transform.position) < 10);
		Engine.Run(1.3f);
		// By then there are four shots in all, and Io is falling.
		Assert.Equal(4, All("BossBullet2(Clone)").Length);
		Assert.True(io.rigidbody.velocity.y < 0);
	}

	// Job 22: pattern 7 throws five dark stars out of Nao every 3 s; they are drawn to Io.
	[Fact]
	public void NaoThrowsDarkStarsThatAreDrawnToIo()
	{
		GameObject nao = PutNao();
		// Life 1 gives pattern 7.
		Life(nao).life = 1;
		Engine.Run(0.1f);
		GameObject[] stars = All("DarkStar(Clone)");
		Assert.Equal(5, stars.Length);
		Assert.All(stars, s => Assert.Equal(nao.transform, s.transform.parent));
		Assert.All(stars, s => Assert.InRange(Vector3.Distance(s.transform.position, nao.transform.position), 1, 2));

		Engine.Run(3.4f);
		// A second wave of five stars has come by 3.5 s.
		Assert.Equal(10, All("DarkStar(Clone)").Length);
		Assert.True(stars.Min(s => Vector3.Distance(s.transform.position, io.transform.position)) < 3);

		GameObject far = All("DarkStar(Clone)").Last(); // put 15 m off Io, away from Nao, it still closes in
		far.transform.parent = null;
		Vector3 start = far.transform.position = io.transform.position + new Vector3(15, 0, 0);
		far.rigidbody.velocity = Vector3.zero;
		Engine.Run(1f);
		Assert.True(far.transform.position.x < start.x - 1);
	}

	// Job 22: Io's hit lowers Nao's life, knocks it back and shakes the camera; the next pattern follows.
	[Fact]
	public void IosHitHurtsNaoAndKnocksItBack()
	{
		GameObject nao = PutNao();
		Engine.Run(0.5f);
		// Io strikes from 0.8 m on the near side, so the knockback is toward +z, away from Io.
		Strike(nao.transform.position + new Vector3(0, 0, -0.8f));
		// One hit from full life 7 leaves 6, the life of pattern 2.
		Assert.Equal(6, Life(nao).life);
		Assert.Equal("Damage", Current(nao));
		Assert.True(nao.rigidbody.velocity.z > 5);
		Assert.True(CameraHeights(0.3f) > 5);

		Engine.Run(1f);
		Assert.Equal("Attack2", Current(nao));
	}

	// Job 22: the last hit leaves the EnemyDie effect where Nao was; Nao and its dark stars are gone.
	[Fact]
	public void NaoDiesAtNoLife()
	{
		GameObject nao = PutNao();
		// At life 1 the next hit is the last.
		Life(nao).life = 1;
		Engine.Run(0.2f);
		Assert.NotEmpty(All("DarkStar(Clone)"));
		Vector3 at = nao.transform.position;
		Strike(at + new Vector3(0, 0, -0.8f));
		Engine.Run(0.05f);
		Assert.True(nao == null);
		Assert.Empty(All("DarkStar(Clone)"));
		Assert.Contains(All("EnemyDie(Clone)"), e => Vector3.Distance(e.transform.position, at) < 1);
	}

	// Job 23: Ryuka walks up to Io and, once close, attacks with its barrier, which hurts Io.
	[Fact]
	public void RyukaWalksToIoAndAttacks()
	{
		GameObject ryuka = PutRyuka(new Vector3(0, 0.5f, 0));
		float life = StrageSingleton.CurrentMainPlay.Life;
		Engine.Run(0.5f);
		Assert.Equal("Walk", Current(ryuka));
		// Io stands at z -4, so walking to it means a negative z velocity.
		Assert.True(ryuka.rigidbody.velocity.z < -1);

		GameObject barrier = ryuka.transform.FindChild("RyukaBarrierView").gameObject;
		// The loop waits at most 100 frames, about 1.7 s.
		for (int i = 0; i < 100 && Current(ryuka) != "Attack"; i++) Engine.Run(1 / 60f);
		Assert.True(Vector3.Distance(ryuka.transform.position, io.transform.position) < 0.6f);
		Assert.True(barrier.active && barrier.GetComponent<DamageEmitter>().enabled);
		Engine.Run(0.1f);
		Assert.True(StrageSingleton.CurrentMainPlay.Life < life);
	}

	// Job 23: hurt to 4/5 of its life, Ryuka jumps at Io from about 3 away; else it walks.
	[Theory]
	[InlineData(15, 3, "Walk")]
	[InlineData(12, 3, "Jump")]
	[InlineData(12, 6, "Walk")]
	public void RyukaJumpsAtIoFromAboutThreeAwayOnceHurt(float life, float away, string action)
	{
		// Full life is 15, since one hit leaves 14, and 4/5 of 15 is 12. At 12 Ryuka jumps from 3
		// away but walks from 6; at 15 it walks. A vertical speed over 1 marks the jump.
		GameObject ryuka = PutRyuka(io.transform.position + new Vector3(0, 0, away));
		Life(ryuka).life = life;
		Engine.Run(0.1f);
		Assert.Equal(action, Current(ryuka));
		Assert.Equal(action == "Jump", ryuka.rigidbody.velocity.y > 1);
		Assert.True(ryuka.rigidbody.velocity.z < 0);
	}

	// Job 23: a low jump at a target higher than the jump itself still ends, and Ryuka lands.
	[Fact]
	public void RyukaJumpAtAHigherIoEnds()
	{
		// Only RyukaLogic is added, not RyukaControl, so the jump runs only as requested here.
		GameObject ryuka = Boss<RyukaView>("Ryuka", new Vector3(0, 0.5f, 0));
		ryuka.AddComponent<RyukaLogic>();
		BasicActor actor = ryuka.GetComponent<BasicActor>();
		actor.GetAction<RyukaJumpAction>().target = new Vector3(0, 1, -3);
		actor.GetAction<RyukaJumpAction>().height = 0.4f;
		actor.Request("Jump");
		Engine.Run(0.1f);
		Assert.Equal("Jump", Current(ryuka));
		Engine.Run(1.5f);
		Assert.Null(Current(ryuka));
		// Ryuka started at 0.5, so landing puts it back at 0.5 to two decimals.
		Assert.Equal(0.5f, ryuka.transform.position.y, 2);
	}

	// Job 23: Io's hit lowers Ryuka's life, knocks it back and shakes the camera; then it backs off.
	[Fact]
	public void IosHitHurtsRyukaAndItBacksOff()
	{
		GameObject ryuka = PutRyuka(new Vector3(0, 0.5f, 0));
		Engine.Run(0.1f);
		Strike(ryuka.transform.position + new Vector3(0, 0, -0.9f));
		Assert.Equal(14, Life(ryuka).life);
		Assert.Equal("Damage", Current(ryuka));
		Assert.True(ryuka.rigidbody.velocity.z > 5);
		Assert.True(CameraHeights(0.3f) > 5);

		RyukaWalkAction walk = ryuka.GetComponent<RyukaWalkAction>();
		Engine.Run(1f);
		Assert.Equal("Walk", Current(ryuka));
		// A negative dot product means the walk points away from Io. A second later it points back
		// toward Io.
		Assert.True(Vector3.Dot(walk.velocity, io.transform.position - ryuka.transform.position) < 0);
		Engine.Run(1f);
		Assert.True(Vector3.Dot(walk.velocity, io.transform.position - ryuka.transform.position) > 0);
	}

	// Job 23: at a third of its life Ryuka rises and raises two shadows, which set off for Io;
	// its last hit leaves the EnemyDie effect and takes the shadows with it.
	[Fact]
	public void RyukaRaisesTwoShadowsThatGoWithIt()
	{
		GameObject ryuka = PutRyuka(new Vector3(0, 0.5f, 0));
		Engine.Run(0.5f);
		// 5 is a third of full life 15.
		Life(ryuka).life = 5;
		Engine.Run(1f);
		Assert.Equal("Generate", Current(ryuka));
		// Its rising shows from the first of its frames, a quarter second each.
		Assert.Equal(3, ryuka.transform.FindChild("View").GetComponent<TextureCell>().index);
		Assert.True(ryuka.transform.position.y > 1);
		Assert.Same(Resources.Load("Specific/res/Textures/BackGround/BossBack2"), GraphicsSingleton.background);
		Assert.Empty(All("RyukaShadow(Clone)"));

		Engine.Run(3.2f);
		GameObject[] shadows = All("RyukaShadow(Clone)");
		Assert.Equal(2, shadows.Length);
		// The two shadows are raised about 3 apart.
		Assert.InRange(Vector3.Distance(shadows[0].transform.position, shadows[1].transform.position), 3, 3.3f);
		Engine.Run(0.1f);
		Assert.All(shadows, s => Assert.Equal("Walk", Current(s)));
		Assert.All(shadows, s => Assert.True(Vector3.Dot(s.rigidbody.velocity, io.transform.position - s.transform.position) > 0));

		Life(ryuka).life = 1;
		Vector3 at = ryuka.transform.position;
		Strike(at + new Vector3(0, 0, -0.9f));
		Engine.Run(0.05f);
		Assert.True(ryuka == null);
		Assert.Contains(All("EnemyDie(Clone)"), e => Vector3.Distance(e.transform.position, at) < 1);
		Assert.All(shadows, s => Assert.True(s == null));
	}

	// Job 23: a shadow, raised in the air as Ryuka raises it, lands, walks up to Io and attacks with
	// its barrier, which hurts Io.
	[Fact]
	public void RyukaShadowWalksToIoAndAttacks()
	{
		GameObject shadow = (GameObject)Object.Instantiate(Resources.Load("General/Charactors/Bosses/RyukaShadow/RyukaShadow"));
		// The shadow is dropped from 3.5 high, and by 1.2 s it has landed and walks.
		shadow.transform.position = new Vector3(0, 3.5f, 0);
		float life = StrageSingleton.CurrentMainPlay.Life;
		Engine.Run(1.2f);
		Assert.Equal("Walk", Current(shadow));
		Assert.True(shadow.rigidbody.velocity.z < -1);

		GameObject barrier = shadow.transform.FindChild("RyukaBarrierView").gameObject;
		// The loop waits at most 200 frames, about 3.3 s.
		for (int i = 0; i < 200 && Current(shadow) != "Attack"; i++) Engine.Run(1 / 60f);
		Assert.True(Vector3.Distance(shadow.transform.position, io.transform.position) < 0.6f);
		Assert.True(barrier.active && barrier.GetComponent<DamageEmitter>().enabled);
		Engine.Run(0.1f);
		Assert.True(StrageSingleton.CurrentMainPlay.Life < life);
	}
}
