// The typed commands: what a person does with the phone's screen, fed to the stand-in's frame loop,
// and what they see of it (show, blocks). Coordinates are pixels from the top-left corner.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	public static void Run(string line, TextWriter output)
	{
		// Splits into at most three words, so the third keeps its inner spaces: "type Name a b"
		// gives "type", "Name" and "a b".
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// LoadScene clears the object list and builds a new one, so a different first object after
		// the frames means a scene was loaded during them.
		GameObject first = Engine.objects.Count > 0 ? Engine.objects[0] : null;
		// One frame by default, because the queued mouse, key and touch input only reaches the
		// game when Engine.Frame runs.
		int frames = 1;
		switch (words[0])
		{
			case "show":
			case "blocks":
				break;
			case "press":
			case "toggle":
			case "type":
				Use(words, output);
				break;
			case "click":
			case "rclick":
				// Down and up are both queued before the single frame, so OnGUI sees the press and
				// the release in that same frame; button 0 is for click and 1 for rclick.
				Engine.MouseDown(Number(words, 1), Number(words, 2), words[0] == "click" ? 0 : 1);
				Engine.MouseUp(words[0] == "click" ? 0 : 1);
				break;
			case "down":
				Engine.MouseDown(Number(words, 1), Number(words, 2), 0);
				break;
			case "up":
				Engine.MouseUp(0);
				break;
			case "keys":
				// Substring(5) takes everything after "keys " from the trimmed line, so spaces
				// inside the text are typed too; a bare "keys" sends no characters.
				Engine.Keys(words.Length > 1 ? line.Trim().Substring(5) : "");
				break;
			case "touch":
				Touch(line);
				break;
			case "wait":
				// Seconds become frames at 30 a second: "wait 0.3" runs 9 frames and "wait 1" runs
				// 30, and anything that rounds to 0 still runs one.
				frames = Math.Max(1, (int)Math.Round(Number(words, 1) * 30));
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		// Stops early once Application.Quit has set Engine.quit.
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame();
		// show and blocks print after the frame, so they report the state that the frame produced.
		if (words[0] == "show")
			Show(output);
		if (words[0] == "blocks")
			Blocks(output);
		// After a scene change, one more frame runs so that the new scene's Start and Update have
		// run before the next command, and the new scene's name is printed.
		if (Engine.objects.Count > 0 && (object)Engine.objects[0] != first && !Engine.quit)
		{
			Engine.Frame();
			output.WriteLine("scene " + Engine.sceneName);
		}
	}

	/// <summary>
	/// Parsed in the invariant culture, so "0.3" reads the same in every locale. A missing word
	/// throws IndexOutOfRangeException and a malformed one throws FormatException; Program catches
	/// both and prints "bad command".
	/// </summary>
	static float Number(string[] words, int index)
	{
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The form is "touch PHASE x1 y1 x2 y2 …". Any phase word other than began or moved counts as
	/// ended, and a trailing unpaired number is dropped by the integer division: 5 words give
	/// (5-2)/2 = 1 finger.
	/// </summary>
	static void Touch(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		TouchPhase phase = w[1] == "began" ? TouchPhase.Began : w[1] == "moved" ? TouchPhase.Moved : TouchPhase.Ended;
		Vector2[] fingers = new Vector2[(w.Length - 2) / 2];
		for (int i = 0; i < fingers.Length; i++)
			fingers[i] = new Vector2(float.Parse(w[2 + 2 * i], CultureInfo.InvariantCulture), float.Parse(w[3 + 2 * i], CultureInfo.InvariantCulture));
		Engine.Touch(phase, fingers);
	}

	// A uGUI control by name: the first one that is shown, as a person can only touch that one.
	static void Use(string[] words, TextWriter output)
	{
		// found is the first control of that name and shown is the first visible one; the two are
		// kept apart so that the output can tell "no control" from "is hidden".
		Selectable found = null, shown = null;
		foreach (GameObject go in Engine.objects.ToArray())
			if (go.name == words[1] && go.GetComponent<Selectable>() != null)
			{
				found = found ?? go.GetComponent<Selectable>();
				if (shown == null && Visible(go))
					shown = go.GetComponent<Selectable>();
			}
		// The checks run in order: missing, hidden, not interactable, behind an enabled TapShield
		// canvas. Only then is the action applied, and a command that does not fit the control's
		// type prints that type instead, e.g. "press X" on a Toggle prints "X is a Toggle".
		GameObject shield = GameObject.Find("TapShield");
		if (found == null)
			output.WriteLine("no control " + words[1]);
		else if (shown == null)
			output.WriteLine(words[1] + " is hidden");
		else if (!shown.interactable)
			output.WriteLine(words[1] + " is not interactable");
		else if (shield != null && shield.GetComponent<Canvas>().enabled)
			output.WriteLine(words[1] + " is behind TapShield");
		else if (words[0] == "press" && shown is Button)
			((Button)shown).onClick.Invoke();
		else if (words[0] == "toggle" && shown is Toggle)
			((Toggle)shown).isOn = !((Toggle)shown).isOn;
		else if (words[0] == "type" && shown is InputField)
		{
			InputField field = (InputField)shown;
			// "type Name" with no text sets the field to empty; onEndEdit is then invoked with the
			// new text.
			field.text = words.Length > 2 ? words[2] : "";
			field.onEndEdit.Invoke(field.text);
		}
		else
			output.WriteLine(words[1] + " is a " + shown.GetType().Name);
	}

	/// <summary>
	/// Walks from the object up to its root; the object counts as hidden if any object on the way
	/// is inactive or holds a disabled Canvas.
	/// </summary>
	static bool Visible(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (!t.gameObject.active || (t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled))
				return false;
		return true;
	}

	/// <summary>
	/// Starts only from root objects, since the recursive Show prints children under their parents;
	/// GUI lines give the rect to at most one decimal, e.g. "(234, 1150.4, 108, 108)".
	/// </summary>
	static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Engine.sceneName);
		foreach (GameObject go in Engine.objects)
			if (go.transform.parent == null)
				Show(go, 0, output);
		foreach (GUI.Control c in GUI.drawn)
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "GUI {0} ({1:0.#}, {2:0.#}, {3:0.#}, {4:0.#}) \"{5}\"", c.kind, c.rect.x, c.rect.y, c.rect.width, c.rect.height, c.text));
	}

	/// <summary>
	/// Indents two spaces a level and leaves out an inactive object together with everything under
	/// it. The first matching component kind names the line, with Canvas before Text and Text
	/// before Toggle. An object that matches no kind prints nothing, but its children are still
	/// visited.
	/// </summary>
	static void Show(GameObject go, int depth, TextWriter output)
	{
		if (!go.active)
			return;
		string pad = new string(' ', depth * 2), state = null;
		Canvas canvas = go.GetComponent<Canvas>();
		if (canvas != null)
			state = "Canvas " + go.name + (canvas.enabled ? " on" : " off");
		else if (go.GetComponent<Text>() != null)
			state = "Text " + go.name + " \"" + go.GetComponent<Text>().text + "\"";
		else if (go.GetComponent<Toggle>() != null)
			state = "Toggle " + go.name + (go.GetComponent<Toggle>().isOn ? " on" : " off");
		else if (go.GetComponent<InputField>() != null)
			state = "InputField " + go.name + " \"" + go.GetComponent<InputField>().text + "\"";
		else if (go.GetComponent<Button>() != null)
			state = "Button " + go.name;
		else if (go.GetComponent<Renderer>() != null && go.GetComponent<Renderer>().material.mainTexture != null)
			state = "Renderer " + go.name + " texture \"" + go.GetComponent<Renderer>().material.mainTexture.name + "\"";
		if (state != null && go.GetComponent<Selectable>() != null && !go.GetComponent<Selectable>().interactable)
			state += " (not interactable)";
		if (state != null)
			output.WriteLine(pad + state);
		// A disabled canvas still prints its "off" line, but nothing under it is listed.
		if (canvas != null && !canvas.enabled)
			return;
		foreach (Transform child in go.transform)
			Show(child.gameObject, depth + 1, output);
	}

	// One line a block: its name, tag, materials (root, then each face that has one) and its centre on the screen.
	static void Blocks(TextWriter output)
	{
		GameObject blocks = GameObject.Find("Blocks");
		if (blocks == null)
		{
			output.WriteLine("no blocks");
			return;
		}
		// WorldToScreenPoint measures y from the bottom, so it is flipped to the top-left pixels
		// that click and touch take: a y of 1000 prints as 1280 - 1000 = 280, rounded to whole
		// pixels.
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		foreach (Transform block in blocks.transform)
		{
			string line = block.name + " " + block.tag;
			if (block.GetComponent<Renderer>() != null)
				line += " " + block.GetComponent<Renderer>().material.name;
			// Face entries follow the block's own material in child order, and only children with
			// a Renderer are listed.
			foreach (Transform face in block)
				if (face.GetComponent<Renderer>() != null)
					line += " " + face.name + "=" + face.GetComponent<Renderer>().material.name;
			Vector3 p = cam.WorldToScreenPoint(block.position);
			output.WriteLine(line + string.Format(CultureInfo.InvariantCulture, " at {0:0} {1:0}", p.x, Screen.height - p.y));
		}
	}
}
