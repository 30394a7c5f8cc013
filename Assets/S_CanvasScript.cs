/*
 * Drives the settings screen. viewSettings copies the loaded settings into the toggles and input
 * fields. The change and end-edit handlers keep map size, mine rate and the derived block and mine
 * counts in step while the user edits. Preset difficulties take size and rate from
 * settingsManager.initialValues and lock both fields, while custom unlocks them and restores the
 * last custom pair saved. save writes every control to PlayerPrefs and returns to Title, and
 * cancel returns without writing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class S_CanvasScript : MonoBehaviour
{
	public Toggle difficultyCrazy;

	public Toggle difficultyHard;

	public Toggle difficultyNormal;

	public Toggle difficultyEasy;

	public Toggle difficultyCustom;

	public InputField mapSize;

	public InputField mineRate;

	public Toggle controlLongTapVibration;

	public InputField controlLongTap;

	public Toggle controlFlickSensitivitySharp;

	public Toggle controlFlickSensitivityNormal;

	public Toggle controlFlickSensitivityBlunt;

	public Text blocksText;

	public Text minesText;

	private SettingsScript settingsManager;

	public virtual void Start()
	{
		settingsManager = (SettingsScript)UnityEngine.Object.FindObjectOfType(typeof(SettingsScript));
		viewSettings();
	}

	/// <summary>
	/// Only fills the two fields, and callers run onChangeCustom afterwards to refresh the counts.
	/// </summary>
	public virtual void setMapData(int size, float rate)
	{
		mapSize.text = RuntimeServices.op_Addition(string.Empty, size);
		mineRate.text = RuntimeServices.op_Addition(string.Empty, rate);
	}

	/// <summary>
	/// Custom is checked first, an unknown difficulty falls back to easy, and an unknown flick
	/// sensitivity falls back to normal.
	/// </summary>
	public virtual void viewSettings()
	{
		settingsManager.loadSettings();
		Boo.Lang.Hash values = settingsManager.values;
		object difficulty = values["difficulty"];
		if (RuntimeServices.EqualityOperator(difficulty, settingsManager.DIFFICULTY_CUSTOM))
			difficultyCustom.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsManager.DIFFICULTY_EASY))
			difficultyEasy.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsManager.DIFFICULTY_NORMAL))
			difficultyNormal.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsManager.DIFFICULTY_HARD))
			difficultyHard.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsManager.DIFFICULTY_CRAZY))
			difficultyCrazy.isOn = true;
		else
			difficultyEasy.isOn = true;
		mapSize.text = RuntimeServices.op_Addition(string.Empty, values["map_size"]);
		mineRate.text = RuntimeServices.op_Addition(string.Empty, values["mine_rate"]);
		controlLongTapVibration.isOn = RuntimeServices.UnboxBoolean(values["control_long_tap_vibration"]);
		controlLongTap.text = RuntimeServices.op_Addition(string.Empty, values["control_long_tap"]);
		object flickSensitivity = values["control_flick_sensitivity"];
		if (RuntimeServices.EqualityOperator(flickSensitivity, settingsManager.FLICK_SENSITIVITY_SHARP))
			controlFlickSensitivitySharp.isOn = true;
		else if (RuntimeServices.EqualityOperator(flickSensitivity, settingsManager.FLICK_SENSITIVITY_NORMAL))
			controlFlickSensitivityNormal.isOn = true;
		else if (RuntimeServices.EqualityOperator(flickSensitivity, settingsManager.FLICK_SENSITIVITY_BLUNT))
			controlFlickSensitivityBlunt.isOn = true;
		else
			controlFlickSensitivityNormal.isOn = true;
	}

	public virtual void onChangeDifficulty()
	{
		// The -1 values act as markers: the fields are overwritten only if some branch below
		// supplies a positive size and rate.
		int size = -1;
		float rate = -1;
		if (difficultyCustom.isOn)
		{
			mapSize.interactable = true;
			mineRate.interactable = true;
			// The custom pair comes from its own keys, which save writes only under custom, so
			// switching to a preset and back restores the user's values; if the keys are missing,
			// the fields keep their text.
			if (PlayerPrefs.HasKey("custom_map_size"))
				size = PlayerPrefs.GetInt("custom_map_size");
			if (PlayerPrefs.HasKey("custom_mine_rate"))
				rate = PlayerPrefs.GetFloat("custom_mine_rate");
		}
		else
		{
			mapSize.interactable = false;
			mineRate.interactable = false;
		}
		Boo.Lang.Hash initialValues = settingsManager.initialValues;
		if (difficultyEasy.isOn)
		{
			size = RuntimeServices.UnboxInt32(initialValues["easy_map_size"]);
			rate = RuntimeServices.UnboxSingle(initialValues["easy_mine_rate"]);
		}
		if (difficultyNormal.isOn)
		{
			size = RuntimeServices.UnboxInt32(initialValues["normal_map_size"]);
			rate = RuntimeServices.UnboxSingle(initialValues["normal_mine_rate"]);
		}
		if (difficultyHard.isOn)
		{
			size = RuntimeServices.UnboxInt32(initialValues["hard_map_size"]);
			rate = RuntimeServices.UnboxSingle(initialValues["hard_mine_rate"]);
		}
		if (difficultyCrazy.isOn)
		{
			size = RuntimeServices.UnboxInt32(initialValues["crazy_map_size"]);
			rate = RuntimeServices.UnboxSingle(initialValues["crazy_mine_rate"]);
		}
		// Both size and rate must be positive, so custom without stored values leaves the fields
		// and counts as they are.
		if (size > 0 && !(rate <= 0))
		{
			setMapData(size, rate);
			onChangeCustom();
		}
	}

	/// <summary>
	/// Counts blocks as size cubed and mines as rounded blocks times rate percent, so size 10 and
	/// rate 15 give 1000 blocks and 150 mines, and an empty field counts as 0.
	/// </summary>
	public virtual void onChangeCustom()
	{
		int blocks = default(int);
		if (mapSize.text.Length > 0)
			blocks = (int)Mathf.Pow(UnityBuiltins.parseInt(mapSize.text), 3f);
		else
			blocks = 0;
		int mines = default(int);
		float rate = default(float);
		if (mineRate.text.Length > 0)
		{
			rate = UnityBuiltins.parseFloat(mineRate.text) / 100f;
			mines = (int)Mathf.Round(blocks * rate);
		}
		else
			mines = 0;
		blocksText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", blocks), " blocks)");
		minesText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("(", mines), " mines)");
	}

	public virtual void onEndeditCustom()
	{
		// Empty fields count as 0, so an empty size is raised to "2" below.
		int size = ((mapSize.text.Length <= 0) ? 0 : UnityBuiltins.parseInt(mapSize.text));
		float rate = ((mineRate.text.Length <= 0) ? 0.0f : UnityBuiltins.parseFloat(mineRate.text));
		// Size is clamped up to at least 2 and rate down to at most 99, with no lower bound on
		// rate, and then the counts are refreshed.
		if (size < 2)
			mapSize.text = "2";
		if (!(rate <= 99f))
			mineRate.text = "99";
		onChangeCustom();
	}

	/// <summary>
	/// These three handlers leave their controls alone, so their values take effect only when save
	/// reads them.
	/// </summary>
	public virtual void onChangeControlLongTapVibration()
	{
	}

	public virtual void onChangeControlLongTap()
	{
	}

	public virtual void onChangeControlFlickSensitivity()
	{
	}

	public virtual void save()
	{
		// If no toggle is on, difficulty is saved as 0, and if several are on, the last check
		// wins; flickSensitivity below works the same way.
		int difficulty = default(int);
		if (difficultyCustom.isOn)
			difficulty = settingsManager.DIFFICULTY_CUSTOM;
		if (difficultyEasy.isOn)
			difficulty = settingsManager.DIFFICULTY_EASY;
		if (difficultyNormal.isOn)
			difficulty = settingsManager.DIFFICULTY_NORMAL;
		if (difficultyHard.isOn)
			difficulty = settingsManager.DIFFICULTY_HARD;
		if (difficultyCrazy.isOn)
			difficulty = settingsManager.DIFFICULTY_CRAZY;
		// Parses the field text directly, so the values saved are whatever the fields hold after
		// the clamping in onEndeditCustom.
		int size = UnityBuiltins.parseInt(mapSize.text);
		float rate = UnityBuiltins.parseFloat(mineRate.text);
		bool longTapVibration = controlLongTapVibration.isOn;
		int longTap = UnityBuiltins.parseInt(controlLongTap.text);
		int flickSensitivity = default(int);
		if (controlFlickSensitivitySharp.isOn)
			flickSensitivity = settingsManager.FLICK_SENSITIVITY_SHARP;
		if (controlFlickSensitivityNormal.isOn)
			flickSensitivity = settingsManager.FLICK_SENSITIVITY_NORMAL;
		if (controlFlickSensitivityBlunt.isOn)
			flickSensitivity = settingsManager.FLICK_SENSITIVITY_BLUNT;
		PlayerPrefs.SetInt("difficulty", difficulty);
		PlayerPrefs.SetInt("map_size", size);
		PlayerPrefs.SetFloat("mine_rate", rate);
		if (difficultyCustom.isOn)
		{
			PlayerPrefs.SetInt("custom_map_size", size);
			PlayerPrefs.SetFloat("custom_mine_rate", rate);
		}
		// PlayerPrefs has no boolean type, so vibration is stored as 1 for on and 0 for off.
		PlayerPrefs.SetInt("control_long_tap_vibration", (!longTapVibration) ? 0 : 1);
		PlayerPrefs.SetInt("control_long_tap", longTap);
		PlayerPrefs.SetInt("control_flick_sensitivity", flickSensitivity);
		// Writes the preferences to disk before the scene change.
		PlayerPrefs.Save();
		Application.LoadLevel("Title");
	}

	public virtual void cancel()
	{
		Application.LoadLevel("Title");
	}

	public virtual void Main()
	{
	}
}
