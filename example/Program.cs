// The start: loads Title (or the scene named), runs a frame, then runs one typed command a line.
// `prefs KEY VALUE` is the short example of SharedPreferences instead.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "prefs")
		{
			Prefs(args[1], args[2]);
			return;
		}
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Title");
		Engine.Frame();
		Console.WriteLine("scene " + Engine.sceneName);
		string line;
		// Stops on the engine's quit flag, at the end of input, or on a "quit" line.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			try
			{
				// A missing or unparsable argument throws FormatException or
				// IndexOutOfRangeException and is reported as a bad command. Any other exception
				// ends the run.
				Player.Run(line, Console.Out);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
	}

	static void Prefs(string key, string value)
	{
		Application.platform = RuntimePlatform.Android;
		SharedPreferences.init();
		SharedPreferences.putString(key, value);
		Console.WriteLine("on Android: contains " + key + ": " + SharedPreferences.contains(key) + ", getString: " + SharedPreferences.getString(key, "(default)"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		SharedPreferences.init();
		Console.WriteLine("off Android: contains " + key + ": " + SharedPreferences.contains(key) + ", getString: " + SharedPreferences.getString(key, "(default)"));
	}
}
