/*
 * Plays the Main scene through Game and checks the game's rules from outside: face counts, empty
 * areas opening on their own, marking, destroying, winning and losing, the ranking, pause, sharing
 * and camera control. Boards are random, so Board keeps making new games until the first moves
 * leave one the test can use. The tests read cube.map as 1 for a mine, 0 for an unopened safe
 * block, 2 for an open number and -1 for an opened or destroyed cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests
{
	// Mines around a block on a plane: 0 = XY (Front, Back), 1 = XZ (Top, Bottom), 2 = YZ (Right, Left).
	static int Count(int[,,] map, int[] p, int plane)
	{
		// Counts mines among the 8 cells around p with one axis held fixed, skipping cells off the
		// board; for plane 1 the offset is {i, 0, j}, so y stays.
		int n = map.GetLength(0), count = 0;
		for (int i = -1; i <= 1; i++)
			for (int j = -1; j <= 1; j++)
			{
				int[] d = plane == 0 ? new[] { i, j, 0 } : plane == 1 ? new[] { i, 0, j } : new[] { 0, i, j };
				int x = p[0] + d[0], y = p[1] + d[1], z = p[2] + d[2];
				if ((i != 0 || j != 0) && Math.Min(x, Math.Min(y, z)) >= 0 && Math.Max(x, Math.Max(y, z)) < n && map[x, y, z] == 1)
					count++;
			}
		return count;
	}

	static string Faces(int[,,] map, int[] p, string prefix)
	{
		// Builds the expected face text, where opposite faces share a plane's count: prefix
		// "transparent " gives "Top=transparent 3".
		return string.Format("Top={0}{1} Bottom={0}{1} Right={0}{2} Left={0}{2} Front={0}{3} Back={0}{3}", prefix, Count(map, p, 1), Count(map, p, 2), Count(map, p, 0));
	}

	static int[] Position(string blockLine)
	{
		// "1,1,0 NumberBlock …" gives {1, 1, 0}.
		return Array.ConvertAll(blockLine.Split(' ')[0].Split(','), int.Parse);
	}

	// A new board of the saved settings until the first moves leave it as the test needs.
	static Game Board(Func<Game, bool> ready, params object[] prefs)
	{
		// The ready check plays its moves on the fresh game; Run never returns null, so its "!=
		// null" terms only put commands in sequence. After 50 boards that are not ready, it
		// throws.
		for (int i = 0; i < 50; i++)
		{
			Game g = new Game("Main", prefs);
			if (ready(g))
				return g;
		}
		throw new Exception("no board was ready");
	}

	static List<int[]> Front(Game g, int status, string tag)
	{
		List<int[]> found = new List<int[]>();
		// Looks only at the front layer (z = 0).
		int n = g.cube.map.GetLength(0);
		for (int x = 0; x < n; x++)
			for (int y = 0; y < n; y++)
				if (g.At(x, y, 0) == status && (tag == null || g.Tag(x, y, 0) == tag))
					found.Add(new[] { x, y, 0 });
		return found;
	}

	// 3x3x3 with 30% mines: the centre of the front opened as a number.
	static Game CentreNumber(Func<Game, bool> ready)
	{
		// The wait gives any opening 30 frames to finish before the centre's tag is read.
		return Board(g => g.Do("click", 1, 1, 0) != null && g.Run("wait 1") != null && g.Tag(1, 1, 0) == "NumberBlock" && ready(g),
			"difficulty", 0, "custom_map_size", 3, "custom_mine_rate", 30f);
	}

	// 2x2x2 with its one mine marked and destroyed, saved as Easy; the mine is reached by opening the block before it
	// and destroying that one if it stands.
	static Game Cleared(params object[] prefs)
	{
		Game g = new Game("Main", new object[] { "difficulty", 1, "map_size", 2, "mine_rate", 12f }.Concat(prefs).ToArray());
		g.Do("click", 0, 0, 0);
		g.Run("wait 1");
		int[] m = null;
		// Reads i as x = i%2, y = i/2%2, z = i/4, so i = 6 is (0, 1, 1); if several cells hold a
		// mine, the last one is kept.
		for (int i = 0; i < 8; i++)
			if (g.At(i % 2, i / 2 % 2, i / 4) == 1)
				m = new[] { i % 2, i / 2 % 2, i / 4 };
		// A mine on the back layer sits behind the front block at the same x and y, so that block
		// is opened and then right-clicked away. The wait lets it go before the mine is marked and
		// then clicked.
		if (m[2] == 1 && g.Tag(m[0], m[1], 0) == "UnopenedBlock")
			g.Do("click", m[0], m[1], 0);
		if (m[2] == 1 && g.Tag(m[0], m[1], 0) == "NumberBlock")
			g.Do("rclick", m[0], m[1], 0);
		g.Run("wait 1");
		g.Do("rclick", m[0], m[1], m[2]);
		g.Do("click", m[0], m[1], m[2]);
		return g;
	}

	[Fact]
	public void TheBoardHasTheSavedSizeAndTheFirstBlockOpenedIsNeverAMineAndStartsTheTimer()
	{
		Game g = new Game("Main", "difficulty", 2, "map_size", 4, "mine_rate", 25f);
		// A 4x4x4 board has 64 blocks, and 25% of 64 is the 16 mines shown.
		Assert.Equal(64, g.Blocks().Count);
		Assert.Equal("Text Mines \"16\"", g.Shown("Text Mines"));
		Assert.Equal("Text MapInfo \"4x4x4 (25%)\"", g.Shown("Text MapInfo"));
		Assert.Equal("Text Time \"---\"", g.Shown("Text Time"));
		// Atan2(360, 0) is 90 degrees, so the expected field of view is 90 × 2 × 1280 / 720 = 320.
		Assert.Equal(Mathf.Atan2(360, 0) * Mathf.Rad2Deg * 2 * 1280 / 720, GameObject.Find("UI Camera").GetComponent<Camera>().fieldOfView, 3);
		g = new Game("Main", "difficulty", 2, "map_size", 2, "mine_rate", 99f);
		// At 99%, seven of the eight cells are mines; the first block opened stays safe.
		Assert.Equal("Text Mines \"7\"", g.Shown("Text Mines"));
		g.Do("click", 1, 1, 0);
		// In a 2x2 plane every cell has 3 neighbours, and all of them are mines here, so every
		// face shows 3.
		Assert.Contains("1,1,0 NumberBlock Top=3 Bottom=3 Right=3 Left=3 Front=3 Back=3 ", g.Blocks()["1,1,0"]);
		Assert.Equal(7, g.cube.map.Cast<int>().Count(v => v == 1));
		g.Run("wait 2");
		// The first opening started the timer, so two seconds of frames later it reads 2.
		Assert.Equal(2, g.Number("Text Time"));
	}

	[Fact]
	public void NumberBlocksShowTheirCountsOnEachPlaneAndEmptyAreasOpenOnTheirOwn()
	{
		// Ready only if the opening at the corner spread, leaving more than one cell at -1.
		Game g = Board(b => b.Do("click", 0, 0, 0) != null && b.Run("wait 3") != null && b.cube.map.Cast<int>().Count(v => v == -1) > 1);
		int[,,] map = g.cube.map;
		Dictionary<string, string> blocks = g.Blocks();
		foreach (string line in blocks.Values.Where(l => l.Contains(" NumberBlock ")))
			Assert.Contains(Faces(map, Position(line), ""), line);
		// 125 cells means the default board is 5x5x5.
		for (int i = 0; i < 125; i++)
		{
			int[] p = { i % 5, i / 5 % 5, i / 25 };
			if (map[p[0], p[1], p[2]] != -1)
				continue;
			Assert.False(blocks.ContainsKey(string.Join(",", p)));
			for (int j = 0; j < 27; j++)
			{
				int x = p[0] + j % 3 - 1, y = p[1] + j / 3 % 3 - 1, z = p[2] + j / 9 - 1;
				// Offsets with a sum of 3 are the 8 corner cells, so this keeps the 6 face
				// neighbours and 12 edge neighbours; none of them that is not a mine may still be
				// unopened (0).
				if (Math.Abs(x - p[0]) + Math.Abs(y - p[1]) + Math.Abs(z - p[2]) < 3 && Math.Min(x, Math.Min(y, z)) >= 0 && Math.Max(x, Math.Max(y, z)) < 5 && map[x, y, z] != 1)
					Assert.NotEqual(0, map[x, y, z]);
			}
		}
	}

	[Fact]
	public void RightClickAndLongTapMarkAndUnmarkWithTheMinesCounterAndVibration()
	{
		Game g = new Game("Main", "difficulty", 2, "map_size", 2, "mine_rate", 99f);
		g.Do("rclick", 0, 0, 0);
		Assert.Contains("0,0,0 MarkedBlock marked ", g.Blocks()["0,0,0"]);
		Assert.Equal("Text Mines \"6\"", g.Shown("Text Mines"));
		g.Do("rclick", 0, 0, 0);
		Assert.Contains("0,0,0 UnopenedBlock unopened ", g.Blocks()["0,0,0"]);
		Assert.Equal("Text Mines \"7\"", g.Shown("Text Mines"));
		g.Do("click", 1, 1, 0);
		string p = g.Point(0, 0, 0);
		// Holding for 0.3 s (9 frames) marks the block and vibrates; the next same hold unmarks
		// it.
		Assert.Contains("vibrate 25 ms", g.Run("touch began " + p, "wait 0.3", "touch ended " + p));
		Assert.Equal("MarkedBlock", g.Tag(0, 0, 0));
		g.Run("touch began " + p, "wait 0.3", "touch ended " + p);
		Assert.Equal("UnopenedBlock", g.Tag(0, 0, 0));
		// With a long-tap setting of 600, a 0.3 s hold does not mark yet, while 0.3 s plus 0.4 s
		// does, and no vibration is printed.
		g = new Game("Main", "difficulty", 2, "map_size", 2, "mine_rate", 99f, "control_long_tap_vibration", 0, "control_long_tap", 600);
		g.Do("click", 1, 1, 0);
		g.Run("touch began " + p, "wait 0.3");
		Assert.Equal("UnopenedBlock", g.Tag(0, 0, 0));
		Assert.DoesNotContain("vibrate", g.Run("wait 0.4", "touch ended " + p));
		Assert.Equal("MarkedBlock", g.Tag(0, 0, 0));
		Assert.Equal("Text Mines \"6\"", g.Shown("Text Mines"));
	}

	[Fact]
	public void DestroyingTheLastMarkedMineClearsTheGameWithItsRankAndTheTimeEntersTheRanking()
	{
		Game g = Cleared();
		Assert.Equal("Canvas GameClear on", g.Shown("Canvas GameClear"));
		string shown = g.Shown("Text ClearTime");
		// A first clear ranks "1st!!" with a time under ten seconds.
		Assert.Matches("^Text ClearTime \"1st!! 0:0[0-9]\"$", shown);
		// The wait lets the TapShield go before the buttons are pressed.
		g.Run("wait 1", "press Title", "press Ranking");
		// The last five characters are the clear time and its closing quote; empty slots show
		// 100:00.
		Assert.Equal("Text Score1 \"1st " + shown.Substring(shown.Length - 5), g.Shown("Text Score1"));
		Assert.Equal("Text Score2 \"2nd 100:00\"", g.Shown("Text Score2"));
	}

	[Theory]
	[InlineData("1;6000;6000;6000;6000;6000;6000;6000;6000;6000;", "2nd! 0:0", "1;")]
	[InlineData("1;1;6000;6000;6000;6000;6000;6000;6000;6000;", "3rd! 0:0", "1;1;")]
	[InlineData("1;1;1;1;1;1;6000;6000;6000;6000;", "7th 0:0", "1;1;1;1;1;1;")]
	[InlineData("1;1;1;1;1;1;1;1;1;1;", "0:0", "1;1;1;1;1;1;1;1;1;1;")]
	public void TheClearTimeShowsItsRankAndOnlyARankedTimeIsSaved(string scores, string shown, string kept)
	{
		// score_1 holds ten times separated by semicolons, and the rank is one more than the
		// number of 1-second times before it: six of them give "7th". With ten, the time goes
		// unranked and the list stays as it was; otherwise the last entry drops out, so there are
		// still ten.
		Game g = Cleared("score_1", scores);
		Assert.StartsWith("Text ClearTime \"" + shown, g.Shown("Text ClearTime"));
		Assert.StartsWith(kept, PlayerPrefs.GetString("score_1"));
		Assert.Equal(10, PlayerPrefs.GetString("score_1").Split(';', StringSplitOptions.RemoveEmptyEntries).Length);
	}

	[Fact]
	public void OpeningAMineEndsTheGameThenViewShowsTheBoardAndRetryOrTitleLeave()
	{
		Game g = CentreNumber(b => Front(b, 1, null).Count > 0);
		int[] m = Front(g, 1, null)[0];
		g.Do("click", m[0], m[1], m[2]);
		Assert.Equal("Canvas GameOver on", g.Shown("Canvas GameOver"));
		Assert.Contains(" TargetBlock mine ", g.Blocks()[string.Join(",", m)]);
		// At first the shield blocks View; after one second View hides the GameOver canvas and
		// shows the board.
		Assert.Equal("View is behind TapShield", g.Run("press View").Trim());
		g.Run("wait 1", "press View");
		Assert.Equal("Canvas GameOver off", g.Shown("Canvas GameOver"));
		Assert.Equal("Text Text \"Retry\"", g.Shown("Text Text"));
		Assert.Contains(Faces(g.cube.map, new[] { 1, 1, 0 }, "transparent "), g.Blocks()["1,1,0"]);
		// After the game ends, the Pause button reads Retry and reloads Main with every block
		// unopened.
		Assert.Contains("scene Main", g.Run("press Pause"));
		Assert.All(g.Blocks().Values, line => Assert.Contains(" UnopenedBlock ", line));
		// In the new game, Pause then Title leaves for the Title scene.
		Assert.Contains("scene Title", g.Run("press Pause", "press Title"));
	}

	[Fact]
	public void DoubleTappingAWrongMarkEndsTheGame()
	{
		Game g = CentreNumber(b => Front(b, 0, "UnopenedBlock").Count > 0);
		int[] s = Front(g, 0, "UnopenedBlock")[0];
		g.Do("rclick", s[0], s[1], s[2]);
		// Each Tap takes two frames, so the second one begins within 0.5 s and 50 px of the first
		// and counts as a double tap.
		g.Tap(s[0], s[1], s[2]);
		Assert.Equal("Canvas GameOver off", g.Shown("Canvas GameOver"));
		g.Tap(s[0], s[1], s[2]);
		Assert.Contains(" MarkedBlock wrong mark ", g.Blocks()[string.Join(",", s)]);
		Assert.Equal("Canvas GameOver on", g.Shown("Canvas GameOver"));
	}

	[Fact]
	public void ClickingOrTappingANumberBlockWithItsMinesMarkedOpensAroundIt()
	{
		foreach (string action in new[] { "click", "tap" })
		{
			Game g = CentreNumber(b => Front(b, 0, "UnopenedBlock").Count > 0);
			List<int[]> safe = Front(g, 0, "UnopenedBlock");
			// Marks every front-layer mine before the centre number is clicked or tapped.
			foreach (int[] m in Front(g, 1, null))
				g.Do("rclick", m[0], m[1], m[2]);
			if (action == "click")
				g.Do("click", 1, 1, 0);
			else
				g.Tap(1, 1, 0);
			g.Run("wait 1");
			foreach (int[] s in safe)
				Assert.NotEqual("UnopenedBlock", g.Tag(s[0], s[1], s[2]));
		}
	}

	[Fact]
	public void ANumberBlockIsDestroyedByRightClickOrDoubleTapAndSelectedByLongTap()
	{
		Game g = Board(b => b.Do("click", 2, 2, 0) != null && b.Run("wait 2") != null && Front(b, 2, "NumberBlock").Count >= 3);
		List<int[]> n = Front(g, 2, "NumberBlock");
		// Two right clicks destroy one number block and two taps destroy another; their cells turn
		// -1 at once, and their blocks are gone after the wait.
		g.Do("rclick", n[0][0], n[0][1], 0);
		g.Do("rclick", n[0][0], n[0][1], 0);
		g.Tap(n[1][0], n[1][1], 0);
		g.Tap(n[1][0], n[1][1], 0);
		Assert.Equal(new[] { -1, -1 }, new[] { g.At(n[0][0], n[0][1], 0), g.At(n[1][0], n[1][1], 0) });
		g.Run("wait 1");
		Assert.Equal(new string[] { null, null }, new[] { g.Tag(n[0][0], n[0][1], 0), g.Tag(n[1][0], n[1][1], 0) });
		Assert.Equal(30, Application.targetFrameRate);
		string p = g.Point(n[2][0], n[2][1], 0), name = n[2][0] + "," + n[2][1] + ",0";
		// A long tap selects a number block, which shows "selected " faces, and a second one
		// deselects it.
		Assert.Contains("vibrate 25 ms", g.Run("touch began " + p, "wait 0.3", "touch ended " + p));
		Assert.Contains(" SelectedNumberBlock " + Faces(g.cube.map, n[2], "selected "), g.Blocks()[name]);
		g.Run("touch began " + p, "wait 0.3", "touch ended " + p);
		Assert.Contains(" NumberBlock " + Faces(g.cube.map, n[2], ""), g.Blocks()[name]);
	}

	[Fact]
	public void PauseHidesTheBoardAndTheTimerLeavesThePauseOut()
	{
		Game g = new Game("Main");
		g.Do("click", 2, 2, 0);
		// Two seconds of play, three paused and one more after Resume must read 3, so the paused
		// time is not counted.
		g.Run("wait 2", "press Pause", "wait 3");
		Assert.Equal("Canvas Pause on", g.Shown("Canvas Pause"));
		// While paused, blocks finds no Blocks object.
		Assert.Equal("no blocks", g.Run("blocks").Trim());
		g.Run("press Resume", "wait 1");
		Assert.Equal(3, g.Number("Text Time"));
	}

	[Fact]
	public void TweetSharesTheClearTimeAndTheDifficulty()
	{
		Game g = Cleared();
		string shown = g.Shown("Text ClearTime");
		// The five characters taken are the time and its closing quote, e.g. "0:05\""; only the
		// four of the time are kept, and ":" is escaped to %3A as the URL encoding does, with
		// spaces as +.
		string time = shown.Substring(shown.Length - 5, 4).Replace(":", "%3A");
		Assert.Contains("open http://twitter.com/intent/tweet?text=GAME+CLEAR+!!+Score%3A+" + time + "%2C+Easy+%23DigMines3D+", g.Run("wait 1", "press Tweet"));
	}

	[Fact]
	public void DragRotatesMovesOrZoomsAsTheModeButtonsChooseAndARotationFlings()
	{
		Game g = new Game("Main");
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		string p = g.Point(0, 0, 0);
		g.Run("touch began 360 200", "touch moved 360 230", "touch moved 360 260");
		// Each Point call runs a frame, so the cube keeps moving during the drag and, after
		// release, over the next frames as it flings.
		Assert.NotEqual(p, p = g.Point(0, 0, 0));
		g.Run("touch ended 360 260");
		Assert.NotEqual(p, p = g.Point(0, 0, 0));
		Assert.NotEqual(p, g.Point(0, 0, 0));
		// The button at (288, 1204) switches the mode to xymove, so a drag of 80 px moves the
		// camera to x = -0.4.
		g.Run("wait 3", "click 288 1204");
		Assert.Contains("GUI Button (234, 1150.4, 108, 108) \"xymove 1\"", g.Run("show"));
		p = g.Point(0, 0, 0);
		g.Run("touch began 360 200", "touch moved 400 200", "touch moved 440 200", "touch ended 440 200", "wait 1");
		Assert.Equal(new Vector3(-0.4f, 0, -10).ToString(), cam.transform.position.ToString());
		float fov = cam.fieldOfView;
		// The button at (432, 1204) switches to zoom, and the 100 px drag lowers the field of view
		// by 3.
		g.Run("click 432 1204", "touch began 360 200", "touch moved 360 240", "touch moved 360 300", "touch ended 360 300");
		Assert.Equal(fov - 3, cam.fieldOfView, 3);
		g = new Game("Main");
		g.Run("touch began 300 600", "touch moved 340 640", "touch moved 380 680", "touch ended 380 680");
		Assert.NotEqual(g.Point(0, 0, 0), g.Point(0, 0, 0));
	}

	[Fact]
	public void TwoFingersRotateAndPinchTheRotate180ButtonTurnsTheCubeWhileHeldAndTheBackgroundChanges()
	{
		Game g = new Game("Main");
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		string p = g.Point(0, 0, 0);
		float fov = cam.fieldOfView;
		// The fingers spread apart while turning, which rotates the cube and zooms in by more than
		// 5.
		g.Run("touch began 260 500 460 500", "touch moved 260 480 460 520", "touch moved 250 450 470 550", "touch moved 240 400 480 600", "touch ended 240 400 480 600");
		Assert.NotEqual(p, g.Point(0, 0, 0));
		Assert.True(cam.fieldOfView < fov - 5);
		g = new Game("Main");
		g.Run("touch began 370 400 350 900", "touch moved 350 400 370 900", "touch moved 340 400 380 900");
		p = g.Point(0, 0, 0);
		g.Run("touch ended 340 400 380 900");
		g = new Game("Main");
		// The same turn with the fingers listed the other way round turns the line between them by
		// 180 degrees, and the result must match.
		g.Run("touch began 350 900 370 400", "touch moved 370 900 350 400", "touch moved 380 900 340 400");
		string acrossTheSeam = g.Point(0, 0, 0);
		g.Run("touch ended 380 900 340 400");
		Assert.Equal(p, acrossTheSeam);
		g = new Game("Main");
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		// Two fingers dragged 200 px to the right move the camera to x = -2.
		g.Run("touch began 300 600 500 600", "touch moved 400 600 600 600", "touch moved 500 600 700 600", "touch ended 500 600 700 600");
		Assert.Equal(new Vector3(-2, 0, -10).ToString(), cam.transform.position.ToString());
		g = new Game("Main");
		// Holding the button at (576, 1204) for a second turns the cube until (0, 0, 0) is below
		// and to the right.
		g.Run("down 576 1204", "wait 1", "up");
		string[] xy = g.Point(0, 0, 0).Split(' ');
		Assert.True(int.Parse(xy[0]) > 500 && int.Parse(xy[1]) > 800, g.Point(0, 0, 0));
		// The corner button changes the background texture.
		g.Run("click 36 36");
		Assert.Equal("Renderer Background texture \"background 1\"", g.Shown("Renderer Background"));
	}

	[Fact]
	public void TheDragThresholdFollowsTheFlickSensitivity()
	{
		foreach (int sensitivity in new[] { 0, 1 })
		{
			Game g = new Game("Main", "control_flick_sensitivity", sensitivity);
			string p = g.Point(0, 0, 0);
			// A 20 px drag turns the cube only at sensitivity 0.
			g.Run("touch began 360 200", "touch moved 360 210", "touch moved 360 220", "touch ended 360 220");
			Assert.Equal(sensitivity == 0, p != g.Point(0, 0, 0));
		}
	}
}
