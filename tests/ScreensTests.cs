using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	// Statics whose first value is their default have no initialiser to run again: the save data
	// and the unify flag start as a new process has them.
	// Job 10: the fade ends in the named level, then fades back in and leaves nothing behind.
	[Fact]
	public void FadeEndLoadsTheNamedLevelOnceBlackAndThenGoes()
	{
		var loaded = Levels("OpeningScene", "MainScene");
		MusicSingleton.clip = new AudioClip();
		FadeEndLogic.Raise("MainScene", 1, 1);

		Engine.Run(0.5f);
		Assert.Empty(loaded);
		// Exactly one black drawing is on screen mid-fade, as wide as the screen.
		GUIDrawing black = Engine.drawn.Single(d => d.depth == int.MinValue);
		Assert.InRange(black.position.width, Screen.width, Screen.width);
		Assert.True(MusicSingleton.volume < 0.05f);

		Engine.Run(0.6f);
		Assert.Equal(new[] { "MainScene" }, loaded);
		// loadedLevel 1 is MainScene's place in the level list.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, MusicSingleton.targetVolume);
		// The FadeEnd object outlives the load for the fade back in, and goes once that ends.
		Assert.Equal(1, Count("FadeEnd"));

		Engine.Run(1.1f);
		Assert.Equal(0, Count("FadeEnd"));
		Assert.DoesNotContain(Engine.drawn, d => d.depth == int.MinValue);
		Assert.Equal(new[] { "MainScene" }, loaded);
	}

	[Fact]
	public void FadeEndLoadsALevelByIndex()
	{
		var loaded = Levels("OpeningScene", "Stage1101");
		FadeEndLogic.Raise(1, 0.5f, 0.5f);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Stage1101" }, loaded);
		Engine.Run(0.6f);
		Assert.Equal(0, Count("FadeEnd"));
	}

	// The host's part: each screen's level gets its layout as it loads (a stage only its camera).
	// Returns the levels loaded after the first.
	static List<string> Play(string level)
	{
		var loaded = new List<string>();
		// Every screen's level goes in the list, so a load by name or index finds it.
		Engine.levels.AddRange(Scenes.Levels);
		Engine.levelLoaded = name => { loaded.Add(name); if (name.StartsWith("Stage")) Scenes.MainCamera(); else Scenes.Put(name); };
		Engine.Begin(level);
		// The load from Begin is cleared, so the list holds only what the screen itself opens.
		loaded.Clear();
		return loaded;
	}

	// A player's tap: the input held for a moment, released, and the screen given time to settle.
	static void Tap(string input, float value = 1)
	{
		Engine.SetInput(input, value);
		Engine.Run(0.1f);
		Engine.SetInput(input, 0);
		// Each tap takes 0.9 s of game time, with the input held for the first 0.1.
		Engine.Run(0.8f);
	}

	// Taps in order: L and R move the menu, U moves the list up, A is Action.
	static void Taps(string keys)
	{
		foreach (char key in keys)
		{
			if (key == 'L') Tap("Keyboard X", -1);
			if (key == 'R') Tap("Keyboard X", 1);
			if (key == 'U') Tap("Keyboard Y", 1);
			if (key == 'A') Tap("Action");
		}
	}

	static GUITextEx[] Texts(string screen)
	{
		return Find(screen).GetComponents<GUITextEx>();
	}

	// A new process: the data read again from the save file.
	static void Reread()
	{
		IOSingleton.data = null;
		IOSingleton.Initialize();
	}

	// Job 1: the logo fades in, then the fade ends in the title screen.
	[Fact]
	public void OpeningShowsTheLogoThenLoadsMainScene()
	{
		var loaded = Play("OpeningScene");
		Engine.Run(0.5f);
		GUITextureEx[] pictures = Find("OpeningGUI").GetComponents<GUITextureEx>();
		Assert.Equal("CircleLogoTexture", pictures[0].texture.name);
		Assert.Contains(Engine.Objects, o => o.name == "guiMaterial" && o.renderer.enabled && o.renderer.sharedMaterial.mainTexture == pictures[0].texture);
		Assert.False(pictures[1].enabled);
		Assert.Contains(Engine.drawn, d => d.depth == int.MinValue);

		Engine.Run(3.0f);
		Assert.Empty(loaded);
		// The fade into the title ends between 3.5 s and 5 s after the start.
		Engine.Run(1.5f);
		Assert.Equal(new[] { "MainScene" }, loaded);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("MainSceneGUI"));
	}

	// Job 2: left and right move through the menu; a trial stage is executed from its command list.
	[Fact]
	public void MenuMovesAndExecutesATrial()
	{
		var loaded = Play("MainScene");
		Engine.Run(1);
		GUITextEx[] texts = Texts("MainSceneGUI");
		// The menu starts at Menu[6]; R steps to a lower index, L to a higher one.
		Assert.Equal(Scenes.Menu[6], texts[0].text);
		Taps("R");
		Assert.Equal(Scenes.Menu[5], texts[0].text);
		Taps("L");
		Assert.Equal(Scenes.Menu[6], texts[0].text);
		Taps("RR");
		Assert.Equal(Scenes.Menu[4], texts[0].text);
		// Two steps right select trial 2, which executes as Stage1201; full play executes as
		// Stage1101.
		Assert.Equal(2, StrageSingleton.CurrentTrialPlay.Stage);

		// Action opens the command list at Menu[10]; U moves it to Menu[11], which executes.
		Taps("A");
		Assert.Equal(Scenes.Menu[10], texts[1].text);
		Taps("U");
		Assert.Equal(Scenes.Menu[11], texts[1].text);
		Taps("A");
		Engine.Run(1);
		Assert.Equal(new[] { "Stage1201" }, loaded);
		Assert.True(StrageSingleton.TrialPlay);
	}

	// Job 2: a trial stage opens only when the progress reaches it.
	[Fact]
	public void LockedStageShowsQuestionMarksAndOpensNothing()
	{
		// With progress 1, one step right shows stage 1 and the next shows "???".
		IOSingleton.WriteInt("Global/Record/Progress", 1);
		Play("MainScene");
		Engine.Run(1);
		GUITextEx[] texts = Texts("MainSceneGUI");
		Taps("R");
		Assert.Equal(Scenes.Menu[5], texts[0].text);
		Taps("R");
		Assert.Equal("???", texts[0].text);
		Taps("A");
		Assert.False(texts[1].enabled);
		Assert.True(texts[0].enabled);
	}

	// Job 2: full play begins the run and unifies it: quitting now costs the penalty.
	[Fact]
	public void FullPlayBeginsAndUnifies()
	{
		var loaded = Play("MainScene");
		Engine.Run(1);
		Taps("L");
		Assert.Equal(Scenes.Menu[7], Texts("MainSceneGUI")[0].text);
		// Moving onto full play already makes it the current mode, before any Action.
		Assert.True(StrageSingleton.FullPlay);
		Taps("AUA");
		Engine.Run(1);
		Assert.Equal(new[] { "Stage1101" }, loaded);

		Engine.Quit();
		Reread();
		Assert.True(StrageSingleton.CurrentFullPlay.Penalty);
	}

	// Job 2: deleting a record (from the command list) or everything asks first, then clears and saves.
	[Theory]
	[InlineData("RAUUA", true)]
	[InlineData("LLLA", false)]
	public void DeletingAsksFirstThenClears(string keys, bool keepsOtherRecords)
	{
		IOSingleton.WriteFloat("Global/Record/Trial1/TimeRecord", 100);
		IOSingleton.WriteFloat("Global/Record/Trial2/TimeRecord", 200);
		Play("MainScene");
		Engine.Run(1);
		GUITextEx[] texts = Texts("MainSceneGUI");
		// "RAUUA" opens trial 1's command list and goes up twice to delete; "LLLA" chooses delete
		// all. Both land on the question at Menu[13].
		Taps(keys);
		Assert.Equal(Scenes.Menu[13], texts[1].text);
		Assert.Equal(100, IOSingleton.ReadFloat("Global/Record/Trial1/TimeRecord"));
		Taps("U");
		Assert.Equal(Scenes.Menu[14], texts[1].text);
		Taps("A");

		// The records are gone from the saved file, not only from memory; with delete all, the
		// other trial's record goes too.
		Reread();
		Assert.False(IOSingleton.data.ContainsKey("Global/Record/Trial1/TimeRecord"));
		Assert.Equal(keepsOtherRecords, IOSingleton.data.ContainsKey("Global/Record/Trial2/TimeRecord"));
	}

	// Job 2: quit fades out, then quits the program.
	[Fact]
	public void QuitFadesThenQuits()
	{
		Play("MainScene");
		Engine.Run(1);
		Taps("LL");
		Assert.Equal(Scenes.Menu[8], Texts("MainSceneGUI")[0].text);
		Engine.SetInput("Action", 1);
		Engine.Run(0.1f);
		Engine.SetInput("Action", 0);
		Engine.Run(0.3f);
		Assert.Contains(Engine.drawn, d => d.depth == int.MinValue);
		Assert.False(Engine.hasQuit);
		Engine.Run(0.5f);
		Assert.True(Engine.hasQuit);
	}

	// Job 3: a game over in a full play costs the penalty, refills life, saves; Action goes back.
	[Fact]
	public void GameOverSetsThePenaltyRefillsAndReturns()
	{
		StrageSingleton.BeginFullPlay();
		StrageSingleton.CurrentMainPlay.Level = 5;
		StrageSingleton.CurrentMainPlay.Life = 0;
		StrageSingleton.CurrentMainPlay.Time = 300;
		SystemSingleton.BeginUnify();
		var loaded = Play("GameOverScene");

		Reread();
		Assert.True(StrageSingleton.CurrentFullPlay.Penalty);
		Assert.True(float.IsNaN(StrageSingleton.CurrentMainPlay.Time));
		Assert.Equal(6, StrageSingleton.CurrentMainPlay.Life);

		Engine.Run(0.5f);
		Tap("Action");
		Engine.Run(0.5f);
		Assert.Equal(new[] { "MainScene" }, loaded);
	}

	// Job 4: a better time and level become the trial's records, shown as new; Action goes back.
	[Fact]
	public void TrialClearKeepsBetterRecords()
	{
		StrageSingleton.BeginTrialPlay(2);
		IOSingleton.WriteFloat("Global/Record/Trial2/TimeRecord", 300);
		IOSingleton.WriteInt("Global/Record/Trial2/LevelRecord", 1);
		StrageSingleton.CurrentMainPlay.Level = 3;
		StrageSingleton.CurrentMainPlay.Time = 200;
		var loaded = Play("TrialClearScene");

		Reread();
		Assert.Equal(200, StrageSingleton.CurrentMainPlay.TimeRecord);
		Assert.Equal(3, StrageSingleton.CurrentMainPlay.LevelRecord);
		GUITextEx[] texts = Texts("TrialClearGUI");
		Assert.Equal("Level 3", texts[0].text);
		// Both records are new: 200 beats 300 as a time, and 3 beats 1 as a level.
		Assert.Equal(2, texts.Count(t => t.text == "New Record!" && t.enabled));

		Tap("Action");
		Engine.Run(0.5f);
		Assert.Equal(new[] { "MainScene" }, loaded);
	}

	// Job 5: the full clear writes the rank as Clear counts it, deletes the run; Action goes to the ending.
	[Theory]
	[InlineData(true, 15, 1000, 1)]
	[InlineData(false, 14, 1000, 2)]
	[InlineData(false, 15, 2500, 3)]
	[InlineData(false, 15, 2000, 4)]
	public void FullClearWritesTheRankAndDeletesTheRun(bool penalty, int level, float time, int rank)
	{
		// Rank: a penalty gives 1, falling short of level 15 gives 2, and at level 15 the faster
		// 2000 gives 4 where 2500 gives 3.
		StrageSingleton.BeginFullPlay();
		StrageSingleton.CurrentMainPlay.Level = level;
		StrageSingleton.CurrentMainPlay.Time = time;
		StrageSingleton.CurrentFullPlay.Penalty = penalty;
		var loaded = Play("FullClearScene");

		Reread();
		Assert.Equal(rank, StrageSingleton.CurrentFullPlay.Rank);
		Assert.Equal(0, StrageSingleton.CurrentMainPlay.Level);
		Assert.False(StrageSingleton.CurrentFullPlay.Penalty);

		Tap("Action");
		Engine.Run(0.5f);
		Assert.Equal(new[] { "EndingScene" }, loaded);
	}

	// Job 6: the credits change with time, the true ending's pictures above rank 1; Action only at the end.
	[Theory]
	[InlineData(1, "EndingTexture1")]
	[InlineData(2, "EndingTexture3")]
	public void EndingRunsTheCreditsThenReturns(int rank, string picture)
	{
		StrageSingleton.BeginFullPlay();
		// The rank is read from the save, so writing it is enough to pick the pictures.
		IOSingleton.WriteInt("Global/Record/Full/Rank", rank);
		var loaded = Play("EndingScene");
		Engine.Run(1);
		GUITextEx[] texts = Texts("EndingGUI");
		GUITextureEx texture = Find("EndingGUI").GetComponent<GUITextureEx>();
		Assert.Equal("IAN1.0", texts[0].text);
		Engine.Run(13);
		Assert.Equal("げーむでざいん", texts[0].text);
		Assert.Equal(picture, texture.texture.name);

		Tap("Action");
		Engine.Run(4);
		Assert.Empty(loaded);
		Engine.Run(37);
		// The last line shows by about 56 s in; only then does Action go back.
		Assert.Equal("おしまい。", texts[1].text);
		Tap("Action");
		Engine.Run(3);
		Assert.Equal(new[] { "MainScene" }, loaded);
	}

	// Job 7: what is written and saved comes back in a new process.
	[Fact]
	public void SavedValuesComeBackInANewProcess()
	{
		IOSingleton.WriteBool("b", true);
		IOSingleton.WriteInt("i", 7);
		IOSingleton.WriteFloat("f", float.NaN);
		IOSingleton.WriteString("s", "いお");
		IOSingleton.Save();

		Engine.Reset();
		Reread();
		Assert.True(IOSingleton.ReadBool("b"));
		Assert.Equal(7, IOSingleton.ReadInt("i"));
		Assert.True(float.IsNaN(IOSingleton.ReadFloat("f")));
		Assert.Equal("いお", IOSingleton.ReadString("s"));
		// Reading a string key as an int gives the default, here 3.
		Assert.Equal(3, IOSingleton.ReadInt("s", 3));
	}

	// Job 7: a save that cannot be read gives an empty store.
	[Fact]
	public void UnreadableSaveGivesAnEmptyStore()
	{
		// The save is one PlayerPrefs string under this key; this value does not read as a save.
		PlayerPrefs.SetString("IAN1Data", "bm90IGEgc2F2ZQ==");
		Reread();
		// A missing key gives the default passed in, here 5.
		Assert.Equal(5, IOSingleton.ReadInt("Global/Record/Progress", 5));
		Assert.Empty(IOSingleton.data);
	}

	// Job 8: trial and full play keep their values apart, each within its limits.
	[Fact]
	public void PlayModesKeepTheirValuesApartWithinLimits()
	{
		StrageSingleton.BeginFullPlay();
		StrageSingleton.CurrentMainPlay.Level = 20;
		StrageSingleton.CurrentMainPlay.Life = 100;
		StrageSingleton.BeginTrialPlay(3);
		StrageSingleton.CurrentMainPlay.Level = 20;
		StrageSingleton.CurrentMainPlay.Life = -1;

		// Each value is held to its mode's limits: level 20 reads 3 in trial 3 and 15 in full
		// play; life -1 reads 0 and 100 reads 10.
		Assert.Equal(3, StrageSingleton.CurrentMainPlay.Level);
		Assert.Equal(0, StrageSingleton.CurrentMainPlay.Life);
		Assert.Null(StrageSingleton.CurrentFullPlay);
		StrageSingleton.BeginFullPlay();
		Assert.Equal(15, StrageSingleton.CurrentMainPlay.Level);
		Assert.Equal(10, StrageSingleton.CurrentMainPlay.Life);
		Assert.Null(StrageSingleton.CurrentTrialPlay);
	}

	// Job 8: after a penalty the time stays NaN.
	[Fact]
	public void TimeStopsAfterAPenalty()
	{
		StrageSingleton.BeginFullPlay();
		StrageSingleton.CurrentMainPlay.Time = 50;
		StrageSingleton.CurrentFullPlay.Penalty = true;
		StrageSingleton.CurrentMainPlay.Time = 60;
		Assert.True(float.IsNaN(StrageSingleton.CurrentMainPlay.Time));
		Assert.False(StrageSingleton.CurrentMainPlay.TimeRecordable);
	}

	// Job 8: records only improve: a lower time, a higher level.
	[Fact]
	public void RecordsOnlyImprove()
	{
		StrageSingleton.BeginTrialPlay(1);
		StrageSingleton.CurrentMainPlay.Level = 2;
		StrageSingleton.CurrentMainPlay.Time = 100;
		StrageSingleton.CurrentMainPlay.Clear();
		StrageSingleton.BeginTrialPlay(1);
		StrageSingleton.CurrentMainPlay.Level = 1;
		StrageSingleton.CurrentMainPlay.Time = 150;
		// The worse second run, 150 s at level 1, leaves the records at 100 and 2.
		StrageSingleton.CurrentMainPlay.Clear();
		Assert.Equal(100, StrageSingleton.CurrentMainPlay.TimeRecord);
		Assert.Equal(2, StrageSingleton.CurrentMainPlay.LevelRecord);
	}

	// Job 8: the progress only rises, up to 6; Delete clears everything.
	[Fact]
	public void ProgressOnlyRisesAndDeleteClears()
	{
		IOSingleton.WriteInt("Global/Record/Progress", 2);
		// 1 is below the stored 2 and is ignored; 9 is capped at 6.
		StrageSingleton.Progress = 1;
		Assert.Equal(2, StrageSingleton.Progress);
		StrageSingleton.Progress = 4;
		Assert.Equal(4, StrageSingleton.Progress);
		StrageSingleton.Progress = 9;
		Assert.Equal(6, StrageSingleton.Progress);

		StrageSingleton.BeginTrialPlay(1);
		StrageSingleton.Delete();
		Assert.Empty(IOSingleton.data);
	}

	// Job 9: losing focus pauses time and sound and saves; focus back resumes.
	[Fact]
	public void LosingFocusPausesAndSaves()
	{
		Play("MainScene");
		Engine.Run(1);
		Taps("R");
		Engine.Focus(false);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Reread();
		// The selection made before focus was lost was saved, and it reads back as trial 1.
		Assert.Equal(1, StrageSingleton.CurrentTrialPlay.Stage);

		Engine.Focus(true);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
	}

	// Job 9: quitting saves, with the penalty only while a full play is unified.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void QuittingSavesWithThePenaltyWhenUnified(bool unified)
	{
		StrageSingleton.BeginFullPlay();
		StrageSingleton.CurrentMainPlay.Level = 4;
		SystemSingleton.BeginUnify();
		// Ending the unify before quitting leaves the saved run without a penalty.
		if (!unified) SystemSingleton.EndUnify();
		Engine.Quit();

		Reread();
		Assert.Equal(4, StrageSingleton.CurrentMainPlay.Level);
		Assert.Equal(unified, StrageSingleton.CurrentFullPlay.Penalty);
	}
}
