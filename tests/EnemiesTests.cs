using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each enemy is laid out as a stage puts it: a root with a Rigidbody, a collider and its logic, and a
// "View" child with its view, a MeshFilter, a renderer and a 4x4 TextureCell. Io is an object whose
// AllyEmitter publishes it.
public class EnemiesTests : GameTest
{
	// Job 17: away from Io a Pom waits, charges and hops off in a wander direction, again after a
	// fall; near Io it menaces, then dashes at Io.
	[Fact]
	public void PomHopsAboutAwayFromIoAndDashesAtIoNearby()
	{
		Scenes.Floor();
		GameObject io = Ally(new Vector3(0, 0.5f, 10));
		GameObject pom = Enemy<PomView, PomLogic>("Pom", new Vector3(0, 0.5f, 0));

		Engine.Run(0.75f);
		// The Pom stays idle for the first 0.75 s.
		Assert.Null(Doing(pom));
		Assert.True(RunUntil(() => Doing(pom) == "Charge", 0.2f));
		Engine.Frame(1 / 60f);
		// Cell 1 is the charge frame.
		Assert.Equal(1, Cell(pom).horizontalIndex);
		Vector3 hop = PushOf(pom, "Jump", 0.6f);
		Assert.True(hop.y > 3);
		// A float third argument is a tolerance: the flat speed must be 1.86 ± 0.02.
		Assert.Equal(1.86f, Flat(hop).magnitude, 0.02f);
		Assert.True(RunUntil(() => Doing(pom) == null && pom.transform.position.y < 0.51f, 1));
		Assert.Equal(1.5f, Flat(pom.transform.position).magnitude, 0.1f);
		pom.transform.position += 2 * Vector3.up; // off a ledge: it falls, lands and hops on
		Assert.True(RunUntil(() => Doing(pom) == "Jump", 5));
		Assert.True(RunUntil(() => Doing(pom) == null && pom.transform.position.y < 0.51f, 1));

		io.transform.position = pom.transform.position + new Vector3(2, 0, 0);
		Assert.True(RunUntil(() => Doing(pom) == "Menace", 0.1f));
		Vector3 toIo = Flat(io.transform.position - pom.transform.position).normalized;
		Engine.Frame(1 / 60f);
		// Cell 3 is the menace frame.
		Assert.Equal(3, Cell(pom).horizontalIndex);
		Vector3 dash = PushOf(pom, "Attack", 0.9f);
		Assert.InRange(dash.magnitude, 5, 9);
		// A dot of 1 within 0.001 means the dash heads straight at Io on the ground plane.
		Assert.Equal(1, Vector3.Dot(dash.normalized, toIo), 0.001f);
	}

	// Job 17: a GhostPom fades out and back in while it menaces and dashes.
	[Fact]
	public void GhostPomFadesWhileItAttacks()
	{
		Scenes.Floor();
		Ally(new Vector3(2, 0.5f, 0));
		GameObject ghost = Enemy<GhostPomView, GhostPomLogic>("GhostPom", new Vector3(0, 0.5f, 0));

		float least = 1;
		Assert.True(RunUntil(() =>
		{
			// Until the attack action begins, alpha is counted only once the view shows Attack.
			if (Shows(ghost) == "Attack") least = Mathf.Min(least, Cell(ghost).color.a);
			return Doing(ghost) == "Attack";
		}, 1));
		Assert.True(RunUntil(() =>
		{
			least = Mathf.Min(least, Cell(ghost).color.a);
			return Doing(ghost) != "Attack";
		}, 1.1f));
		// The ghost fades to at most 0.05 alpha and is back to white the frame after the attack.
		Assert.InRange(least, 0, 0.05f);
		Engine.Frame(1 / 60f);
		Assert.Equal(Color.white, Cell(ghost).color);
	}

