/*
 * Shows a trial clear result screen. Awake reads the current main play's level, time and their
 * records into text beside two icons, marks new records and hides the level parts on stage 6. It
 * then clears the play, saves and switches to the menu input layer. Update cycles the colour of
 * the new record notes and, on the menu action, fades back to MainScene.
 */
using UnityEngine;

public class TrialClearGUI : MonoBehaviour
{
	float timer;

	GUITextureEx backTexture;

	GUITextureEx levelTexture;
	GUITextureEx timeTexture;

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

		this.backTexture = GUITextureEx.CreateGUITexture(this.gameObject,Resources.Load("Specific/Scenes/ClearScene/res/ClearTexture") as Texture2D,new Vector2(1F/2F,1F/2F),0.9F,new Rect(0,0,1,1),1F/2F);

		this.levelTexture = GUITextureEx.CreateGUITexture(this.gameObject,Resources.Load("General/Gimmicks/Bubbles/LevelUpBubble/res/LevelUpBubbleTexture") as Texture2D,new Vector2(0.23F,0.64F),0.17F,new Rect(0/2F,0/2F,1/2F,1/2F),1);
		this.timeTexture =  GUITextureEx.CreateGUIMaterial(this.gameObject, Resources.Load("General/res/Graphics/Materials/GUIGaugeMaterial") as Material, new Vector2(0.23F,0.23F), 0.15F, new Rect(8/16F,10/16F,1/16F,1/16F), 1);

		this.levelText = GUITextEx.CreateGUIText(this.gameObject,"Level " + StrageSingleton.CurrentMainPlay.Level.ToString("0"),new Vector2(0.3F,0.575F),1.2F,1);
		this.timeText = GUITextEx.CreateGUIText(this.gameObject,"Time ----",new Vector2(0.3F,0.165F),1.2F,1);

		// NaN marks no recorded time and leaves the dashes. Minutes are Hour*60+Minute, so a run
		// past an hour keeps counting minutes: 3725.5 s is 1 h 2 min 5.5 s and is shown as
		// 62:05:50, with ff as hundredths.
		if(!float.IsNaN(StrageSingleton.CurrentMainPlay.Time))
		{
			System.DateTime time = new System.DateTime(0); time = time.AddSeconds(StrageSingleton.CurrentMainPlay.Time);
			this.timeText.text = "Time " + (time.Hour * 60 + time.Minute).ToString("00") + time.ToString(":ss:ff");
		}

		this.levelRecordText = GUITextEx.CreateGUIText(this.gameObject,"Record " + StrageSingleton.CurrentMainPlay.LevelRecord.ToString("0"),new Vector2(0.475F,0.72F),1,1);
		// Without a recorded time this shows only dashes, with no Record prefix.
		this.timeRecordText = GUITextEx.CreateGUIText(this.gameObject,"----",new Vector2(0.35F,0.31F),1,1);

		if(!float.IsNaN(StrageSingleton.CurrentMainPlay.TimeRecord))
		{
			System.DateTime time = new System.DateTime(0); time = time.AddSeconds(StrageSingleton.CurrentMainPlay.TimeRecord);
			this.timeRecordText.text = "Record " + (time.Hour * 60 + time.Minute).ToString("00") + time.ToString(":ss:ff");
		}

		this.levelUpdateText = GUITextEx.CreateGUIText(this.gameObject,"New Record!",new Vector2(0.475F,0.83F),1,1);
		this.levelUpdateText.enabled = StrageSingleton.CurrentMainPlay.LevelRecordable;

		this.timeUpdateText = GUITextEx.CreateGUIText(this.gameObject,"New Record!",new Vector2(0.475F,0.42F),1,1);
		this.timeUpdateText.enabled = StrageSingleton.CurrentMainPlay.TimeRecordable;

		if(StrageSingleton.CurrentTrialPlay.Stage == 6)
		{
			this.levelTexture.enabled = false;
			this.levelText.enabled = false;
			this.levelRecordText.enabled = false;
			this.levelUpdateText.enabled = false;
		}

		// Every displayed value is read above, before Clear is called on the main play, so the
		// texts keep this run's figures.
		StrageSingleton.CurrentMainPlay.Clear();
		StrageSingleton.Save();
		SystemSingleton.EndUnify();

		InputSingleton.layer = InputSingleton.MENU_LAYER;
	}

	void Update()
	{
		// Each channel runs from 0 to 1 at its own rate (4, 5 and 6 rad/s), so the new record
		// notes cycle through colours.
		Color unclearColor = new Color(Mathf.Sin(this.timer * 4) * 0.5F + 0.5F,Mathf.Sin(this.timer * 5) * 0.5F + 0.5F,Mathf.Sin(this.timer * 6) * 0.5F + 0.5F);

		this.levelUpdateText.color = unclearColor;
		this.timeUpdateText.color = unclearColor;

		this.timer += Time.deltaTime;

		if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER))
		{
			SoundSingleton.Play("General/res/Audio/SE/PushSound");
			FadeEndLogic.Raise("MainScene",1,1);

			Destroy(this);
		}
	}
}
