/*
 * Drives the main menu as a state machine. Start builds every texture, text and gauge once through
 * Load, registers the handlers below with a Switcher under string names, and enters MenuStart.
 * Each handler receives an Activate, Update or Deactivate event and a time t; it compares t
 * against ANIMATION_PERIOD to end its animation and Switch to the next state. Three shared
 * indices, currentMenu, currentCommand and currentDecision, carry the selection between states,
 * and the sliding states change them only on Deactivate. Control runs from a horizontal menu to a
 * vertical command list or a two-entry decision list, and ends in FadeEndLogic.Raise, a storage
 * deletion followed by Save, or Application.Quit.
 */
using UnityEngine;

public class MainSceneGUI : MonoBehaviour {
	/// <summary>
	/// Length in the same units as t of every fade and slide, and the denominator that turns t into
	/// a 0-to-1 progress.
	/// </summary>
	private const float ANIMATION_PERIOD = 0.5F;
	/// <summary>
	/// Horizontal viewport distance between neighbouring menu entries; with 0.6 only the centred
	/// entry lies inside the 0..1 range.
	/// </summary>
	private const float MENU_INTERVAL = 0.6F;
	/// <summary>
	/// Doubles as the vertical spacing of command and decision entries and as the frame time of the
	/// left and right guide animation in Update.
	/// </summary>
	private const float COMMAND_INTERVAL = 0.25F;
	
	private Switcher switcher;
	private GUITextureEx upGuide;
	private GUITextureEx downGuide;
	private GUITextureEx leftGuide;
	private GUITextureEx rightGuide;
	private GUITextureEx rank;
	private GUITextureEx title;
	private GUITextureEx textBack1;
	private GUITextureEx textBack2;
	private GUITextureEx[] menus;
	private GUITextureEx[] commands;
	private GUITextureEx[] decisions;
	private GUITextEx guiText1;
	private GUITextEx guiText2;
	private LifeGauge lifeGauge;
	private LevelGauge levelGauge;
	private TimeGauge timeGauge;
	
	/// <summary>
	/// Display strings read by index: 0 to 9 for the menu entries, 10 to 12 for the commands and 13
	/// to 14 for the decisions, so it needs at least 15 elements.
	/// </summary>
	public string[] menu;
	
	/// <summary>
	/// Index 6 is the entry centred when the scene starts; indices 0 to 5 map to trial stage 6 -
	/// currentMenu, 7 to full play, 8 to quit and 9 to deleting all storage.
	/// </summary>
	private int currentMenu = 6;
	private int currentCommand;
	private int currentDecision;
	