	// Job 17: near Io a DarkPom either hops back from Io or menaces and dashes at it; away from Io
	// its wait before a hop shows the charge cell.
	[Fact]
	public void DarkPomHopsBackOrDashesAndShowsItsCharge()
	{
		Scenes.Floor();
		Ally(new Vector3(0, 0.5f, 0));
		GameObject[] near =
		{
			Enemy<DarkPomView, DarkPomLogic>("DarkPom", new Vector3(2, 0.5f, 0)),
			Enemy<DarkPomView, DarkPomLogic>("DarkPom", new Vector3(-2, 0.5f, 0)),
			Enemy<DarkPomView, DarkPomLogic>("DarkPom", new Vector3(0, 0.5f, 2)),
		};
		GameObject far = Enemy<DarkPomView, DarkPomLogic>("DarkPom", new Vector3(0, 0.5f, 12));

		Engine.Frame(1 / 60f);
		// Each near DarkPom either hops back (Jump1) or menaces. All three must be in one group or
		// the other, and both groups must occur.
		GameObject[] backing = near.Where(pom => Doing(pom) == "Jump1").ToArray();
		GameObject[] menacing = near.Where(pom => Doing(pom) == "Menace").ToArray();
		Assert.Equal(near.Length, backing.Length + menacing.Length);
		Assert.NotEmpty(backing);
		Assert.NotEmpty(menacing);
		foreach (GameObject pom in backing)
			Assert.True(Vector3.Dot(Flat(pom.rigidbody.velocity), Flat(pom.transform.position).normalized) > 1);
		Vector3[] dashes = PushesOf("Attack", 0.4f, menacing);
		for (int i = 0; i < menacing.Length; i++)
		{
			Assert.InRange(dashes[i].magnitude, 9, 12);
			// A dot of -1 means the dash points from the DarkPom toward the origin, where Io is.
			Assert.Equal(-1, Vector3.Dot(dashes[i].normalized, Flat(menacing[i].transform.position).normalized), 0.01f);
		}

		Assert.True(RunUntil(() => Doing(far) == "Charge2", 1));
		Engine.Frame(1 / 60f);
		Assert.Equal(1, Cell(far).horizontalIndex);
		Assert.True(Flat(PushOf(far, "Jump2", 0.6f)).magnitude > 1);
	}

	// Job 17: a RockPom near Io hops up and slams down at Io; carried far from its start, it warps home
	// and goes on from there.
	[Fact]
	public void RockPomSlamsDownAtIoAndWarpsHomeWhenFarFromItsStart()
	{
		Scenes.Floor();
		Ally(new Vector3(2, 0.5f, 0));
		Vector3 start = new Vector3(0, 0.5f, 0);
		GameObject rock = Enemy<RockPomView, RockPomLogic>("RockPom", start);

		Assert.True(RunUntil(() => Doing(rock) == "Menace", 0.1f));
		Assert.True(PushOf(rock, "Jump1", 0.3f).y > 5);
		Vector3 slam = PushOf(rock, "Attack", 1);
		// The slam is 15 ± 0.3, downward and along +x, where Io stands.
		Assert.Equal(15, slam.magnitude, 0.3f);
		Assert.True(slam.y < -5 && slam.x > 5);

		// Being 11 m from its start counts as far. On the next frame it is back at the start,
		// stopped, with one warp effect.
		rock.transform.position = new Vector3(0, 0.5f, 11);
		Engine.Frame(1 / 60f);
		Assert.Equal("Warp", Doing(rock));
		Assert.Equal(start, rock.transform.position);
		Assert.Equal(Vector3.zero, rock.rigidbody.velocity);
		Assert.Equal(1, Count("Warp(Clone)"));
		Assert.True(RunUntil(() => Doing(rock) == "Menace", 0.1f));
	}

	// Job 17: a SkyPom keeps to its height by flying up; near Io it holds still, then dives at Io.
	[Fact]
	public void SkyPomKeepsItsHeightAndDivesAtIo()
	{
		Scenes.Floor();
		GameObject io = Ally(new Vector3(1.5f, 0.5f, 0));
		GameObject diver = Enemy<SkyPomView, SkyPomLogic>("SkyPom", new Vector3(0, 3, 0));
		GameObject flier = Enemy<SkyPomView, SkyPomLogic>("SkyPom", new Vector3(0, 3, 12));

		Assert.True(RunUntil(() => Doing(diver) == "Menace", 0.1f));
		Vector3 toIo = (io.transform.position - diver.transform.position).normalized;
		Vector3 dive = PushOf(diver, "Attack", 0.3f);
		// It dives from where it hovers: it is still at height 3 when the dive starts.
		Assert.Equal(3, diver.transform.position.y, 0.1f);
		Assert.InRange(dive.magnitude, 6, 12);
		Assert.Equal(1, Vector3.Dot(dive.normalized, toIo), 0.01f);

		float lowest = 3;
		// The condition never returns true, so the loop runs the whole 3 s and records the lowest
		// height.
		RunUntil(() => { lowest = Mathf.Min(lowest, flier.transform.position.y); return false; }, 3);
		Assert.InRange(lowest, 2, 3);
	}

