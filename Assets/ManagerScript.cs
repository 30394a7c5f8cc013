/*
 * Runs the play state of a game round, where play_status goes from playing to paused and back, or
 * to ended on a clear or a game over, and timer_status follows it. Start hides the four overlay
 * canvases and looks up the cube box, settings and score components in the scene. It also loads
 * the settings, which gameClear and tweet need because both read
 * settingsScript.values["difficulty"]. The whole-second count shown in timeText is parsed back
 * into minutes and seconds to build the clear text, the ranking and the share message. Ending a
 * round raises a tap shield canvas, which Update hides once its deadline passes, and retry or
 * goTitle leave by loading another scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class ManagerScript : MonoBehaviour
{
	/// <summary>
	/// The constructor sets the three play statuses to 1, 2 and 3, and play_status always holds one
	/// of them.
	/// </summary>
	public readonly int PLAY_STATUS_PLAYING;

	public readonly int PLAY_STATUS_PAUSED;

	public readonly int PLAY_STATUS_ENDED;

	/// <summary>
	/// The constructor never assigns TIMER_STATUS_RESET, so it stays 0, and timer_status starts at
	/// that value.
	/// </summary>
	public readonly int TIMER_STATUS_RESET;

	public readonly int TIMER_STATUS_START;

	public readonly int TIMER_STATUS_PAUSE;

	public int play_status;

	public int timer_status;

	/// <summary>
	/// resume pushes this origin forward by the length of each pause, so time measured from it
	/// leaves out paused periods.
	/// </summary>
	public float timer_origin;

	/// <summary>
	/// Holds the Time.time at which the last pause began, and resume reads it.
	/// </summary>
	public float timer_pause_time;

	public int drag_operation_mode;

	public Canvas pauseCanvas;

	public Canvas gameOverCanvas;

	public Canvas gameClearCanvas;

	public Canvas tapShieldCanvas;

	public Text pauseButtonText;

	public GameObject blocks;

	public Text timeText;

	public Text clearTimeText;

	private CubeBoxScript cubeBoxScript;

	private SettingsScript settingsScript;

	private ScoreManagerScript scoreManager;

	/// <summary>
	/// While shield_flag is set, tapShieldCanvas stays visible until Time.time passes shield_time.
	/// </summary>
	private bool shield_flag;

	private float shield_time;

	public ManagerScript()
	{
		PLAY_STATUS_PLAYING = 1;
		PLAY_STATUS_PAUSED = 2;
		PLAY_STATUS_ENDED = 3;
		TIMER_STATUS_START = 1;
		TIMER_STATUS_PAUSE = 2;
		play_status = PLAY_STATUS_PLAYING;
		timer_status = TIMER_STATUS_RESET;
	}

	public virtual void Start()
	{
		pauseCanvas.enabled = false;
		gameOverCanvas.enabled = false;
		gameClearCanvas.enabled = false;
		tapShieldCanvas.enabled = false;
		cubeBoxScript = (CubeBoxScript)UnityEngine.Object.FindObjectOfType(typeof(CubeBoxScript));
		settingsScript = (SettingsScript)UnityEngine.Object.FindObjectOfType(typeof(SettingsScript));
		scoreManager = (ScoreManagerScript)UnityEngine.Object.FindObjectOfType(typeof(ScoreManagerScript));
		settingsScript.loadSettings();
	}

	public virtual void Update()
	{
		// The check is strict, so the shield stays up through the frame where Time.time equals
		// shield_time.
		if (shield_flag && !(UnityEngine.Time.time <= shield_time))
		{
			tapShieldCanvas.enabled = false;
			shield_flag = false;
			shield_time = 0;
		}
	}

	/// <summary>
	/// Does nothing while paused, and once the round has ended the same call restarts the scene,
	/// which matches viewMode relabelling the button "Retry".
	/// </summary>
	public virtual void pause()
	{
		if (play_status == PLAY_STATUS_PLAYING)
		{
			pauseCanvas.enabled = true;
			// Hides the blocks and clears the cube box tap flag, so nothing can be dug while
			// paused.
			blocks.SetActiveRecursively(false);
			cubeBoxScript.setTapFlag(false);
			play_status = PLAY_STATUS_PAUSED;
			timer_status = TIMER_STATUS_PAUSE;
			timer_pause_time = UnityEngine.Time.time;
		}
		else if (play_status == PLAY_STATUS_ENDED)
			retry();
	}

	public virtual void resume()
	{
		if (play_status != PLAY_STATUS_PAUSED)
			return;
		pauseCanvas.enabled = false;
		blocks.SetActiveRecursively(true);
		play_status = PLAY_STATUS_PLAYING;
		// For example, pausing at 10.0 and resuming at 14.0 moves timer_origin forward by 4.0.
		timer_origin += UnityEngine.Time.time - timer_pause_time;
		timer_status = TIMER_STATUS_START;
	}

	public virtual void gameClear()
	{
		// Only the first of gameClear or gameOver takes effect, because each of them ends play.
		if (play_status != PLAY_STATUS_PLAYING)
			return;
		makeShield(0.5f);
		gameClearCanvas.enabled = true;
		play_status = PLAY_STATUS_ENDED;
		timer_status = TIMER_STATUS_PAUSE;
		// For example, a time of 125 gives minutes 2 and seconds 5, padded to "05", which shows as
		// "2:05".
		int time = UnityBuiltins.parseInt(timeText.text);
		int minutes = (int)Mathf.Floor(time / 60f);
		int seconds = time % 60;
		string secondsText = RuntimeServices.op_Addition(string.Empty, seconds);
		if (secondsText.Length == 1)
			secondsText = RuntimeServices.op_Addition("0", secondsText);
		int difficulty = RuntimeServices.UnboxInt32(settingsScript.values["difficulty"]);
		int rank = scoreManager.getRankingOf(difficulty, time);
		string rankText;
		// A rank of 0 gets no prefix and does not save a score, and ranks from 4 up read as "4th
		// ", "5th " and so on.
		if (rank == 0)
			rankText = string.Empty;
		else if (rank == 1)
			rankText = "1st!! ";
		else if (rank == 2)
			rankText = "2nd! ";
		else if (rank == 3)
			rankText = "3rd! ";
		else
			rankText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, rank), "th ");
		if (rank != 0)
			scoreManager.setScore(difficulty, time);
		clearTimeText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(rankText, minutes), ":"), secondsText);
	}

	public virtual void gameOver()
	{
		if (play_status != PLAY_STATUS_PLAYING)
			return;
		makeShield(0.5f);
		gameOverCanvas.enabled = true;
		play_status = PLAY_STATUS_ENDED;
		timer_status = TIMER_STATUS_PAUSE;
	}

	public virtual void retry()
	{
		// Reloading the scene builds a new component, so play and timer status return to their
		// constructor values.
		Application.LoadLevel("Main");
	}

	/// <summary>
	/// play_status stays ENDED here, so the relabelled pause button goes through pause() into
	/// retry().
	/// </summary>
	public virtual void viewMode()
	{
		gameOverCanvas.enabled = false;
		pauseButtonText.text = "Retry";
		cubeBoxScript.toViewMode();
	}

	public virtual void goTitle()
	{
		Application.LoadLevel("Title");
	}

	/// <summary>
	/// Builds a share message such as "GAME CLEAR !! Score: 2:05, Normal", followed by the hashtags
	/// and the store link, and opens it as a tweet intent.
	/// </summary>
	public virtual void tweet()
	{
		string url = null;
		string difficultyName = null;
		string score = null;
		string message = "GAME CLEAR !!";
		string hashtag = "#DigMines3D #3Dマインスイーパー";
		string link = "https://play.google.com/store/apps/details?id=com.dordavo.digmines3d";
		int difficulty = RuntimeServices.UnboxInt32(settingsScript.values["difficulty"]);
		string mapText;
		string mineText;
		if (difficulty == settingsScript.DIFFICULTY_EASY)
			difficultyName = "Easy";
		else if (difficulty == settingsScript.DIFFICULTY_NORMAL)
			difficultyName = "Normal";
		else if (difficulty == settingsScript.DIFFICULTY_HARD)
			difficultyName = "Hard";
		else if (difficulty == settingsScript.DIFFICULTY_CRAZY)
			difficultyName = "Crazy";
		else if (difficulty == settingsScript.DIFFICULTY_CUSTOM)
		{
			// map_size is repeated three times because the field is a cube, so a size of 10 with a
			// rate of 15 gives "Custom(10x10x10, 15%)".
			mapText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, settingsScript.values["map_size"]), "x"), settingsScript.values["map_size"]), "x"), settingsScript.values["map_size"]);
			mineText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, settingsScript.values["mine_rate"]), "%");
			difficultyName = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Custom(", mapText), ", "), mineText), ")");
		}
		int time = UnityBuiltins.parseInt(timeText.text);
		int minutes = (int)Mathf.Floor(time / 60f);
		int seconds = time % 60;
		string secondsText = RuntimeServices.op_Addition(string.Empty, seconds);
		if (secondsText.Length == 1)
			secondsText = RuntimeServices.op_Addition("0", secondsText);
		score = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Score: ", minutes), ":"), secondsText);
		url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(message, " "), score), ", "), difficultyName), " "), hashtag), " "), link);
		// The whole message is URL-escaped, so spaces, '#' and non-ASCII hashtag text survive as
		// one query value.
		Application.OpenURL(RuntimeServices.op_Addition("http://twitter.com/intent/tweet?text=", WWW.EscapeURL(url)));
	}

	/// <summary>
	/// Shows the tap shield for sec seconds, and Update removes it after that.
	/// </summary>
	public virtual void makeShield(float sec)
	{
		shield_time = Time.time + sec;
		shield_flag = true;
		tapShieldCanvas.enabled = true;
	}

	public virtual void Main()
	{
	}
}
