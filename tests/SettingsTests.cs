/*
 * Checks how SettingsScript reads saved preferences into its values, and how the Settings scene
 * shows, edits, saves and discards them. Missing keys fall back to the Easy defaults or to the
 * saved difficulty's preset, while the custom difficulty keeps its own size and rate, clamped to
 * 2..99. In the scene, a preset difficulty fills and locks the size and rate fields, and the block
 * and mine counts follow the size cubed and the rate as a percentage.
 */
using Boo.Lang;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Calls loadSettings on the scene's SettingsScript and returns its values table, keyed by
	/// preference name.
	/// </summary>
	static Hash Load(params object[] prefs)
	{
		new Game("Ranking", prefs);
		SettingsScript settings = (SettingsScript)Object.FindObjectOfType(typeof(SettingsScript));
		settings.loadSettings();
		return settings.values;
	}

	[Fact]
	public void WithNothingSavedTheDefaultsAreEasy()
	{
		Hash v = Load();
		Assert.Equal(new object[] { 1, 5, 12f, true, 200, 1 }, new[] { v["difficulty"], v["map_size"], v["mine_rate"], v["control_long_tap_vibration"], v["control_long_tap"], v["control_flick_sensitivity"] });
	}

	[Fact]
	public void ASavedDifficultyWithoutASizeTakesItsPreset()
	{
		Hash v = Load("difficulty", 4);
		Assert.Equal(new object[] { 4, 12, 20f }, new[] { v["difficulty"], v["map_size"], v["mine_rate"] });
	}

	[Fact]
	public void SavedValuesAreRead()
	{
		Hash v = Load("difficulty", 2, "map_size", 9, "mine_rate", 17.5f, "control_long_tap_vibration", 0, "control_long_tap", 350, "control_flick_sensitivity", 2);
		Assert.Equal(new object[] { 2, 9, 17.5f, false, 350, 2 }, new[] { v["difficulty"], v["map_size"], v["mine_rate"], v["control_long_tap_vibration"], v["control_long_tap"], v["control_flick_sensitivity"] });
	}

	[Fact]
	public void CustomTakesItsOwnValuesClampedBelow2AndAbove99()
	{
		// With difficulty 0 the custom_ keys win over map_size and mine_rate, and 1 and 150 are
		// clamped to 2 and 99; without them the plain keys are used.
		Hash v = Load("difficulty", 0, "custom_map_size", 1, "custom_mine_rate", 150f, "map_size", 9, "mine_rate", 30f);
		Assert.Equal(new object[] { 2, 99f }, new[] { v["map_size"], v["mine_rate"] });
		v = Load("difficulty", 0, "map_size", 9, "mine_rate", 30f);
		Assert.Equal(new object[] { 9, 30f }, new[] { v["map_size"], v["mine_rate"] });
	}

	[Fact]
	public void SettingsShowTheSavedValuesInJapaneseAndADifficultyFillsItsSizeAndRate()
	{
		Game g = new Game("Settings", "difficulty", 3, "map_size", 10, "mine_rate", 20f, "control_long_tap", 300);
		string shown = g.Run("show");
		Assert.Contains("Toggle DifficultyHard on\n    Text Label \"難しい\"", shown.Replace("\r", ""));
		Assert.Contains("Text MapSizeLabel \"1辺の長さ: \"", shown);
		Assert.Contains("InputField MapSize \"10\" (not interactable)", shown);
		Assert.Contains("InputField LongTap \"300\"", shown);
		// Hard with size 10 and rate 20 gives 10³ = 1000 blocks, and 20% of them is 200 mines.
		Assert.Contains("Text MinesText \"(200 mines)\"", shown);
		// The expected field of view is derived from the map size 10 and compared to three decimal
		// places.
		Assert.Equal(Mathf.Atan2(360, 10) * Mathf.Rad2Deg * 2 * 1280 / 720, GameObject.Find("Main Camera").GetComponent<Camera>().fieldOfView, 3);
		Assert.Equal("MapSize is not interactable", g.Run("type MapSize 3").Trim());
		g.Run("toggle DifficultyNormal");
		Assert.Equal("Toggle DifficultyHard off", g.Shown("Toggle DifficultyHard"));
		Assert.Equal("InputField MapSize \"8\" (not interactable)", g.Shown("InputField MapSize"));
		Assert.Equal("InputField MineRate \"16\" (not interactable)", g.Shown("InputField MineRate"));
		// Normal fills in size 8 and rate 16: 8³ = 512 blocks, and 512 × 0.16 = 81.92 is shown
		// rounded as 82 mines.
		Assert.Equal("Text BlocksText \"(512 blocks)\"", g.Shown("Text BlocksText"));
		Assert.Equal("Text MinesText \"(82 mines)\"", g.Shown("Text MinesText"));
	}

	[Fact]
	public void CustomUnlocksTheFieldsRestoresItsValuesAndClampsAtTheEndOfAnEdit()
	{
		Game g = new Game("Settings", "custom_map_size", 7, "custom_mine_rate", 30f);
		g.Run("toggle DifficultyCustom");
		Assert.Equal("InputField MapSize \"7\"", g.Shown("InputField MapSize"));
		// 7³ = 343 blocks at 30% is 102.9, shown as 103 mines.
		Assert.Equal("Text MinesText \"(103 mines)\"", g.Shown("Text MinesText"));
		g.Run("type MapSize 1", "type MineRate 150");
		Assert.Equal("InputField MapSize \"2\"", g.Shown("InputField MapSize"));
		Assert.Equal("InputField MineRate \"99\"", g.Shown("InputField MineRate"));
		Assert.Equal("Text BlocksText \"(8 blocks)\"", g.Shown("Text BlocksText"));
		// Size 4 gives 4³ = 64 blocks, and an empty MineRate counts as zero mines.
		g.Run("type MapSize 4", "type MineRate");
		Assert.Equal("Text BlocksText \"(64 blocks)\"", g.Shown("Text BlocksText"));
		Assert.Equal("Text MinesText \"(0 mines)\"", g.Shown("Text MinesText"));
		// Clearing MapSize clamps it up to the minimum of 2 once the edit ends.
		g.Run("type MapSize");
		Assert.Equal("InputField MapSize \"2\"", g.Shown("InputField MapSize"));
	}

	[Fact]
	public void SaveStoresEverySettingAndReturnsToTitleAndCancelStoresNothing()
	{
		Game g = new Game("Settings");
		g.Run("toggle DifficultyCustom", "type MapSize 6", "type MineRate 25", "toggle LongTapVibration", "type LongTap 400", "toggle FlickSharp");
		Assert.Contains("scene Title", g.Run("press Save"));
		// Custom is stored as difficulty 0, with its size and rate saved both as the current and
		// the custom_ values; the vibration toggled off stores 0, and FlickSharp stores
		// sensitivity 0.
		Assert.Equal(new object[] { 0, 6, 25f, 6, 25f, 0, 400, 0 }, new object[] {
			PlayerPrefs.GetInt("difficulty"), PlayerPrefs.GetInt("map_size"), PlayerPrefs.GetFloat("mine_rate"),
			PlayerPrefs.GetInt("custom_map_size"), PlayerPrefs.GetFloat("custom_mine_rate"),
			PlayerPrefs.GetInt("control_long_tap_vibration"), PlayerPrefs.GetInt("control_long_tap"), PlayerPrefs.GetInt("control_flick_sensitivity") });
		g.Run("press Settings", "toggle DifficultyCrazy", "toggle FlickBlunt");
		// Cancel leaves the saved difficulty 0 in place, and reopening Settings shows the choices
		// saved earlier.
		Assert.Contains("scene Title", g.Run("press Cancel"));
		Assert.Equal(0, PlayerPrefs.GetInt("difficulty"));
		g.Run("press Settings");
		Assert.Equal("Toggle DifficultyCustom on", g.Shown("Toggle DifficultyCustom"));
		Assert.Equal("Toggle FlickSharp on", g.Shown("Toggle FlickSharp"));
		Assert.Equal("Toggle LongTapVibration off", g.Shown("Toggle LongTapVibration"));
	}
}