	// Job 17: a WaterPom acts only in water: there it menaces and dashes at Io, out of it it stays put.
	[Fact]
	public void WaterPomActsOnlyInWater()
	{
		Scenes.Floor();
		GameObject io = Ally(new Vector3(2.5f, 0.5f, 0));
		// The box spans x 3 to 7, y 0 to 6 and z -2 to 2. The WaterPom at x 4 is inside; the one
		// at x 1 is outside.
		Water(new Vector3(5, 3, 0), new Vector3(4, 6, 4));
		GameObject wet = Enemy<WaterPomView, WaterPomLogic>("WaterPom", new Vector3(4, 1, 0));
		GameObject dry = Enemy<WaterPomView, WaterPomLogic>("WaterPom", new Vector3(1, 1, 0));

		Assert.True(RunUntil(() => Doing(wet) == "Menace", 0.2f));
		// Drag is 15 in water and 0 outside.
		Assert.Equal(15, wet.rigidbody.drag);
		Vector3 toIo = (io.transform.position - wet.transform.position).normalized;
		Vector3 dash = PushOf(wet, "Attack", 1);
		Assert.InRange(dash.magnitude, 29, 41);
		Assert.Equal(1, Vector3.Dot(dash.normalized, toIo), 0.01f);

		Assert.False(RunUntil(() => Doing(dry) != null, 2));
		Assert.Equal(0, dry.rigidbody.drag);
	}

	// Job 18: each Wilda near Io faces it and launches its 20 bullets from where it stands, at the
	// variant's speed and turning through its pattern (first and last bullet's angle from Io's way);
	// when the launch ends they hide.
	[Theory]
	[InlineData("Wilda", 2, 0, -18, 1.5f)]
	[InlineData("RedWilda", 5, -90, 9, 2)]
	[InlineData("PurpleWilda", 2, -90, -125.1f, 4)]
	[InlineData("SkyWilda", 5, 0, -29.41f, 4)]
	[InlineData("YellowWilda", 5, 0, 171, 4)]
	[InlineData("DarkWilda", 5, 0, -81, 2)]
	public void WildasFaceIoAndLaunchTheirBulletPattern(string kind, float speed, float first, float last, float period)
	{
		Scenes.Floor();
		Vector3 toIo = new Vector3(-3, 0, -1).normalized;
		Ally(new Vector3(-3, 0.5f, -1));
		GameObject wilda = Wilda(kind, new Vector3(0, 0.5f, 0));
		// The bullets are collected before the launch, so all 20 already exist and are shown one
		// by one.
		List<GameObject> bullets = Engine.Objects.Where(o => o.name == "WildaBullet(Clone)").ToList();

		Assert.True(RunUntil(() => Doing(wilda) == "Launch", 1));
		float began = Time.timeSinceLevelLoad;
		Engine.Frame(1 / 60f);
		// Cell (1, 2) is the launch frame.
		Assert.Equal(1, Cell(wilda).horizontalIndex);
		Assert.Equal(2, Cell(wilda).verticalIndex);
		List<float> angles = new List<float>();
		while (Doing(wilda) == "Launch")
		{
			// Bullets past those already recorded are new. This needs bullets to be shown in list
			// order and to stay shown until the launch ends.
			foreach (GameObject b in bullets.Where(b => b.renderer.enabled).Skip(angles.Count))
			{
				Assert.Equal(wilda.transform.position, b.transform.position);
				Vector3 v = b.rigidbody.velocity;
				Assert.Equal(speed, v.magnitude, 0.001f);
				// This is the signed angle in degrees from Io's way to the flight. A bullet flying
				// +z with Io at +x reads -90.
				angles.Add(Mathf.Atan2(toIo.z * v.x - toIo.x * v.z, toIo.x * v.x + toIo.z * v.z) * Mathf.Rad2Deg);
			}
			Engine.Frame(1 / 60f);
		}
		// The launch lasts the variant's period, ± 0.1 s.
		Assert.Equal(period, Time.timeSinceLevelLoad - began, 0.1f);
		Assert.Equal(20, angles.Count);
		Assert.Equal(first, angles[0], 0.5f);
		Assert.Equal(last, angles[19], 0.5f);
		Assert.All(bullets, b => Assert.False(b.renderer.enabled || b.collider.enabled));
	}

