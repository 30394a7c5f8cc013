/*
 * Keeps a ten-entry best-score list for each difficulty in PlayerPrefs. A lower value ranks
 * higher, and unfilled slots hold 6000. Each list is stored as a semicolon-separated string under
 * 'score_' plus the difficulty number: getScoreValues parses it, and writeScoreValues rebuilds it.
 * init must run, normally through Start, before any other method, because every method first
 * checks for the custom difficulty of the SettingsScript it finds. Custom games are never ranked
 * or saved.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class ScoreManagerScript : MonoBehaviour
{
    private readonly int MAX_SCORES_SIZE = 10;
    private readonly int DEFUALT_SCORE_VALUE = 6000;
    private SettingsScript settingsScript;
    public virtual void Start()
    {
        this.init();
    }

    public virtual void init()
    {
        this.settingsScript = (SettingsScript)UnityEngine.Object.FindObjectOfType(typeof(SettingsScript));
    }

    public virtual bool isHighScore(int difficulty, int score)
    {
        if (difficulty == this.settingsScript.DIFFICULTY_CUSTOM)
        {
            return false;
        }
        return this.getRankingOf(difficulty, score) == 1;
    }

    /// <summary>
    /// Rank is one plus the index of the first stored value at least as large as score, so ties
    /// take the earlier slot. Example: with 100,200,300,... a score of 250 gets rank 3; a score
    /// above all ten values gets 0.
    /// </summary>
    public virtual int getRankingOf(int difficulty, int score)
    {
        if (difficulty == this.settingsScript.DIFFICULTY_CUSTOM)
        {
            return 0;
        }
        int[] scoreValues = this.getScoreValues(difficulty);
        int index;
        int ranking = 0;
        for (index = 0; index < this.MAX_SCORES_SIZE; ++index)
        {
            if (scoreValues[index] >= score)
            {
                ranking = index + 1;
                break;
            }
        }
        return ranking;
    }

    /// <summary>
    /// Only a new first place is stored. The score goes into slot 0, and the old entries shift down
    /// one, dropping the last.
    /// </summary>
    public virtual void setHighScore(int difficulty, int score)
    {
        if (difficulty == this.settingsScript.DIFFICULTY_CUSTOM)
        {
            return;
        }
        int[] scoreValues = this.getScoreValues(difficulty);
        int[] scores = new int[this.MAX_SCORES_SIZE];
        int index;
        if (this.isHighScore(difficulty, score))
        {
            scores[0] = score;
            for (index = 1; index < this.MAX_SCORES_SIZE; ++index)
            {
                scores[index] = scoreValues[index - 1];
            }
            this.writeScoreValues(difficulty, scores);
        }
    }

    /// <summary>
    /// Inserts score before the first stored value that is at least as large, then shifts later
    /// entries down, dropping the last. Example: 100,200,300,... with 250 becomes
    /// 100,200,250,300,.... If no value is that large, index ends at 10 and the list is written
    /// back unchanged.
    /// </summary>
    public virtual void setScore(int difficulty, int score)
    {
        if (difficulty == this.settingsScript.DIFFICULTY_CUSTOM)
        {
            return;
        }
        int[] scoreValues = this.getScoreValues(difficulty);
        int[] scores = new int[this.MAX_SCORES_SIZE];
        int index;
        for (index = 0; index < this.MAX_SCORES_SIZE; ++index)
        {
            if (scoreValues[index] >= score)
            {
                scores[index] = score;
                break;
            }
            scores[index] = scoreValues[index];
        }
        for (++index; index < this.MAX_SCORES_SIZE; ++index)
        {
            scores[index] = scoreValues[index - 1];
        }
        this.writeScoreValues(difficulty, scores);
    }

    public virtual int[] getScoreValues(int difficulty)
    {
        if (difficulty == this.settingsScript.DIFFICULTY_CUSTOM)
        {
            return new int[this.MAX_SCORES_SIZE];
        }
        int[] returnValues = new int[this.MAX_SCORES_SIZE];
        string str = null;
        string[] items;
        int index;
        if (PlayerPrefs.HasKey("score_" + difficulty))
        {
            str = PlayerPrefs.GetString("score_" + difficulty);
        }
        else
        {
            // The default string ends with ';', so Split gives eleven items; only the first ten
            // are read.
            for (index = 0; index < this.MAX_SCORES_SIZE; ++index)
            {
                str = str + (string.Empty + this.DEFUALT_SCORE_VALUE + ";");
            }
        }
        items = str.Split(';');
        for (index = 0; index < this.MAX_SCORES_SIZE; ++index)
        {
            returnValues[index] = UnityBuiltins.parseInt(string.Empty + items[index]);
        }
        return returnValues;
    }

    /// <summary>
    /// Writes at most ten scores and pads a shorter array with the default, so the stored string
    /// always parses back into ten values.
    /// </summary>
    private void writeScoreValues(int difficulty, int[] scores)
    {
        int arrLength = scores.Length;
        string text = string.Empty;
        int index;
        if (arrLength > this.MAX_SCORES_SIZE)
        {
            arrLength = this.MAX_SCORES_SIZE;
        }
        Debug.Log("writeScoreValues: arr_length = " + arrLength);
        for (index = 0; index < arrLength; ++index)
        {
            text = text + (string.Empty + scores[index] + ";");
        }
        for (; index < this.MAX_SCORES_SIZE; ++index)
        {
            text = text + (string.Empty + this.DEFUALT_SCORE_VALUE + ";");
        }
        PlayerPrefs.SetString("score_" + difficulty, text);
        PlayerPrefs.Save();
    }

    public virtual void Main()
    {
    }
}
