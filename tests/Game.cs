// Drives the example's scenes with the typed commands, each test with its own saved settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each game points PlayerPrefs at a new temporary file before writing its settings, so no test
/// sees another's. The engine and PlayerPrefs are static, which is why the assembly turns off
/// parallel tests.
/// </summary>
public class Game
{
	public readonly StringWriter output = new StringWriter();

	public Game(string scene, params object[] prefs)
	{
		// The PlayerPrefs getter reloads whenever the path changes, and the new file does not
		// exist yet, so the settings start empty.
		Environment.SetEnvironmentVariable("DIGMINES_PREFS", Path.Combine(Path.GetTempPath(), "digmines-" + Guid.NewGuid() + ".txt"));
		// Settings come as key and value pairs, and the value's type picks the setter: 30 goes to
		// SetInt, 30f to SetFloat, anything else to SetString. An odd count throws
		// IndexOutOfRangeException.
		for (int i = 0; i < prefs.Length; i += 2)
			if (prefs[i + 1] is int)
				PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float)
				PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
			else
				PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		// Console output goes into the same writer, so lines such as "open …" and "vibrate" from
		// engine calls show up in what Run returns.
		Console.SetOut(output);
		Engine.quit = false;
		Scenes.Register();
		Engine.LoadScene(scene);
		// One frame so that every behaviour's Start has run before the first command.
		Engine.Frame();
	}

	// Runs the commands and answers what they printed.
	public string Run(params string[] lines)
	{
		// Cleared first, so the result holds only what these commands printed.
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
			Player.Run(line, output);
		return output.ToString();
	}

	/// <summary>
	/// Answers the first trimmed line that starts with name, e.g. "Text Mines" matches "Text Mines
	/// \"16\""; it gives null if there is none.
	/// </summary>
	public string Shown(string name)
	{
		foreach (string line in Run("show").Split('\n'))
			if (line.Trim().StartsWith(name))
				return line.Trim();
		return null;
	}

	public CubeBoxScript cube { get { return (CubeBoxScript)UnityEngine.Object.FindObjectOfType(typeof(CubeBoxScript)); } }

	public int At(int x, int y, int z) { return cube.map[x, y, z]; }

	// The `blocks` lines by block name.
	public Dictionary<string, string> Blocks()
	{
		Dictionary<string, string> blocks = new Dictionary<string, string>();
		foreach (string line in Run("blocks").Split('\n', StringSplitOptions.RemoveEmptyEntries))
			blocks[line.Split(' ')[0]] = line;
		return blocks;
	}

	public string Tag(int x, int y, int z)
	{
		string line;
		// Block names are "x,y,z" and the second word is the tag; a destroyed or hidden block has
		// no line, so the result is null.
		return Blocks().TryGetValue(x + "," + y + "," + z, out line) ? line.Split(' ')[1] : null;
	}

	// The block's centre on the screen, as `blocks` shows it.
	public string Point(int x, int y, int z)
	{
		string[] w = Blocks()[x + "," + y + "," + z].Split(' ');
		// The last two words are the screen x and y that follow "at".
		return w[w.Length - 2] + " " + w[w.Length - 1];
	}

	public string Do(string command, int x, int y, int z)
	{
		return Run(command + " " + Point(x, y, z));
	}

	public string Tap(int x, int y, int z)
	{
		string p = Point(x, y, z);
		// Began and ended each run one frame at the same point.
		return Run("touch began " + p, "touch ended " + p);
	}

	public float Number(string shownName)
	{
		string s = Shown(shownName);
		// Parses the text between the quotes: "Text Time \"2\"" gives 2.
		return float.Parse(s.Substring(s.IndexOf('"')).Trim('"'), CultureInfo.InvariantCulture);
	}
}