	// Job 18: a Wilda's bullets fly on over the floor and hurt Io 3 m away.
	[Fact]
	public void WildaBulletsReachIo()
	{
		// Trial play provides the Life read below. Io here is the full character, not the bare
		// ally.
		StrageSingleton.BeginTrialPlay(1);
		Scenes.Floor();
		Scenes.Io(new Vector3(-3, 0.5f, -1));
		Wilda("Wilda", new Vector3(0, 0.5f, 0));
		float life = StrageSingleton.CurrentMainPlay.Life;
		// Io is about 3.16 m from the Wilda.
		Assert.True(RunUntil(() => StrageSingleton.CurrentMainPlay.Life < life, 4));
	}

	// Job 18: the three-life Wildas bear two hits and die on the third.
	[Theory]
	[InlineData("RedWilda")]
	[InlineData("PurpleWilda")]
	[InlineData("SkyWilda")]
	[InlineData("YellowWilda")]
	[InlineData("DarkWilda")]
	public void ThreeLifeWildasDieOnTheThirdHit(string kind)
	{
		Scenes.Floor();
		GameObject wilda = Wilda(kind, new Vector3(0, 0.5f, 0));
		// The barrier is kept 100 m up between hits.
		GameObject barrier = Attacker(Vector3.up * 100);
		Engine.Run(0.1f);

		for (int hit = 1; hit <= 3; hit++)
		{
			// The barrier touches from alternate sides, 0.6 m off, for 0.1 s. It is then moved
			// away, so each touch makes one hit.
			barrier.transform.position = wilda.transform.position + new Vector3(hit % 2 == 0 ? -0.6f : 0.6f, 0, 0);
			Engine.Run(0.1f);
			barrier.transform.position = Vector3.up * 100;
			Assert.Equal(3 - hit, wilda.GetComponent<LifeParameter>().life);
			// 1.2 s lets a hit's reaction end before the next hit. After the third, death comes
			// within 0.6 s.
			Engine.Run(hit < 3 ? 1.2f : 0.6f);
			Assert.Equal(hit < 3, wilda != null);
		}
		Assert.Equal(1, Count("Recoverer(Clone)"));
	}

	// Job 19: away from Io each Riccole hops aside; near Io it charges, hops straight up and at the top
	// throws its projectile toward Io.
	[Theory]
	[InlineData("Riccole", "RiccoleBomb(Clone)")]
	[InlineData("DarkRiccole", "RiccoleBomb(Clone)")]
	[InlineData("ZombiRiccole", "RiccoleBomb(Clone)")]
	[InlineData("BoneRiccole", "RiccoleBone(Clone)")]
	[InlineData("BoomerangRiccole", "RiccoleBoomerang(Clone)")]
	public void RiccolesHopAsideAndHopUpToThrowAtIo(string kind, string projectile)
	{
		Scenes.Floor();
		// Io 12 m away counts as away.
		GameObject io = Ally(new Vector3(0, 0.5f, 12));
		GameObject riccole = Riccole(kind, new Vector3(0, 0.5f, 0));

		Assert.True(RunUntil(() => Doing(riccole) == "Charge1", 1));
		Vector3 aside = PushOf(riccole, "Jump1", 0.6f);
		Assert.True(aside.y > 2 && Flat(aside).magnitude > 0.5f);
		Assert.True(RunUntil(() => Doing(riccole) == null && riccole.transform.position.y < 0.51f, 2));

		io.transform.position = riccole.transform.position + new Vector3(3, 0, 1);
		Assert.True(RunUntil(() => Doing(riccole) == "Charge2", 0.1f));
		Vector3 toIo = Flat(io.transform.position - riccole.transform.position).normalized;
		Vector3 up = PushOf(riccole, "Jump2", 0.6f);
		// The hop is sqrt(2 · 9.81) ≈ 4.43 m/s straight up, enough to rise 1 m under 9.81 m/s² of
		// gravity.
		Assert.Equal(Mathf.Sqrt(2 * 9.81f), up.y, 0.05f);
		Assert.Equal(0, Flat(up).magnitude, 0.001f);
		Assert.True(RunUntil(() => Find(projectile) != null, 0.6f));
		// The throw comes near the top of the hop, where vertical speed is below 0.5.
		Assert.True(riccole.rigidbody.velocity.y < 0.5f);
		Assert.Equal(1, Vector3.Dot(Flat(Find(projectile).rigidbody.velocity).normalized, toIo), 0.001f);
	}

