/*
 * Builds the full-play clear screen in Awake: it plays clear music, lays out level, time, record
 * and rank displays, then closes the run. Order matters: the Recordable flags are read for the New
 * Record! labels before Clear writes the records, the rank is read after Clear computes it, and
 * Delete, Save and EndUnify come last. Update flashes the labels and, on the menu action, fades to
 * the ending scene.
 */
using UnityEngine;

public class FullClearGUI : MonoBehaviour
{
	
	float timer;
	GUITextureEx backTexture;
	GUITextureEx levelTexture;
	GUITextureEx timeTexture;
	GUITextureEx rank;
	GUITextEx levelText;
	GUITextEx timeText;
	GUITextEx levelUpdateText;
	GUITextEx timeUpdateText;
	GUITextEx levelRecordText;
	GUITextEx timeRecordText;

	void Awake()
	{
		MusicSingleton.clip = Resources.Load("Specific/res/Music/ClearMusic") as AudioClip;
		MusicSingleton.volume = 1;
		GraphicsSingleton.background = null;
		backTexture = GUITextureEx.CreateGUITexture(gameObject,
			Resources.Load("Specific/Scenes/ClearScene/res/ClearTexture") as Texture2D, 
			new Vector2(0.5f, 0.5f), 0.9f, new Rect(0, 0, 1, 1), 0.5f);
		levelTexture = GUITextureEx.CreateGUITexture(gameObject,
			Resources.Load("General/Gimmicks/Bubbles/LevelUpBubble/res/LevelUpBubbleTexture") as Texture2D, 
			new Vector2(0.23f, 0.64f), 0.17f, new Rect(0, 0, 0.5f, 0.5f), 1.0f);
		timeTexture = GUITextureEx.CreateGUIMaterial(gameObject,
			Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial") as Material, 
			new Vector2(0.23f, 0.23f), 0.15f, new Rect(0.5f, 0.625f, 0.0625f, 0.0625f), 1.0f);
		levelText = GUITextEx.CreateGUIText(gameObject,
			"Level "+StrageSingleton.CurrentMainPlay.Level.ToString("0"), new Vector2(0.3f, 0.575f), 1.2f, 1f);
		timeText = GUITextEx.CreateGUIText(gameObject,
			"Time ----",
			new Vector2(0.3f, 0.165f), 1.2f, 1f);
		if (!float.IsNaN(StrageSingleton.CurrentMainPlay.Time))
		{
			// Seconds go into a DateTime so hours fold into minutes: 3725.5 s shows as Time
			// 62:05:50, with ff giving hundredths.
			System.DateTime time = new System.DateTime();
			time = time.AddSeconds(StrageSingleton.CurrentMainPlay.Time);
			timeText.text = "Time "+(time.Hour * 60 + time.Minute).ToString("00")+time.ToString(":ss:ff");
		}

		levelRecordText = GUITextEx.CreateGUIText(gameObject,
			"Record "+StrageSingleton.CurrentMainPlay.LevelRecord.ToString("0"), new Vector2(0.475f, 0.72f), 1f, 1f);
		timeRecordText = GUITextEx.CreateGUIText(gameObject,
			"----", new Vector2(0.35f, 0.31f), 1f, 1f);
		if (!float.IsNaN(StrageSingleton.CurrentMainPlay.TimeRecord))
		{
			System.DateTime time = new System.DateTime();
			time = time.AddSeconds(StrageSingleton.CurrentMainPlay.TimeRecord);
			timeRecordText.text = "Record "+(time.Hour * 60 + time.Minute).ToString("00")+time.ToString(":ss:ff");
		}

		levelUpdateText = GUITextEx.CreateGUIText(gameObject,
			"New Record!", new Vector2(0.475f, 0.83f), 1f, 1f);
		levelUpdateText.enabled = StrageSingleton.CurrentMainPlay.LevelRecordable;
		timeUpdateText = GUITextEx.CreateGUIText(gameObject,
			"New Record!", new Vector2(0.475f, 0.42f), 1f, 1f);
		timeUpdateText.enabled = StrageSingleton.CurrentMainPlay.TimeRecordable;

		StrageSingleton.CurrentMainPlay.Clear();


		rank = GUITextureEx.CreateGUITexture(gameObject,
			Resources.Load("Specific/Scenes/MainScene/res/RankTexture") as Texture,
			 new Vector2(0.5f, 0.1f), 0.1f, new Rect(0, 0, 0.5f, 0.5f), 0.6f);
		// Rank 1..4 maps to cells 0..3 of a 2x2 atlas: 0 at (0,0), 1 at (0.5,0), 2 at (0,0.5), 3
		// at (0.5,0.5); a stored 0 gives -1 and hides the texture.
		int rankNumber = StrageSingleton.CurrentFullPlay.Rank - 1;
		rank.enabled = rankNumber >= 0;
		rank.texCoords = new Rect(0.5f*(rankNumber % 2), 0.5f*(rankNumber / 2), 0.5f, 0.5f);

		StrageSingleton.CurrentMainPlay.Delete();
		StrageSingleton.Save();
		// Ends the unify span, so quitting from here no longer sets Penalty.
		SystemSingleton.EndUnify();
		InputSingleton.layer = InputSingleton.MENU_LAYER;
    }

	void Update()
	{
		// Each channel swings between 0 and 1 at its own rate, so the label color cycles.
		Color color = new Color(
			Mathf.Sin(timer * 4) * 0.5f + 0.5f,
			Mathf.Sin(timer * 5) * 0.5f + 0.5f,
			Mathf.Sin(timer * 6) * 0.5f + 0.5f);
		levelUpdateText.color = color;
		timeUpdateText.color = color;
		timer += Time.deltaTime;
		
		if (InputSingleton.getActionEnd(InputSingleton.MENU_LAYER))
		{
			SoundSingleton.Play("General/res/Audio/SE/PushSound");
			FadeEndLogic.Raise("EndingScene", 1.0f, 1.0f);
			// Removing the component stops further input handling and repeated fades.
			Destroy(this);
		}
	}
}
