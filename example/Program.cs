// The start: the host's part of the engine. It registers the scenes, loads the first one and runs
// the player loop, feeding the headset and keyboard from standard input, one command a line:
//   frames N         runs N frames
//   key NAME         presses that KeyCode in the next frame
//   look PITCH YAW   turns the head
// It runs until Application.Quit or the end of input. The first argument, if any, is the data
// folder (PlayerPrefs, logs); by default a "data" folder beside the program.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
		Scenes.Register();
		Engine.LoadFirstScene();
		string scene = null;
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			switch (words[0]) {
			case "frames":
				for (int i = int.Parse(words[1]); i > 0 && !Engine.HasQuit; i--) {
					Engine.Step();
					if (Application.loadedLevelName != scene) {
						scene = Application.loadedLevelName;
						Console.WriteLine("[host] frame " + Time.frameCount + ": scene " + scene);
					}
				}
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(words[1], out key)) {
					Console.Error.WriteLine("[host] unknown key: " + line);
					return 2;
				}
				Engine.PressKey(key);
				break;
			case "look":
				Scenes.Look(float.Parse(words[1]), float.Parse(words[2]));
				break;
			default:
				Console.Error.WriteLine("[host] unknown command: " + line);
				return 2;
			}
		}
		if (!Engine.HasQuit) {
			Application.Quit();
		}
		GameObject player = GameManager.instance.player;
		Console.WriteLine("[host] stopped at frame " + Time.frameCount + " in scene " + scene
			+ (player != null ? ", player at z " + player.transform.position.z.ToString("F1") + ", distance " + GameManager.instance.distance : ""));
		return 0;
	}
}
