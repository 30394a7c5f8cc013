// The game's scenes as the Unity scenes hold them: objects, names, wiring, prefabs and materials, built in code.
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Stores one builder method per scene name; nothing is built here, since each entry only
	/// refers to a method that creates that scene's objects when it is invoked.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Title"] = Title;
		Engine.scenes["Settings"] = Settings;
		Engine.scenes["Ranking"] = Ranking;
		Engine.scenes["Main"] = MainScene;
		Engine.scenes["KGUI"] = KGUIScene;
	}

	/// <summary>
	/// Creates the object with its components in one step and then hangs it under parent; a null
	/// parent leaves it at the scene root, which is how every manager, camera and canvas below is
	/// placed.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Wraps Obj for the common case of one component: the object carries only its transform and T,
	/// and T itself is returned so the caller can wire its fields directly.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Canvases are always roots. RectTransform is passed to the constructor so the object's
	/// transform is a RectTransform from the start; the cast on the next line, and the casts of
	/// canvas.transform in Settings and MainScene, depend on that.
	/// </summary>
	static Canvas NewCanvas(string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(Canvas));
		((RectTransform)go.transform).rect = new Rect(0, 0, Screen.width, Screen.height);
		return go.GetComponent<Canvas>();
	}

	static Text NewText(string name, Transform parent, string text)
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	static Button NewButton(string name, Transform parent, UnityAction onClick)
	{
		Button b = Add<Button>(name, parent);
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>
	/// A null group, as for the long-tap vibration switch, leaves the toggle independent. The
	/// listener drops the new on/off value and calls the handler with no argument, so the handler
	/// learns nothing about the state from the event itself.
	/// </summary>
	static Toggle NewToggle(string name, Transform parent, ToggleGroup group, UnityAction onValueChanged)
	{
		Toggle t = Add<Toggle>(name, parent);
		if (group != null)
			t.group = group;
		t.onValueChanged.AddListener(on => onValueChanged());
		return t;
	}

	/// <summary>
	/// The value-changed listener is always wired, but the end-of-edit listener only when one is
	/// given: the long-tap field passes null and so has none, while the map size and mine rate
	/// fields pass both.
	/// </summary>
	static InputField NewField(string name, Transform parent, UnityAction onValueChanged, UnityAction onEndEdit)
	{
		InputField f = Add<InputField>(name, parent);
		f.onValueChanged.AddListener(text => onValueChanged());
		if (onEndEdit != null)
			f.onEndEdit.AddListener(text => onEndEdit());
		return f;
	}

	static Camera NewCamera(string name, Vector3 position)
	{
		Camera cam = Add<Camera>(name, null);
		cam.transform.position = position;
		return cam;
	}

	/// <summary>
	/// Makes count 1×1 placeholder textures named by index, e.g. Blank("xyrotate", 2) gives
	/// "xyrotate 0" and "xyrotate 1"; a count of 0 gives an empty array.
	/// </summary>
	static Texture2D[] Blank(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for (int i = 0; i < count; i++)
			textures[i] = new Texture2D(1, 1) { name = name + " " + i };
		return textures;
	}

	/// <summary>
	/// Returns one bare material per name in argument order, so element i carries the i-th name;
	/// MainScene indexes into the result by that position.
	/// </summary>
	static Material[] Materials(params string[] names)
	{
		return Array.ConvertAll(names, n => new Material { name = n });
	}

	static void Title()
	{
		// The manager is created first because the buttons below bind to its methods as their
		// click handlers.
		T_mainScript title = Add<T_mainScript>("TitleManager", null);
		Transform canvas = NewCanvas("Canvas").transform;
		NewButton("NewGame", canvas, title.newGame);
		NewButton("Ranking", canvas, title.goRanking);
		NewButton("Settings", canvas, title.goSettings);
		NewButton("Help", canvas, title.goHelp);
		NewButton("Exit", canvas, title.exitApp);
	}

	static void Settings()
	{
		Add<SettingsScript>("SettingsManager", null);
		Canvas canvas = NewCanvas("Canvas");
		Transform c = canvas.transform;
		// The camera's script is given the canvas by casting its transform, which NewCanvas made a
		// RectTransform.
		NewCamera("Main Camera", new Vector3(0, 0, -10)).gameObject.AddComponent<S_MainCameraScript>().canvas = (RectTransform)c;
		// Both scripts sit on the canvas object itself; s receives the interactive controls and l
		// the label texts, and each toggle below feeds a field of s while its child label feeds a
		// field of l.
		S_CanvasScript s = canvas.gameObject.AddComponent<S_CanvasScript>();
		S_LocalizationScript l = canvas.gameObject.AddComponent<S_LocalizationScript>();
		// Two separate groups, so choosing a difficulty and choosing a flick sensitivity do not
		// turn each other's toggles off; the five difficulty toggles share one group and the three
		// flick toggles the other.
		ToggleGroup difficulty = Add<ToggleGroup>("Difficulty", c), flick = Add<ToggleGroup>("FlickSensitivity", c);
		l.difficulty = NewText("DifficultyLabel", c, "");
		s.difficultyCustom = NewToggle("DifficultyCustom", c, difficulty, s.onChangeDifficulty);
		s.difficultyEasy = NewToggle("DifficultyEasy", c, difficulty, s.onChangeDifficulty);
		s.difficultyNormal = NewToggle("DifficultyNormal", c, difficulty, s.onChangeDifficulty);
		s.difficultyHard = NewToggle("DifficultyHard", c, difficulty, s.onChangeDifficulty);
		s.difficultyCrazy = NewToggle("DifficultyCrazy", c, difficulty, s.onChangeDifficulty);
		// Labels come after their toggles because each is created as a child named Label under its
		// toggle's transform, which must already exist.
		l.difficultyCostom = NewText("Label", s.difficultyCustom.transform, "");
		l.difficultyEasy = NewText("Label", s.difficultyEasy.transform, "");
		l.difficultyNormal = NewText("Label", s.difficultyNormal.transform, "");
		l.difficultyHard = NewText("Label", s.difficultyHard.transform, "");
		l.difficultyCrazy = NewText("Label", s.difficultyCrazy.transform, "");
		l.custom = NewText("CustomLabel", c, "");
		l.customMapSize = NewText("MapSizeLabel", c, "");
		s.mapSize = NewField("MapSize", c, s.onChangeCustom, s.onEndeditCustom);
		s.blocksText = NewText("BlocksText", c, "");
		l.customMineRate = NewText("MineRateLabel", c, "");
		s.mineRate = NewField("MineRate", c, s.onChangeCustom, s.onEndeditCustom);
		s.minesText = NewText("MinesText", c, "");
		l.control = NewText("ControlLabel", c, "");
		s.controlLongTapVibration = NewToggle("LongTapVibration", c, null, s.onChangeControlLongTapVibration);
		l.controlLongTap = NewText("LongTapLabel", c, "");
		s.controlLongTap = NewField("LongTap", c, s.onChangeControlLongTap, null);
		l.controlFlickSensitivity = NewText("FlickSensitivityLabel", c, "");
		s.controlFlickSensitivitySharp = NewToggle("FlickSharp", c, flick, s.onChangeControlFlickSensitivity);
		s.controlFlickSensitivityNormal = NewToggle("FlickNormal", c, flick, s.onChangeControlFlickSensitivity);
		s.controlFlickSensitivityBlunt = NewToggle("FlickBlunt", c, flick, s.onChangeControlFlickSensitivity);
		l.controlFlickSensitivitySharp = NewText("Label", s.controlFlickSensitivitySharp.transform, "");
		l.controlFlickSensitivityNormal = NewText("Label", s.controlFlickSensitivityNormal.transform, "");
		l.controlFlickSensitivityBlunt = NewText("Label", s.controlFlickSensitivityBlunt.transform, "");
		NewButton("Save", c, s.save);
		NewButton("Cancel", c, s.cancel);
	}

	static void Ranking()
	{
		// One root carries three scripts, added in the listed order after its transform; r is then
		// fetched from it by type to wire the controls.
		GameObject manager = Obj("RankingManager", null, typeof(SettingsScript), typeof(ScoreManagerScript), typeof(R_mainScript));
		R_mainScript r = manager.GetComponent<R_mainScript>();
		Transform c = NewCanvas("Canvas").transform;
		ToggleGroup group = Add<ToggleGroup>("Difficulty", c);
		r.easyToggle = NewToggle("Easy", c, group, r.onChangeDifficulty);
		r.normalToggle = NewToggle("Normal", c, group, r.onChangeDifficulty);
		r.hardToggle = NewToggle("Hard", c, group, r.onChangeDifficulty);
		r.crazyToggle = NewToggle("Crazy", c, group, r.onChangeDifficulty);
		// Fills score_texts[0] to [9] with texts named Score1 to Score10; the array is not created
		// here, so it must already exist with at least ten slots or this throws.
		for (int i = 0; i < 10; i++)
			r.score_texts[i] = NewText("Score" + (i + 1), c, "");
		NewButton("Back", c, r.backToTitle);
	}

	/// <summary>
	/// Builds a block template: a collider and an Animation on the root plus six child faces. A
	/// null root leaves the root without a Renderer and null faces leaves the faces without one,
	/// which is how the two blocks in MainScene differ.
	/// </summary>
	static GameObject Block(string name, Material root, Material faces)
	{
		GameObject block = Obj(name, null, typeof(BoxCollider), typeof(Animation));
		if (root != null)
			block.AddComponent<Renderer>().material = root;
		foreach (string part in new[] { "Top", "Bottom", "Right", "Left", "Front", "Back" })
		{
			GameObject face = Obj(part, block.transform);
			if (faces != null)
				face.AddComponent<Renderer>().material = faces;
		}
		Engine.MakePrefab(block);
		return block;
	}

	static void MainScene()
	{
		// Same pattern as the ranking manager: one root with three scripts, with ManagerScript
		// fetched to receive the wiring below.
		GameObject gm = Obj("GameManager", null, typeof(SettingsScript), typeof(ScoreManagerScript), typeof(ManagerScript));
		ManagerScript manager = gm.GetComponent<ManagerScript>();
		Camera cam = NewCamera("Main Camera", new Vector3(0, 0, -10));
		// Both cameras start at the same point on the negative z side of the origin; the
		// background plane is placed at z 20, on the far side.
		Camera backgroundCam = NewCamera("Background Camera", new Vector3(0, 0, -10));
		GameObject plane = Obj("Background", null, typeof(Renderer), typeof(BackgroundPlaneScript));
		plane.transform.position = new Vector3(0, 0, 20);
		BackgroundPlaneScript background = plane.GetComponent<BackgroundPlaneScript>();
		background.textures = Blank("background", 3);
		// The material is made after the textures so it can start on the first of the three
		// blanks.
		plane.GetComponent<Renderer>().material = new Material { name = "background", mainTexture = background.textures[0] };

		Canvas hud = NewCanvas("HUD");
		Canvas pause = NewCanvas("Pause"), gameOver = NewCanvas("GameOver"), gameClear = NewCanvas("GameClear"), shield = NewCanvas("TapShield");
		UI_MainCameraScript uiCamera = Add<UI_MainCameraScript>("UI Camera", null);
		uiCamera.gameObject.AddComponent<Camera>();
		uiCamera.canvas = (RectTransform)hud.transform;
		UIScript ui = Add<UIScript>("UI", null);
		ui.xyrotate_textures = Blank("xyrotate", 2);
		ui.xymove_textures = Blank("xymove", 2);
		ui.zoom_textures = Blank("zoom", 2);
		ui.zrotate180_style = new GUIStyle();

		// Argument order fixes the indices: 0 to 8 are the digit names, 9 is marked, 10 unopened,
		// 11 is "11", 12 mine and 13 wrong mark, so materials[10] below is the unopened material.
		Material[] materials = Materials("0", "1", "2", "3", "4", "5", "6", "7", "8", "marked", "unopened", "11", "mine", "wrong mark");
		GameObject blocks = Obj("Blocks", null);
		CubeBoxScript cube = blocks.AddComponent<CubeBoxScript>();
		cube.group = blocks.transform;
		// light_block renders unopened on its root with bare faces; quad_block has no root
		// renderer and paints unopened on each of its six faces.
		cube.light_block = Block("light_block", materials[10], null).transform;
		cube.quad_block = Block("quad_block", null, materials[10]).transform;
		cube.cam = cam;
		cube.background_cam = backgroundCam;
		cube.background_plane = plane.transform;
		cube.materials = materials;
		// The transparent and selected sets have nine entries each, for names 0 to 8 only, unlike
		// the fourteen in materials.
		cube.transparent_materials = Materials("transparent 0", "transparent 1", "transparent 2", "transparent 3", "transparent 4", "transparent 5", "transparent 6", "transparent 7", "transparent 8");
		cube.selected_materials = Materials("selected 0", "selected 1", "selected 2", "selected 3", "selected 4", "selected 5", "selected 6", "selected 7", "selected 8");
		// Chained assignment: the cube and the manager get the same Text object, not two copies;
		// the same holds for the game-over canvas below.
		cube.timeText = manager.timeText = NewText("Time", hud.transform, "");
		cube.minesText = NewText("Mines", hud.transform, "");
		cube.mapInfoText = NewText("MapInfo", hud.transform, "");
		cube.gameOverCanvas = manager.gameOverCanvas = gameOver;
		// Builds the Pause button, gives it a child Text named Text reading Pause, and keeps that
		// child in manager.pauseButtonText.
		manager.pauseButtonText = NewText("Text", NewButton("Pause", hud.transform, manager.pause).transform, "Pause");
		manager.pauseCanvas = pause;
		manager.gameClearCanvas = gameClear;
		manager.tapShieldCanvas = shield;
		manager.blocks = blocks;
		// Retry and Title appear on several canvases as separate buttons with the same names under
		// different parents, all bound to the same manager methods.
		NewButton("Resume", pause.transform, manager.resume);
		NewButton("Retry", pause.transform, manager.retry);
		NewButton("Title", pause.transform, manager.goTitle);
		NewButton("Retry", gameOver.transform, manager.retry);
		NewButton("View", gameOver.transform, manager.viewMode);
		NewButton("Title", gameOver.transform, manager.goTitle);
		manager.clearTimeText = NewText("ClearTime", gameClear.transform, "");
		NewButton("Tweet", gameClear.transform, manager.tweet);
		NewButton("Retry", gameClear.transform, manager.retry);
		NewButton("Title", gameClear.transform, manager.goTitle);
	}

	// The short example of KGUI: controls placed by their styles, whose callbacks change the label on top.
	class KGUIExample : MonoBehaviour
	{
		/// <summary>
		/// Adapts a C# delegate to the ICallable that the KGUI event methods take. Call passes on
		/// only its first argument, cast to KGUI.GUIBase, and always returns null; an empty array
		/// or a first argument of another type throws.
		/// </summary>
		class Callback : ICallable
		{
			readonly Action<KGUI.GUIBase> action;

			public Callback(Action<KGUI.GUIBase> action) { this.action = action; }

			public object Call(object[] args)
			{
				action((KGUI.GUIBase)args[0]);
				return null;
			}
		}

		void Start()
		{
			KGUI gui = gameObject.AddComponent<KGUI>();
			// status is captured by every callback below, so each event overwrites this one label
			// or, for click, appends to it.
			KGUI.KLabel status = gui.Label("KGUI example", new Hash { { "left", "5%" }, { "top", "5%" }, { "width", "90%" }, { "height", "40px" }, { "color", "#3366CC" } });
			KGUI.KButton button = gui.Button("Press me", new Hash { { "top", "10%h" }, { "width", "50%w" }, { "height", "30dp" } });
			// holds is one local shared by the closures: mouseDown resets it to 0, hold
			// pre-increments it so the first held frame reads "held 1 frames", and click reads it
			// without changing it.
			int holds = 0;
			button.mouseDown(new Callback(g => { holds = 0; status.text = "mouse down"; }));
			button.hold(new Callback(g => status.text = "held " + ++holds + " frames"));
			button.mouseUp(new Callback(g => status.text = "mouse up"));
			button.click(new Callback(g => status.text += ", clicked after " + holds + " held frames"));
			gui.Toggle("Sound", new Hash { { "margin-top", "10px" } }).change(new Callback(g => status.text = "Sound " + g.value));
			gui.TextField("", new Hash { { "width", "300px" } }).change(new Callback(g => status.text = "typed " + g.value));
			gui.Box("a box, below the field", new Hash { { "margin-top", "20px" } });
			gui.HorizontalSlider(0, 10, new Hash { { "right", "95%" }, { "top", "80%" } }).change(new Callback(g => status.text = "slider " + g.value));
		}
	}

	static void KGUIScene()
	{
		// The scene is a single object; all of its controls are created later, in
		// KGUIExample.Start.
		Add<KGUIExample>("KGUI", null);
	}
}
