/*
 * Checks the top-ten time lists kept per difficulty: the defaults, how a time is ranked and
 * inserted, how the custom difficulty is left out, and how the Ranking scene shows the lists.
 * Every test starts a new Game with saved preferences and then reads its results.
 */
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>
	/// Prefs are alternating key and value pairs that the new Game starts with; the score manager
	/// is then looked up in the loaded Ranking scene.
	/// </summary>
	static ScoreManagerScript Scores(params object[] prefs)
	{
		new Game("Ranking", prefs);
		return (ScoreManagerScript)Object.FindObjectOfType(typeof(ScoreManagerScript));
	}

	[Fact]
	public void WithNothingSavedEveryTimeIs100Minutes()
	{
		ScoreManagerScript scores = Scores();
		Assert.Equal(new[] { 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000 }, scores.getScoreValues(3));
		Assert.Equal(1, scores.getRankingOf(3, 5999));
	}

	[Fact]
	public void ATimeIsRankedAndInsertedIntoTheTen()
	{
		ScoreManagerScript scores = Scores("score_2", "30;60;90;120;150;180;210;240;270;300;");
		// Against 30..300, 100 falls after 90 and ranks 4th, a tie with 60 takes 60's rank of 2,
		// and 301 is slower than all ten so gets 0.
		Assert.Equal(new[] { 4, 2, 0 }, new[] { scores.getRankingOf(2, 100), scores.getRankingOf(2, 60), scores.getRankingOf(2, 301) });
		scores.setScore(2, 100);
		// 100 goes in at rank 4 and 300 drops off the end, so ten entries remain; the other
		// difficulties' lists stay at the default.
		Assert.Equal(new[] { 30, 60, 90, 100, 120, 150, 180, 210, 240, 270 }, scores.getScoreValues(2));
		Assert.Equal(new[] { 6000, 6000 }, new[] { scores.getScoreValues(1)[0], scores.getScoreValues(3)[0] });
	}

	[Fact]
	public void TheCustomDifficultyIsLeftOut()
	{
		ScoreManagerScript scores = Scores();
		scores.setScore(0, 10);
		Assert.False(PlayerPrefs.HasKey("score_0"));
		Assert.Equal(0, scores.getRankingOf(0, 10));
		Assert.Equal(new int[10], scores.getScoreValues(0));
	}

	[Fact]
	public void RankingShowsTheTenBestTimesOfTheSavedDifficultyThenOfTheOneChosen()
	{
		Game g = new Game("Ranking", "difficulty", 2, "score_2", "42;65;600;6000;6000;6000;6000;6000;6000;6000;");
		string shown = g.Run("show");
		Assert.Contains("Toggle Normal on", shown);
		// Saved times are seconds shown as m:ss, so 65 reads 1:05 and 6000 reads 100:00.
		Assert.Contains("Text Score1 \"1st 0:42\"\n  Text Score2 \"2nd 1:05\"\n  Text Score3 \"3rd 10:00\"\n  Text Score4 \"4th 100:00\"", shown.Replace("\r", ""));
		Assert.Contains("Text Score10 \"10th 100:00\"", shown);
		g.Run("toggle Easy");
		Assert.Equal("Toggle Normal off", g.Shown("Toggle Normal"));
		Assert.Equal("Text Score1 \"1st 100:00\"", g.Shown("Text Score1"));
		Assert.Contains("scene Title", g.Run("press Back"));
	}
}