	// Job 19: a Riccole's bomb flies to Io and explodes on touching it: the blast frames play, it hurts
	// for half a second and is gone after one.
	[Fact]
	public void RiccoleBombExplodesOnTouchingIo()
	{
		Scenes.Floor();
		// Io is placed with Scenes.Character plus an AllyEmitter, so the bomb has a body to touch.
		GameObject io = Scenes.Character("Io", new Vector3(3, 0.5f, 0));
		io.AddComponent<AllyEmitter>();
		Riccole("Riccole", new Vector3(0, 0.5f, 0));

		Assert.True(RunUntil(() => Find("RiccoleBomb(Clone)") != null, 2));
		GameObject bomb = Find("RiccoleBomb(Clone)");
		TextureCell cell = bomb.GetComponent<TextureCell>();
		Engine.Frame(1 / 60f);
		// Cell 15 shows while the bomb flies, and another cell shows once it bursts.
		Assert.Equal(15, cell.index);
		Assert.True(RunUntil(() => cell.index != 15, 1));
		Vector3 gap = bomb.transform.position - io.transform.position;
		Assert.True(Mathf.Abs(gap.x) < 1 && Mathf.Abs(gap.y) < 1 && Mathf.Abs(gap.z) < 1);
		Assert.True(bomb.GetComponent<DamageEmitter>().enabled);
		Engine.Run(0.5f);
		Assert.False(bomb.GetComponent<DamageEmitter>().enabled);
		// After half a second of blast, the frames are between 6 and 9.
		Assert.InRange(cell.index, 6, 9);
		Engine.Run(0.5f);
		Assert.True(bomb == null);
	}

	// Job 19: a thrown bone flies on as thrown, a boomerang turns after Io; each goes after its time.
	[Theory]
	[InlineData("BoneRiccole", "RiccoleBone(Clone)", false, 3)]
	[InlineData("BoomerangRiccole", "RiccoleBoomerang(Clone)", true, 5)]
	public void BoneFliesOnAndBoomerangHomesOnIo(string kind, string projectile, bool homes, float lasts)
	{
		Scenes.Floor();
		GameObject io = Ally(new Vector3(3, 0.5f, 0));
		Riccole(kind, new Vector3(0, 0.5f, 0));

		Assert.True(RunUntil(() => Find(projectile) != null, 2));
		GameObject thrown = Find(projectile);
		// Io is along +x, so the throw has no z speed.
		Assert.Equal(0, thrown.rigidbody.velocity.z);
		// Io moves 4 m along +z, so only a homing projectile gains z speed.
		io.transform.position = new Vector3(3, 0.5f, 4);
		Engine.Run(0.5f);
		Assert.Equal(homes, thrown.rigidbody.velocity.z > 0.5f);
		// The checks fall 0.1 s before and 0.1 s after its time: a bone that lasts 3 s is there at
		// 2.9 s and gone at 3.1 s.
		Engine.Run(lasts - 0.6f);
		Assert.False(thrown == null);
		Engine.Run(0.2f);
		Assert.True(thrown == null);
	}

