/*
 * Shows the ranking screen for each difficulty. Start loads the settings and turns on the toggle
 * that matches the saved difficulty; custom has no toggle here, so in that case none is turned on.
 * onChangeDifficulty reads the selected toggle and writes the ten best times for that difficulty
 * into score_texts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class R_mainScript : MonoBehaviour
{
	public Toggle easyToggle;

	public Toggle normalToggle;

	public Toggle hardToggle;

	public Toggle crazyToggle;

	public Text[] score_texts;

	private SettingsScript settingsScript;

	private ScoreManagerScript scoreManager;

	private Boo.Lang.Hash settings;

	public R_mainScript()
	{
		// onChangeDifficulty writes indices 0 to 9, so the assigned array needs ten Text entries.
		score_texts = new Text[10];
	}

	public virtual void Start()
	{
		settingsScript = (SettingsScript)UnityEngine.Object.FindObjectOfType(typeof(SettingsScript));
		scoreManager = (ScoreManagerScript)UnityEngine.Object.FindObjectOfType(typeof(ScoreManagerScript));
		settingsScript.loadSettings();
		object difficulty = settingsScript.values["difficulty"];
		if (RuntimeServices.EqualityOperator(difficulty, settingsScript.DIFFICULTY_EASY))
			easyToggle.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsScript.DIFFICULTY_NORMAL))
			normalToggle.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsScript.DIFFICULTY_HARD))
			hardToggle.isOn = true;
		else if (RuntimeServices.EqualityOperator(difficulty, settingsScript.DIFFICULTY_CRAZY))
			crazyToggle.isOn = true;
	}

	public virtual void onChangeDifficulty()
	{
		// If no toggle is on, difficulty stays 0, and if several are on, the last one checked
		// wins.
		int difficulty = default(int);
		if (easyToggle.isOn)
			difficulty = settingsScript.DIFFICULTY_EASY;
		if (normalToggle.isOn)
			difficulty = settingsScript.DIFFICULTY_NORMAL;
		if (hardToggle.isOn)
			difficulty = settingsScript.DIFFICULTY_HARD;
		if (crazyToggle.isOn)
			difficulty = settingsScript.DIFFICULTY_CRAZY;
		// Calls init before each read, so the list reflects the stored scores every time the
		// selection changes.
		scoreManager.init();
		int[] scores = scoreManager.getScoreValues(difficulty);
		int i = 0;
		while (i < 10)
		{
			string rankText = default(string);
			if (i == 0)
				rankText = "1st ";
			else if (i == 1)
				rankText = "2nd ";
			else if (i == 2)
				rankText = "3rd ";
			else
				rankText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, i + 1), "th ");
			// For example, 75 seconds at index 3 shows as "4th 1:15", and 9 seconds shows as
			// "0:09".
			int minutes = (int)Mathf.Floor(scores[i] / 60f);
			int seconds = scores[i] % 60;
			string secondsText = RuntimeServices.op_Addition(string.Empty, seconds);
			if (secondsText.Length == 1)
				secondsText = RuntimeServices.op_Addition("0", secondsText);
			score_texts[i].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(rankText, minutes), ":"), secondsText);
			i++;
		}
	}

	public virtual void backToTitle()
	{
		Application.LoadLevel("Title");
	}

	public virtual void Main()
	{
	}
}
