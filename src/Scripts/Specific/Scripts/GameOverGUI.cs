/*
 * Shows a game over screen. Awake sets music and input, lays out eight letter pieces and an
 * overlay, marks the full play with a penalty, refills life and saves. Update animates the pieces
 * and waits for the menu action, then saves again and fades back to MainScene.
 */
using UnityEngine;

public class GameOverGUI : MonoBehaviour
{
	float timer;

	GUITextureEx ioTexture;
	GUITextureEx[] gameOverLetters;

	void Awake()
	{
		MusicSingleton.clip = Resources.Load("Specific/res/Music/GameOverMusic") as AudioClip;
		MusicSingleton.volume = 1;

		GraphicsSingleton.background = null;
		InputSingleton.layer = InputSingleton.MENU_LAYER;

		this.gameOverLetters = new GUITextureEx[8];

		for(int i = 0;i < 8;i++)
		{
			// Each piece is one cell of a 4 by 2 grid in the texture. For example, i=5 takes the
			// cell at x 0.25, y 0.5 and is placed at 0.08+5*0.12=0.68 across.
			this.gameOverLetters[i] = GUITextureEx.CreateGUITexture(this.gameObject,Resources.Load("Specific/Scenes/GameOverScene/res/GameOverTexture2") as Texture2D,new Vector2(0.08F+i*0.12F,0.5F),0.3F,new Rect(1/4F*(i%4),(i > 3) ? 1/2F : 0,1/4F,1/2F),3/5F);

			if(StrageSingleton.CurrentMainPlay.Time == 0)
				this.gameOverLetters[i].texture = Resources.Load("Specific/Scenes/GameOverScene/res/GameOverTexture3") as Texture2D;
		}

		this.ioTexture = GUITextureEx.CreateGUITexture(this.gameObject,Resources.Load("Specific/Scenes/GameOverScene/res/GameOverTexture1") as Texture2D,new Vector2(0.5F,0.5F),1,new Rect(0F,0F,1F,1F),1F/2F);
		this.ioTexture.color = new Color(1,1,1,0.5F);

		StrageSingleton.CurrentFullPlay.Penalty = true;

		StrageSingleton.CurrentMainPlay.Life = StrageSingleton.CurrentMainPlay.MaxLife;

		StrageSingleton.Save();
		SystemSingleton.EndUnify();
	}

	void Update()
	{
		for(int i = 0;i < 8;i++)
		{
			this.gameOverLetters[i].position = new Vector2(0.08F+i*0.12F+0.001F*Mathf.Sin(4*Mathf.PI*this.timer+i),0.5F+0.001F*Mathf.Sin(6*Mathf.PI*this.timer+i));
			// Clamp01(2*timer-i) staggers the appearance: letter i starts at i/2 seconds and is
			// fully shown half a second later, so letter 3 appears between 1.5 and 2 s.
			this.gameOverLetters[i].color = new Color(1,1,1,(0.8F+0.2F*Mathf.Sin(this.timer+i))*Mathf.Clamp01(2*this.timer-i));
		}

		// A random walk of up to 0.01 per frame, clamped to 0..1, makes the overlay flicker.
		this.ioTexture.color = new Color(1,1,1,Mathf.Clamp01(this.ioTexture.color.a + Random.Range(-0.01F,0.01F)));

		this.timer += Time.deltaTime;



		if(InputSingleton.getActionEnd(InputSingleton.MENU_LAYER))
		{
			SoundSingleton.Play("General/res/Audio/SE/PushSound");
			StrageSingleton.Save();
			FadeEndLogic.Raise("MainScene",1,1);

			Destroy(this);
		}
	}
}
