/*
 * Drives the play HUD each frame from the current play state in StrageSingleton. The life and
 * level gauges are shown for three seconds after their value changes, and the time gauge follows
 * the play mode. The telop is given new text only when the listener's lines differ. Awake must run
 * first to add the gauges and record the starting values.
 */
using UnityEngine;

public class IoGUI : MonoBehaviour {

	private const float AFTER_TIME = 3;

	private LifeGauge lifeGauge;

	private TimeGauge timeGauge;

	private LevelGauge levelGauge;

	private string[] preText;

	private GUITelop telop;

	private TextListener textListener;

	/// <summary>
	/// Starts at AFTER_TIME so the life gauge shows for the first three seconds, while
	/// levelAfterTime starts at zero, keeping the level gauge hidden until the level changes.
	/// </summary>
	private float lifeAfterTime = AFTER_TIME;

	private float preLife;

	private int preLevel;

	private float levelAfterTime;

	private void Awake()
	{
		lifeGauge = gameObject.AddComponent<LifeGauge>();
		timeGauge = gameObject.AddComponent<TimeGauge>();
		levelGauge = gameObject.AddComponent<LevelGauge>();
		
		preLife = StrageSingleton.CurrentMainPlay.Life;
		preLevel = StrageSingleton.CurrentMainPlay.Level;
		textListener = TextListener.Attach(gameObject);
		telop = GUITelop.Attach(gameObject);
	}
	
	// Update is called once per frame
	private void Update()
	{
		if (StrageSingleton.CurrentMainPlay.Life != preLife)
		{
			lifeAfterTime = AFTER_TIME;
			preLife = StrageSingleton.CurrentMainPlay.Life;
		}
		lifeGauge.enabled = lifeAfterTime > 0;
		lifeGauge.life = StrageSingleton.CurrentMainPlay.Life;
		lifeGauge.maxLife = StrageSingleton.CurrentMainPlay.MaxLife;
		lifeAfterTime -= Time.deltaTime;
		
		if (StrageSingleton.TrialPlay)
		{
			timeGauge.time = StrageSingleton.CurrentMainPlay.Time;
			// NaN max time in trial play; when neither mode is set, the time gauge keeps its last
			// values.
			timeGauge.maxTime = float.NaN;
		}
		else if (StrageSingleton.FullPlay)
		{
			timeGauge.time = StrageSingleton.CurrentMainPlay.Time;
			timeGauge.maxTime = StrageSingleton.CurrentMainPlay.MaxTime;
		}
		
		if (StrageSingleton.CurrentMainPlay.Level != preLevel)
		{
			levelAfterTime = AFTER_TIME;
			preLevel = StrageSingleton.CurrentMainPlay.Level;
		}
		levelGauge.enabled = levelAfterTime > 0;
		levelAfterTime -= Time.deltaTime;
		levelGauge.level = StrageSingleton.CurrentMainPlay.Level;
		levelGauge.maxLevel = StrageSingleton.CurrentMainPlay.MaxLevel;
		
		if (textListener.text == null)
		{
			telop.Text = null;
		}
		else
		{
			// Counts as changed when there is no previous text or the line counts differ;
			// otherwise each line is compared by string value, so a new array with identical lines
			// does not reset the telop.
			bool changed = true;
			if (preText != null && textListener.text.Length == preText.Length)
			{
				changed = false;
				for (int i = 0; i < textListener.text.Length; i++)
				{
					changed |= textListener.text[i] != preText[i];
				}
			}
			if (changed)
			{
				telop.Text = textListener.text;
			}
		}
		preText = textListener.text;
	}

}