	// Job 19: a BubbleRiccole acts only in water: near Io it rises, then throws a bubble down toward
	// Io that floats back up and bursts after two seconds.
	[Fact]
	public void BubbleRiccoleRisesAndThrowsBubblesInWater()
	{
		Scenes.Floor();
		Ally(new Vector3(0, 0.5f, 0));
		// The box spans x 1 to 5 and y 0 to 6. The BubbleRiccole at x 3 is in it; the one at x -3
		// is not.
		Water(new Vector3(3, 3, 0), new Vector3(4, 6, 4));
		GameObject wet = Enemy<BubbleRiccoleView, BubbleRiccoleLogic>("BubbleRiccole", new Vector3(3, 1, 0));
		GameObject dry = Enemy<BubbleRiccoleView, BubbleRiccoleLogic>("BubbleRiccole", new Vector3(-3, 1, 0));

		Vector3 rise = PushOf(wet, "Flow2", 0.2f);
		Assert.Equal(20, rise.y, 0.5f);
		Assert.True(RunUntil(() => Find("RiccoleBubble(Clone)") != null, 1.5f));
		GameObject bubble = Find("RiccoleBubble(Clone)");
		// The bubble is thrown down and toward Io at the origin, 3 m along -x, at (-3, -15, 0).
		Near(new Vector3(-3, -15, 0), bubble.rigidbody.velocity, 0.001f);
		Engine.Run(0.5f);
		Assert.True(bubble.rigidbody.velocity.y > 0);
		Engine.Run(1.4f);
		Assert.False(bubble == null);
		Engine.Run(0.2f);
		Assert.True(bubble == null);

		Assert.Null(Doing(dry));
		// Out of water it only drops to the floor, from y 1 to 0.5.
		Near(new Vector3(-3, 0.5f, 0), dry.transform.position, 0.01f);
	}

	// Job 20: a Dezo goes back to its start, a ChaseDezo goes after Io, a CircularDezo runs its circle;
	// DezoView plays the four move frames.
	[Fact]
	public void DezosMoveByTheirRules()
	{
		Scenes.Floor();
		Ally(new Vector3(6, 0.5f, 0));
		// It is spawned at z -4 and then moved to -6, so going back means heading +z to -4.
		GameObject home = Dezo<DezoLogic>(new Vector3(0, 0.5f, -4));
		home.transform.position = new Vector3(0, 0.5f, -6);
		GameObject chaser = Dezo<ChaseDezoLogic>(new Vector3(0, 0.5f, 4));
		GameObject circler = Dezo<CircularDezoLogic>(new Vector3(-6, 0.5f, 0));
		// With centre (1, 0, 0) the circler stays 1 from (-5, 0.5, 0). A second in, it is at (-4,
		// 0.5, 0), across from its start.
		circler.GetComponent<CircularDezoLogic>().center = new Vector3(1, 0, 0);

		List<int> frames = new List<int>();
		RunUntil(() => { frames.Add(Cell(chaser).horizontalIndex); return false; }, 0.5f);
		Assert.Equal(new[] { 0, 1, 2, 3 }, frames.Distinct().OrderBy(i => i));
		Assert.Equal(0, Cell(chaser).verticalIndex);
		Assert.True(home.rigidbody.velocity.z > 1);
		Assert.Equal(-4, home.transform.position.z, 0.6f);
		Assert.True(Vector3.Distance(chaser.transform.position, new Vector3(0, 0.5f, 4)) > 0.3f);
		// The way from (0, 4) to Io at (6, 0) is (6, 0, -4).
		Assert.InRange(Vector3.Angle(chaser.rigidbody.velocity, new Vector3(6, 0, -4)), 0, 1);
		Assert.Equal(1, Vector3.Distance(circler.transform.position, new Vector3(-5, 0.5f, 0)), 0.1f);

		Engine.Run(0.5f);
		Near(new Vector3(-4, 0.5f, 0), circler.transform.position, 0.3f);
	}