	/// <summary>
	/// Creates every GUI element once; the Rect argument selects a cell of the texture atlas,
	/// matching the texCoords values the state handlers assign later.
	/// </summary>
	void Load () {
		upGuide =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/UpGuideTexture") as Texture,
				new Vector2(0.5F, 0.4F), 0.1F,
				new Rect(0, 0, 0.5F, 0.5F), 0.8F);
		downGuide =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/DownGuideTexture") as Texture,
				new Vector2(0.5F, 0.6F), 0.1F,
				new Rect(0, 0, 0.5F, 0.5F), 0.8F);
		leftGuide =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/LeftGuideTexture") as Texture,
				new Vector2(0.3F, 0.7F), 0.1F,
				new Rect(0, 0, 0.5F, 0.5F), 0.8F);
		rightGuide =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/RightGuideTexture") as Texture,
				new Vector2(0.7F, 0.7F), 0.1F,
				new Rect(0, 0, 0.5F, 0.5F), 0.8F);
		rank =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/RankTexture") as Texture,
				new Vector2(0.5F, 0.2F), 0.1F,
				new Rect(0, 0, 0.5F, 0.5F), 0.6F);
		// Created without a texture; MenuStart and MenuWait assign the texture before it is meant
		// to show.
		title =
			GUITextureEx.CreateGUITexture(gameObject,
				null,
				new Vector2(0.5F, 0.5F), 0.8F,
				new Rect(0, 0, 1, 1), 0.5F);
		// Both text backgrounds share one texture, textBack1 taking its top eighth and textBack2
		// the next quarter.
		textBack1 =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/TextBackTexture") as Texture,
				new Vector2(0.5F, 0.935F), 0.9F,
				new Rect(0, 0, 1, 0.125F), 0.6F);
		textBack2 =
			GUITextureEx.CreateGUITexture(gameObject,
				Resources.Load("Specific/Scenes/MainScene/res/TextBackTexture") as Texture,
				new Vector2(0.5F, 0.5F), 0.6F,
				new Rect(0, 0.125F, 1, 0.25F), 0.6F);
		
		menus = new GUITextureEx[10];
		
		// Atlas of 3 columns by 4 rows; entry 7, for example, takes column 7 % 3 = 1 and row 7 / 3
		// = 2, giving Rect(0.333, 0.5). Entries start at x = (i - 6) * 0.6 + 0.5, so entry 6 sits
		// at 0.5.
		for(int i = 0; i < menus.Length; i++) {
			menus[i] =
				GUITextureEx.CreateGUITexture(gameObject,
					Resources.Load("Specific/Scenes/MainScene/res/MenuTexture") as Texture,
					new Vector2((i - currentMenu) * MENU_INTERVAL + 0.5F, 0.7F), 0.4F,
					new Rect(1F / 3 * (i % 3), 0.25F * (i / 3), 1F / 3, 0.25F), 0.7F);
		}
		
		commands = new GUITextureEx[3];
		
		// Commands use a 2 by 2 atlas: i = 2 takes column 0, row 1.
		for(int i = 0; i < commands.Length; i++) {
			commands[i] =
				GUITextureEx.CreateGUITexture(gameObject,
					Resources.Load("Specific/Scenes/MainScene/res/CommandTexture") as Texture,
					Vector2.zero, 0.2F,
					new Rect(0.5f * (i % 2), 0.5F * (i / 2), 0.5F, 0.5F), 0.7F);
		}
		
		decisions = new GUITextureEx[2];
		
		// Here both offsets use i % 2, so entry 0 takes cell (0, 0) and entry 1 takes cell (0.5,
		// 0.5) of the command texture.
		for(int i = 0; i < decisions.Length; i++) {
			decisions[i] =
				GUITextureEx.CreateGUITexture(gameObject,
					Resources.Load("Specific/Scenes/MainScene/res/CommandTexture") as Texture,
					Vector2.zero, 0.2F,
					new Rect(0.5f * (i % 2), 0.5F * (i % 2), 0.5F, 0.5F), 0.7F);
		}
		
		guiText1 =
			GUITextEx.CreateGUIText(gameObject,
				string.Empty, new Vector2(0.5f, 0.94f), 1f, 1f);
		guiText1.centered = true;
		guiText2 =
			GUITextEx.CreateGUIText(gameObject,
				string.Empty, new Vector2(0.4f, 0.435f), 1.5f, 1f);
		lifeGauge = gameObject.AddComponent<LifeGauge>();
		timeGauge = gameObject.AddComponent<TimeGauge>();
		levelGauge = gameObject.AddComponent<LevelGauge>();
	}
	
	/// <summary>
	/// Hides every element a state may have shown; title is not touched and stays visible in every
	/// state.
	/// </summary>
	void DisableAll () {
		upGuide.enabled = false;
		downGuide.enabled = false;
		leftGuide.enabled = false;
		rightGuide.enabled = false;
		rank.enabled = false;
		textBack1.enabled = false;
		textBack2.enabled = false;
		lifeGauge.enabled = false;
		timeGauge.enabled = false;
		levelGauge.enabled = false;
		
		for(int i = 0; i < menus.Length; i++)
			menus[i].enabled = false;
		
		for(int i = 0; i < commands.Length; i++)
			commands[i].enabled = false;
		
		for(int i = 0; i < decisions.Length; i++)
			decisions[i].enabled = false;
		
		guiText1.enabled = false;
		guiText2.enabled = false;
	}
	
	/// <summary>
	/// Selects the menu input layer, which every later input query in this class passes explicitly.
	/// </summary>
	void Start () {
		InputSingleton.layer = InputSingleton.MENU_LAYER;
		GraphicsSingleton.background = null;
		
		// Load must run before the first Switch, because the MenuStart handler dereferences the
		// elements it creates.
		Load();
		
		switcher = Switcher.Attach(gameObject);
		
		switcher.Add("MenuStart", MenuStart);
		switcher.Add("MenuWait", MenuWait);
		switcher.Add("MenuIncrease", MenuIncrease);
		switcher.Add("MenuDecrease", MenuDecrease);
		switcher.Add("Quit", Quit);
		switcher.Add("CommandStart", CommandStart);
		switcher.Add("CommandWait", CommandWait);
		switcher.Add("CommandUp", CommandUp);
		switcher.Add("CommandDown", CommandDown);
		switcher.Add("Execute", Execute);
		switcher.Add("DecideStart", DecideStart);
		switcher.Add("DecideWait", DecideWait);
		switcher.Add("DecideUp", DecideUp);
		switcher.Add("DecideDown", DecideDown);
		switcher.Add("Decide", Decide);
		
		switcher.Switch("MenuStart");
		
		SoundSingleton.Play("Specific/Scenes/MainScene/res/MenuStartSound");
	}
	
	/// <summary>
	/// Runs every frame regardless of state. The index steps every 0.25 s through 0..3, so at 0.6 s
	/// it is 2 and both guides show the cell at Rect(0, 0.5).
	/// </summary>
	void Update () {
		int current = (int)(Time.timeSinceLevelLoad / COMMAND_INTERVAL) % 4;
		leftGuide.texCoords = new Rect(current % 2 * 0.5F, current / 2 * 0.50F, 0.5F, 0.5F);
		rightGuide.texCoords = new Rect(current % 2 * 0.5F, current / 2 * 0.50F, 0.5F, 0.5F);
		// Abs(time % 2 - 1) falls from 1 to 0 and back over two seconds, so the title pulses
		// between gray and white.
		title.color = Color.Lerp(Color.white, Color.gray, Mathf.Abs(Time.timeSinceLevelLoad % 2 - 1));
	}
	
	/// <summary>
	/// Fades the whole menu strip in over ANIMATION_PERIOD. It is also the return point after a
	/// cancel or a finished deletion, and it rebuilds the entries from current storage.
	/// </summary>
	void MenuStart (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				DisableAll();
				
				title.texture = Resources.Load("Specific/Scenes/MainScene/res/TitleTexture") as Texture;
				
				for(int i = 0; i < menus.Length; i++) {
					menus[i].enabled = true;
					menus[i].position = new Vector2((i - currentMenu) * MENU_INTERVAL + 0.5F, 0.7F);
					// Every entry first takes the shared cell at column 2, row 3, beyond the ten
					// own cells. An entry then gets its own cell only when i + Progress > 5; with
					// Progress 2, entries 4 to 9 do.
					menus[i].texCoords = new Rect(2F / 3, 0.75F, 1F / 3, 0.25F);
					
					if(i + StrageSingleton.Progress > 5)
						menus[i].texCoords = new Rect(1F / 3 * (i % 3), 0.25F * (i / 3), 1F / 3, 0.25F);
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < menus.Length; i++) {
					menus[i].color = new Color(1, 1, 1, t / ANIMATION_PERIOD);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("MenuWait");
				}
				break;
		}
	}
	
	/// <summary>
	/// Shows the centred entry's text and gauges and waits for input. Activate re-snaps positions,
	/// because the slide states can overshoot when their last t is slightly over ANIMATION_PERIOD.
	/// </summary>
	void MenuWait (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < menus.Length; i++)
					menus[i].position = new Vector2((i - currentMenu) * MENU_INTERVAL + 0.5F, 0.7F);
				
				guiText1.enabled = true;
				textBack1.enabled = true;
				rank.enabled = false;
				// Guides appear only where a further entry exists in that direction.
				leftGuide.enabled = currentMenu > 0;
				rightGuide.enabled = currentMenu < menus.Length - 1;
				title.texture = Resources.Load("Specific/Scenes/MainScene/res/TitleTexture") as Texture;
				
				// For a trial entry, selects stage 6 - currentMenu, for example stage 2 at index
				// 4, before CurrentMainPlay is read below.
				if(currentMenu < 6)
					StrageSingleton.BeginTrialPlay(6 - currentMenu);
				
				if(currentMenu == 7) {
					StrageSingleton.BeginFullPlay();
					
					// For the full-play entry the title swaps to a penalty texture when the
					// current full play reports a penalty.
					if(StrageSingleton.CurrentFullPlay.Penalty) {
						title.texture = Resources.Load("Specific/Scenes/MainScene/res/PenaltyTexture") as Texture;
					}
				}
				
				// Default text for entries that are not available; the branch below replaces it.
				guiText1.text = "???";
				
				// An entry from 0 to 5 is available when Progress + currentMenu > 5, the same test
				// MenuStart uses for its atlas cell and the action handler uses below.
				if(currentMenu < 6 && StrageSingleton.Progress + currentMenu > 5) {
					StrageSingleton.BeginTrialPlay(6 - currentMenu);
					
					MusicSingleton.clip = Resources.Load("Specific/res/Music/StageMusic" + (6 - currentMenu)) as AudioClip;
					GraphicsSingleton.background = Resources.Load("Specific/res/Textures/BackGround/StageBack" + (6 - currentMenu)) as Texture;
					
					if(StrageSingleton.Progress + currentMenu >= 6) {
						timeGauge.enabled = true;
						timeGauge.time = StrageSingleton.CurrentMainPlay.TimeRecord;
						timeGauge.maxTime = 9999;
						
						// Entry 0, stage 6, shows only the time record; the other stages also show
						// the level record.
						if(currentMenu > 0) {
							levelGauge.enabled = true;
							levelGauge.level = StrageSingleton.CurrentMainPlay.LevelRecord;
							levelGauge.maxLevel = 3;
						}
					}
					
					switch(currentMenu) {
						case 0:
							guiText1.text = menu[0];
							break;
						case 1:
							guiText1.text = menu[1];
							break;
						case 2:
							guiText1.text = menu[2];
							break;
						case 3:
							guiText1.text = menu[3];
							break;
						case 4:
							guiText1.text = menu[4];
							break;
						case 5:
							guiText1.text = menu[5];
							break;
					}
				} else {
					// Entries 6 to 9, and any trial entry that is not available, clear the music
					// and the background.
					MusicSingleton.clip = null;
					GraphicsSingleton.background = null;
					
					switch(currentMenu) {
						case 6:
							guiText1.text = menu[6];
							break;
						case 7:
							lifeGauge.enabled = true;
							lifeGauge.life = StrageSingleton.CurrentMainPlay.Life;
							lifeGauge.maxLife = StrageSingleton.CurrentMainPlay.MaxLife;
							timeGauge.enabled = true;
							timeGauge.time = StrageSingleton.CurrentMainPlay.Time;
							timeGauge.maxTime = StrageSingleton.CurrentMainPlay.MaxTime;
							levelGauge.enabled = true;
							levelGauge.level = StrageSingleton.CurrentMainPlay.Level;
							levelGauge.maxLevel = StrageSingleton.CurrentMainPlay.MaxLevel;
							
							GraphicsSingleton.background = Resources.Load("Specific/res/Textures/BackGround/FullBack") as Texture;
							
							StrageSingleton.BeginFullPlay();
							
							// Rank is shifted to a zero-based index into a 2 by 2 atlas; Rank 3
							// gives index 2 and Rect(0, 0.5). A Rank of 0 or less gives a negative
							// index and hides the rank image.
							int currentRank = StrageSingleton.CurrentFullPlay.Rank - 1;
							this.rank.enabled = currentRank >= 0;
							this.rank.texCoords = new Rect(0.5f * (currentRank % 2), 0.5F * (currentRank / 2), 0.5F, 0.5F);
							
							guiText1.text = menu[7];
							break;
						case 8:
							guiText1.text = menu[8];
							break;
						case 9:
							guiText1.text = menu[9];
							break;
					}
				}
				break;
			case SwitcherEvent.Update:
				// Left moves to a higher index and right to a lower one, each only when a
				// neighbour exists on that side.
				if(InputSingleton.getDirectionLeft(InputSingleton.MENU_LAYER) && currentMenu < menus.Length - 1) {
					switcher.Switch("MenuIncrease");
				} else if(InputSingleton.getDirectionRight(InputSingleton.MENU_LAYER) && currentMenu > 0) {
					switcher.Switch("MenuDecrease");
				} else if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER)) {
					// Confirm opens the command list for full play and for an available trial
					// entry, starts quitting from entry 8 and opens the decision list directly
					// from entry 9. Entry 6 does nothing.
					switch(currentMenu) {
						case 6:
							break;
						case 7:
							switcher.Switch("CommandStart");
							SoundSingleton.Play("General/res/Audio/SE/PushSound");
							break;
						case 8:
							switcher.Switch("Quit");
							SoundSingleton.Play("General/res/Audio/SE/CancelSound");
							break;
						case 9:
							switcher.Switch("DecideStart");
							SoundSingleton.Play("General/res/Audio/SE/PushSound");
							break;
						default:
							if(StrageSingleton.Progress + currentMenu > 5) {
								switcher.Switch("CommandStart");
								SoundSingleton.Play("General/res/Audio/SE/PushSound");
							}
							break;
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Slides every entry one MENU_INTERVAL to the left over ANIMATION_PERIOD while cycling a noise
	/// background. currentMenu grows only on Deactivate, after the slide is drawn from the old
	/// index.
	/// </summary>
	void MenuIncrease (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				DisableAll();
				
				for(int i = 0; i < menus.Length; i++) {
					menus[i].enabled = true;
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < menus.Length; i++) {
					menus[i].position = new Vector2((i - currentMenu - t / ANIMATION_PERIOD) * MENU_INTERVAL + 0.5F, 0.7F);
				}
				
				// The noise texture changes every 0.05 s through suffixes 0 to 3; at t = 0.17,
				// FloorToInt(3.4) % 4 gives 3.
				GraphicsSingleton.background = Resources.Load("Specific/Scenes/MainScene/res/MainNoiseTexture" + Mathf.FloorToInt(t / (ANIMATION_PERIOD / 10)) % 4) as Texture;
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("MenuWait");
				}
				break;
			case SwitcherEvent.Deactivate:
				// MenuWait reads the new index in its Activate only if the switcher deactivates
				// this state before activating the next one.
				currentMenu += 1;
				break;
		}
	}
	
	/// <summary>
	/// Mirror of MenuIncrease: entries slide to the right and currentMenu drops by one on
	/// Deactivate.
	/// </summary>
	void MenuDecrease (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				DisableAll();
				
				for(int i = 0; i < menus.Length; i++) {
					menus[i].enabled = true;
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < menus.Length; i++)
					menus[i].position = new Vector2((i - currentMenu + t / ANIMATION_PERIOD) * MENU_INTERVAL + 0.5F, 0.7F);
				
				GraphicsSingleton.background = Resources.Load("Specific/Scenes/MainScene/res/MainNoiseTexture" + Mathf.FloorToInt(t / (ANIMATION_PERIOD / 10)) % 4) as Texture;
				
				if(t > ANIMATION_PERIOD)
					switcher.Switch("MenuWait");
				break;
			case SwitcherEvent.Deactivate:
				currentMenu -= 1;
				break;
		}
	}
	
	/// <summary>
	/// Fades to black over ANIMATION_PERIOD; switching to null then triggers Deactivate, which
	/// quits the application.
	/// </summary>
	void Quit (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				leftGuide.enabled = false;
				rightGuide.enabled = false;
				guiText1.enabled = false;
				textBack1.enabled = false;
				
				Fader fader = Fader.Attach(gameObject);
				fader.color = Color.black;
				fader.period = ANIMATION_PERIOD;
				fader.FadeOut();
				break;
			case SwitcherEvent.Update:
				if(t > ANIMATION_PERIOD)
					switcher.Switch(null);
				break;
			case SwitcherEvent.Deactivate:
				Application.Quit();
				break;
		}
	}
	
	/// <summary>
	/// Resets the command cursor to the first entry each time the list opens and fades the entries
	/// in to half opacity.
	/// </summary>
	void CommandStart (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				DisableAll();
				
				currentCommand = 0;
				
				for(int i = 0; i < commands.Length; i++) {
					commands[i].enabled = true;
					commands[i].position = new Vector2(0.3f, (i - currentCommand + t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].color = new Color(1, 1, 1, 0.5F * t / ANIMATION_PERIOD);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("CommandWait");
				}
				break;
		}
	}
	
	/// <summary>
	/// Places the selected command at y = 0.5 with the others spaced COMMAND_INTERVAL apart, and
	/// shows its description from menu[10 + currentCommand].
	/// </summary>
	void CommandWait (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].position = new Vector2(0.3f, (i - currentCommand) * COMMAND_INTERVAL + 0.5F);
					commands[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = currentCommand > 0;
				downGuide.enabled = currentCommand < commands.Length - 1;
				guiText2.enabled = true;
				textBack2.enabled = true;
				
				switch(currentCommand) {
					case 0:
						guiText2.text = menu[10];
						break;
					case 1:
						guiText2.text = menu[11];
						break;
					case 2:
						guiText2.text = menu[12];
						break;
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				// Only the selected command pulses, between alpha 0.8 and 1 over two seconds; the
				// others are reset to 0.5 every frame first.
				commands[currentCommand].color = new Color(1, 1, 1, 1 - 0.2F * Mathf.Abs(Time.timeSinceLevelLoad % 2 - 1));
				
				// Up moves to a higher index, the reverse of the screen direction of the slide in
				// CommandUp.
				if(InputSingleton.getDirectionUp(InputSingleton.MENU_LAYER) && currentCommand < commands.Length - 1) {
					switcher.Switch("CommandUp");
				} else if(InputSingleton.getDirectionDown(InputSingleton.MENU_LAYER) && currentCommand > 0) {
					switcher.Switch("CommandDown");
				} else if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER)) {
					// Command 0 returns to the menu, command 1 executes the selection, and command
					// 2 asks for confirmation before deleting.
					switch(currentCommand) {
						case 0:
							switcher.Switch("MenuStart");
							SoundSingleton.Play("General/res/Audio/SE/CancelSound");
							break;
						case 1:
							switcher.Switch("Execute");
							SoundSingleton.Play("General/res/Audio/SE/PushSound");
							break;
						case 2:
							switcher.Switch("DecideStart");
							SoundSingleton.Play("General/res/Audio/SE/PushSound");
							break;
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Slides the list down by one COMMAND_INTERVAL, then increments currentCommand on Deactivate
	/// so CommandWait centres the new entry.
	/// </summary>
	void CommandUp (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = false;
				downGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].position = new Vector2(0.3f, (i - currentCommand - t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("CommandWait");
				}
				break;
			case SwitcherEvent.Deactivate:
				currentCommand += 1;
				break;
		}
	}
	
	/// <summary>
	/// Slides the list up by one COMMAND_INTERVAL, then decrements currentCommand on Deactivate.
	/// </summary>
	void CommandDown (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = false;
				downGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < commands.Length; i++) {
					commands[i].position = new Vector2(0.3f, (i - currentCommand + t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("CommandWait");
				}
				break;
			case SwitcherEvent.Deactivate:
				currentCommand -= 1;
				break;
		}
	}
	
	/// <summary>
	/// Hides the description, waits ANIMATION_PERIOD, then leaves through Switch(null) so the work
	/// runs in Deactivate.
	/// </summary>
	void Execute (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				upGuide.enabled = false;
				downGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				break;
			case SwitcherEvent.Update:
				if(t > ANIMATION_PERIOD) {
					switcher.Switch(null);
				}
				break;
			case SwitcherEvent.Deactivate:
				// Only entries 0 to 5 and 7 reach this state, so one of the two branches runs.
				// Full play calls SystemSingleton.BeginUnify before raising the same FadeEndLogic.
				if(currentMenu < 6) {
					FadeEndLogic.Raise(StrageSingleton.CurrentMainPlay.Current, 1, 1);
				}
				if(currentMenu == 7) {
					SystemSingleton.BeginUnify();
					FadeEndLogic.Raise(StrageSingleton.CurrentMainPlay.Current, 1, 1);
				}
				break;
		}
	}
	
	/// <summary>
	/// Resets the decision cursor to entry 0, the cancel choice, and fades both entries in to half
	/// opacity.
	/// </summary>
	void DecideStart (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				DisableAll();
				
				currentDecision = 0;
				
				upGuide.enabled = false;
				downGuide.enabled = false;
				
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].enabled = true;
					decisions[i].position = new Vector2(0.3f, (i - currentDecision + t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].color = new Color(1, 1, 1, 0.5F * t / ANIMATION_PERIOD);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("DecideWait");
				}
				break;
		}
	}
	
	/// <summary>
	/// Centres the selected decision and shows menu[13] or menu[14]; highlighting and movement
	/// follow the same rules as CommandWait.
	/// </summary>
	void DecideWait (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].position = new Vector2(0.3f, (i - currentDecision) * COMMAND_INTERVAL + 0.5F);
					decisions[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = currentDecision > 0;
				downGuide.enabled = currentDecision < decisions.Length - 1;
				guiText2.enabled = true;
				textBack2.enabled = true;
				
				switch(currentDecision) {
					case 0:
						guiText2.text = menu[13];
						break;
					case 1:
						guiText2.text = menu[14];
						break;
				}
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				decisions[currentDecision].color = new Color(1, 1, 1, 1 - 0.2F * Mathf.Abs(Time.timeSinceLevelLoad % 2 - 1));
				
				if(InputSingleton.getDirectionUp(InputSingleton.MENU_LAYER) && currentDecision < decisions.Length - 1) {
					switcher.Switch("DecideUp");
				} else if(InputSingleton.getDirectionDown(InputSingleton.MENU_LAYER) && currentDecision > 0) {
					switcher.Switch("DecideDown");
				} else if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER)) {
					// Cancel returns to wherever the decision list was opened from: the menu for
					// entry 9, otherwise the command list.
					if(currentDecision == 0) {
						SoundSingleton.Play("General/res/Audio/SE/CancelSound");
						if(currentMenu == 9)
							switcher.Switch("MenuStart");
						else
							switcher.Switch("CommandStart");
					} else {
						SoundSingleton.Play("General/res/Audio/SE/PushSound");
						switcher.Switch("Decide");
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Moves the decision cursor to a higher index after the slide, as CommandUp does for commands.
	/// </summary>
	void DecideUp (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = false;
				downGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].position = new Vector2(0.3f, (i - currentDecision - t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("DecideWait");
				}
				break;
			case SwitcherEvent.Deactivate:
				currentDecision += 1;
				break;
		}
	}
	
	/// <summary>
	/// Moves the decision cursor to a lower index after the slide, as CommandDown does for
	/// commands.
	/// </summary>
	void DecideDown (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].color = new Color(1, 1, 1, 0.5F);
				}
				
				upGuide.enabled = false;
				downGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				break;
			case SwitcherEvent.Update:
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].position = new Vector2(0.3f, (i - currentDecision + t / ANIMATION_PERIOD) * COMMAND_INTERVAL + 0.5F);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("DecideWait");
				}
				break;
			case SwitcherEvent.Deactivate:
				currentDecision -= 1;
				break;
		}
	}
	
	/// <summary>
	/// Deletes the selected entry's play data for entries 0 to 5 and 7, or the whole storage for
	/// entry 9, then saves on Activate before the fade starts.
	/// </summary>
	void Decide (SwitcherEvent e, float t) {
		switch(e) {
			case SwitcherEvent.Activate:
				leftGuide.enabled = false;
				rightGuide.enabled = false;
				guiText2.enabled = false;
				textBack2.enabled = false;
				
				if(currentMenu < 6) {
					StrageSingleton.CurrentMainPlay.Delete();
				} else if(currentMenu == 7) {
					StrageSingleton.CurrentMainPlay.Delete();
				} else if(currentMenu == 9) {
					StrageSingleton.Delete();
				}
				// エラー処理なし
				StrageSingleton.Save();
				break;
			case SwitcherEvent.Update:
				// Fades the decisions out; MenuStart then rebuilds the entries from the saved
				// Progress.
				for(int i = 0; i < decisions.Length; i++) {
					decisions[i].color = new Color(1, 1, 1, 1 - t / ANIMATION_PERIOD);
				}
				
				if(t > ANIMATION_PERIOD) {
					switcher.Switch("MenuStart");
				}
				break;
		}
	}
}
