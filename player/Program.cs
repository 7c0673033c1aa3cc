// The start: does the engine host's part. It loads the first level (or the one named by the first
// argument), then reads commands, one a line, from standard input:
//   wait SECONDS      run frames at 60 a second
//   set NAME VALUE    set a virtual input (Action, Keyboard X, Mouse Refrect, ...); 0 releases it
//   show              print the level, the objects, the GUI, the music and the play
// At the end of its input it quits as the engine does, so the scripts save.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Engine.log = Console.WriteLine;
		Engine.levels.AddRange(Scenes.Levels);
		Engine.levelLoaded = level =>
		{
			Console.WriteLine("loaded " + level);
			Scenes.Put(level);
		};
		Engine.Begin(args.Length > 0 ? args[0] : Scenes.Levels[0]);

		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ');
			try
			{
				switch (words[0])
				{
				case "wait":
					Engine.Run(Number(words[1]));
					break;
				case "set":
					Engine.SetInput(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1]));
					break;
				case "show":
					Show();
					break;
				case "":
					break;
				default:
					Console.WriteLine("commands: wait SECONDS, set NAME VALUE, show");
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}
		if (!Engine.hasQuit) Engine.Quit();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Show()
	{
		Console.WriteLine("level " + Engine.levels[Application.loadedLevel]);
		foreach (GameObject o in Engine.Objects)
		{
			if (!o.active || o.hideFlags == HideFlags.HideInHierarchy) continue;
			Console.WriteLine("object " + o.name + " " + o.transform.position);
			foreach (GUITextEx text in o.GetComponents<GUITextEx>())
				if (text.enabled && text.text != string.Empty) Console.WriteLine("  text " + text.text);
			foreach (GUITextureEx texture in o.GetComponents<GUITextureEx>())
				if (texture.enabled && texture.material != null && texture.material.mainTexture != null)
					Console.WriteLine("  texture " + texture.material.mainTexture.name);
		}
		AudioClip clip = MusicSingleton.clip;
		Console.WriteLine("music " + (clip == null ? "none" : clip.name) + " volume " + MusicSingleton.volume.ToString("0.00", CultureInfo.InvariantCulture));
		StrageSingleton.MainPlayStrage play = StrageSingleton.CurrentMainPlay;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "play life {0:0.0}/{1:0.0} time {2:0.0} level {3}", play.Life, play.MaxLife, play.Time, play.Level));
	}
}
