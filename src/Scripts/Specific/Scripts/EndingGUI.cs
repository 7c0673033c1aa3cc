/*
 * Plays a timed ending driven by one timer that grows by Time.deltaTime each frame. Start picks
 * the normal or true ending and sets up two centred text lines and a picture. From 0 to 12 seconds
 * a title pulses, from 12 to 54 a credit pair changes every 6 seconds, and after 54 a closing
 * picture and text fade in. The menu action is only accepted in that last phase.
 */
using UnityEngine;

public class EndingGUI : MonoBehaviour
{
	float timer;
	bool trueEnd;

	GUITextureEx guiTexture;
	GUITextEx guiText1;
	GUITextEx guiText2;

	void Start()
	{
		InputSingleton.layer = InputSingleton.MENU_LAYER;
		GraphicsSingleton.background = null;
		MusicSingleton.clip = null;

		// A rank above 1 selects the true ending, which uses different music and swaps in extra
		// pictures during the credits.
		this.trueEnd = StrageSingleton.CurrentFullPlay.Rank > 1;

		if(this.trueEnd)
			SoundSingleton.Play("Specific/res/Music/EndingMusic2");
		else
			SoundSingleton.Play("Specific/res/Music/EndingMusic1");

		this.guiText1 = GUITextEx.CreateGUIText(this.gameObject,string.Empty,new Vector2(0.75F,0.35F),1,1);
		this.guiText1.centered = true;

		this.guiText2 = GUITextEx.CreateGUIText(this.gameObject,string.Empty,new Vector2(0.75F,0.55F),1,1);
		this.guiText2.centered = true;

		this.guiTexture = GUITextureEx.CreateGUITexture(this.gameObject,Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture1") as Texture,new Vector2(0.25F,0.5F),0.3F,new Rect(0,0,1,1),1F/2F);
	}

	void Update()
	{
		if(this.timer < 12)
		{
			// Triangle wave over 12 seconds: t=0 gives 0, t=6 gives 1 and t=12 gives 0 again, so
			// the title fades in and out once.
			float col = 1 - Mathf.Abs(this.timer%12 - 6)/6;

			this.guiText1.color = new Color(col,col,col);
			this.guiText2.color = new Color(col,col,col);

			this.guiText1.text = "IAN1.0";
			this.guiText2.text = "すたっふ くれじっと";
		}
		else if(this.timer < 54)
		{
			// Same triangle at a 6 second period, aligned with the 6 second credit slots: t=12
			// gives 0, t=15 gives 1, t=18 gives 0. The picture stays fully lit until 53 s and
			// darkens over the last second, since 54 - t is clamped to 0..1.
			float col = 1 - Mathf.Abs(this.timer%6 - 3)/3;
			float fad = Mathf.Clamp01(54 - this.timer);

			this.guiText1.color = new Color(col,col,col);
			this.guiText2.color = new Color(col,col,col);

			this.guiTexture.color = new Color(fad,fad,fad);

			if(this.timer < 18)
			{
				if(this.trueEnd)
				{
					this.guiTexture.texture = Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture3") as Texture;
					this.guiTexture.size = 0.7F;
				}

				this.guiText1.text = "げーむでざいん";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else if(this.timer < 24)
			{
				this.guiText1.text = "かいはつ";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else if(this.timer < 30)
			{
				if(this.trueEnd)
				{
					this.guiTexture.texture = Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture4") as Texture;
					this.guiTexture.size = 0.7F;
				}
				
				this.guiText1.text = "しなりお";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else if(this.timer < 36)
			{
				this.guiText1.text = "ぐらふぃっく";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else if(this.timer < 42)
			{
				if(this.trueEnd)
				{
					this.guiTexture.texture = Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture5") as Texture;
					this.guiTexture.size = 0.7F;
				}

				this.guiText1.text = "さうんど";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else if(this.timer < 48)
			{
				this.guiText1.text = "でばっぐ";
				this.guiText2.text = "A.B.(Studio Sample)";
			}
			else
			{
				if(this.trueEnd)
				{
					this.guiTexture.texture = Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture6") as Texture;
					this.guiTexture.size = 0.7F;
				}

				this.guiText1.text = "つーる";
				this.guiText2.text = "Unity 3";
			}
		}
		else
		{
			// Fades in over 6 seconds from 54 s, so t=57 gives 0.5. The input check below already
			// works during this fade.
			float fad = Mathf.Clamp01((this.timer - 54)/6);

			this.guiText1.color = new Color(fad,fad,fad);
			this.guiText2.color = new Color(fad,fad,fad);

			this.guiTexture.color = new Color(fad,fad,fad);

			this.guiText1.text = string.Empty;
			this.guiText2.text = "おしまい。";

			this.guiTexture.texture = Resources.Load("Specific/Scenes/EndingScene/res/EndingTexture2") as Texture;
			this.guiTexture.size = 1;

			if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER))
			{
				SoundSingleton.Play("General/res/Audio/SE/PushSound");
				FadeEndLogic.Raise("MainScene",3,1);

				// Removing the component stops Update, so the scene change cannot be raised twice.
				Destroy(this);
			}
		}
			
		this.timer += Time.deltaTime;
	}
}