	// Job 20: a LinearDezo runs to the end of its line, disappears frame by frame, comes back at its
	// start while it reappears, and runs again.
	[Fact]
	public void LinearDezoRunsItsLineDisappearsAndReappearsAtItsStart()
	{
		Scenes.Floor();
		Vector3 start = new Vector3(0, 0.5f, 0);
		GameObject dezo = Dezo<LinearDezoLogic>(start);
		dezo.GetComponent<LinearDezoLogic>().direction = new Vector3(2, 0, 0);

		Assert.True(RunUntil(() => Cell(dezo).verticalIndex == 1, 2));
		// The line ends 2 m out, and disappearing starts between x 2 and 2.4.
		Assert.InRange(dezo.transform.position.x, 2, 2.4f);
		Assert.True(RunUntil(() => Cell(dezo).verticalIndex == 3, 1));
		// This is an exact comparison: the Dezo is put back at its start, not moved there.
		Assert.True(RunUntil(() => dezo.transform.position == start, 2.5f));
		Assert.Equal(Vector3.zero, dezo.rigidbody.velocity);
		Engine.Run(2);
		Near(start, dezo.transform.position, 0.001f);
		// Two seconds on it still stands at its start while reappearing (vertical index 1). After
		// 0.7 s more it runs on vertical index 0.
		Assert.Equal(1, Cell(dezo).verticalIndex);
		Engine.Run(0.7f);
		Assert.True(dezo.transform.position.x > 0.3f);
		Assert.Equal(0, Cell(dezo).verticalIndex);
	}

	// Job 21: an AttackEmitter touching an enemy takes a life and knocks it away; at no life left it
	// shows "Die", then the EnemyDie effect and a recoverer come out where it was and it is gone.
	[Fact]
	public void AttackHurtsAndKnocksBackAnEnemyAndKillsItAtNoLife()
	{
		Scenes.Floor();
		GameObject pom = Enemy<RockPomView, RockPomLogic>("RockPom", new Vector3(0, 0.5f, 0));
		Engine.Run(0.1f);
		GameObject barrier = Attacker(new Vector3(0.6f, 0.5f, 0));

		Assert.True(RunUntil(() => Doing(pom) == "Damage", 0.1f));
		// One hit leaves this RockPom at life 1.
		Assert.Equal(1, pom.GetComponent<LifeParameter>().life);
		Engine.Frame(0.02f);
		// It is knocked away from the barrier on its +x side, at -5.4 ± 0.2.
		Assert.Equal(-5.4f, pom.rigidbody.velocity.x, 0.2f);
		Engine.Run(0.1f);
		Assert.Equal(2, Cell(pom).horizontalIndex);
		// The barrier is kept away for a second, so the next touch is a fresh hit.
		barrier.transform.position = Vector3.up * 100;
		Engine.Run(1);

		barrier.transform.position = pom.transform.position + new Vector3(0.6f, 0, 0);
		Assert.True(RunUntil(() => Doing(pom) == "Die", 0.2f));
		Assert.Equal("Die", Shows(pom));
		Assert.True(RunUntil(() => pom == null, 0.6f));
		Assert.Equal(1, Count("EnemyDie(Clone)"));
		Assert.Equal(Find("EnemyDie(Clone)").transform.position, Find("Recoverer(Clone)").transform.position);
	}

	// Job 21: an enemy in water drowns at once, leaving only the EnemyDie effect; one fallen below
	// the fall limit dies as a hit one does, with a recoverer.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EnemyDrownsInWaterAndDiesBelowTheFallLimit(bool water)
	{
		if (water) Water(Vector3.zero, new Vector3(4, 4, 4));
		// The water box at the origin holds the Pom; without water, y -60 is below the fall limit.
		GameObject pom = Enemy<PomView, PomLogic>("Pom", new Vector3(0, water ? 0 : -60, 0));

		Engine.Run(0.1f);
		Assert.Equal(water, pom == null);
		Assert.Equal(water ? 1 : 0, Count("EnemyDie(Clone)"));
		if (!water) Assert.Equal("Die", Shows(pom));
		Engine.Run(0.5f);
		Assert.True(pom == null);
		Assert.Equal(1, Count("EnemyDie(Clone)"));
		// Drowning leaves no recoverer, but a fall does.
		Assert.Equal(water ? 0 : 1, Count("Recoverer(Clone)"));
	}

	// Job 21: the recoverer an enemy drops gives Io life when Io reaches it, not before.
	[Fact]
	public void RecovererGivesLifeWhenIoComesNear()
	{
		StrageSingleton.BeginTrialPlay(1);
		StrageSingleton.CurrentMainPlay.Life = 2;
		GameObject io = Ally(new Vector3(10, 0, 0));
		// This recoverer is worth 1.5 life, so Io goes from 2 to 3.5.
		RecovererLogic.Raise(Vector3.zero, 1.5f);

		Engine.Run(0.5f);
		Assert.Equal(2, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal(1, Count("Recoverer(Clone)"));

		// From 10 m away Io gets nothing; at 0.5 m away it takes the recoverer.
		io.transform.position = new Vector3(0.5f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(3.5f, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal(0, Count("Recoverer(Clone)"));
	}

	static GameObject Wilda(string kind, Vector3 at)
	{
		switch (kind)
		{
		case "RedWilda": return Enemy<RedWildaView, RedWildaLogic>(kind, at);
		case "PurpleWilda": return Enemy<PurpleWildaView, PurpleWildaLogic>(kind, at);
		case "SkyWilda": return Enemy<SkyWildaView, SkyWildaLogic>(kind, at);
		case "YellowWilda": return Enemy<YellowWildaView, YellowWildaLogic>(kind, at);
		case "DarkWilda": return Enemy<DarkWildaView, DarkWildaLogic>(kind, at);
		// "Wilda" and any name not listed get the plain Wilda.
		default: return Enemy<WildaView, WildaLogic>(kind, at);
		}
	}

	static GameObject Riccole(string kind, Vector3 at)
	{
		switch (kind)
		{
		case "DarkRiccole": return Enemy<DarkRiccoleView, DarkRiccoleLogic>(kind, at);
		case "ZombiRiccole": return Enemy<ZombiRiccoleView, ZombiRiccoleLogic>(kind, at);
		case "BoneRiccole": return Enemy<BoneRiccoleView, BoneRiccoleLogic>(kind, at);
		case "BoomerangRiccole": return Enemy<BoomerangRiccoleView, BoomerangRiccoleLogic>(kind, at);
		default: return Enemy<RiccoleView, RiccoleLogic>(kind, at);
		}
	}

	static GameObject Dezo<TLogic>(Vector3 at) where TLogic : Component
	{
		// The enemy is named after the logic type, such as "ChaseDezoLogic".
		return Enemy<DezoView, TLogic>(typeof(TLogic).Name, at);
	}

	// A body of water: a trigger with a WaterEmitter.
	static void Water(Vector3 at, Vector3 size)
	{
		GameObject water = new GameObject("Water");
		water.transform.position = at;
		BoxCollider box = water.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		water.AddComponent<WaterEmitter>();
	}

	// An attack, as Io's barrier carries it: a trigger with an AttackEmitter.
	static GameObject Attacker(Vector3 at)
	{
		GameObject barrier = new GameObject("IoBarrierView");
		barrier.transform.position = at;
		barrier.AddComponent<SphereCollider>().isTrigger = true;
		barrier.AddComponent<AttackEmitter>();
		return barrier;
	}

	static string Doing(GameObject enemy) { return enemy.GetComponent<BasicActor>().current; }

	static string Shows(GameObject enemy) { return enemy.GetComponent<ViewParameter>().view; }

	static TextureCell Cell(GameObject enemy) { return enemy.transform.FindChild("View").GetComponent<TextureCell>(); }

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	// Runs frames until the condition holds, for at most the given time.
	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (done()) return true;
			Engine.Frame(1 / 60f);
		}
		return done();
	}

	// Runs frames until each enemy starts the action; gives each one's change of velocity in that frame.
	static Vector3[] PushesOf(string action, float seconds, params GameObject[] enemies)
	{
		Vector3[] pushes = new Vector3[enemies.Length];
		bool[] started = new bool[enemies.Length];
		for (int i = 0; i < seconds * 60 && started.Contains(false); i++)
		{
			Vector3[] before = enemies.Select(e => e.rigidbody.velocity).ToArray();
			Engine.Frame(1 / 60f);
			for (int j = 0; j < enemies.Length; j++)
			{
				// Each enemy's push is taken only once.
				if (started[j] || Doing(enemies[j]) != action) continue;
				started[j] = true;
				pushes[j] = enemies[j].rigidbody.velocity - before[j];
			}
		}
		if (started.Contains(false)) throw new Xunit.Sdk.XunitException(action + " never started");
		return pushes;
	}

	static Vector3 PushOf(GameObject enemy, string action, float seconds) { return PushesOf(action, seconds, enemy)[0]; }
}
