/*
 * Drives the Title scene's buttons, checking that each opens its scene or the help page, and that
 * Exit, pressed in a fresh game, sets Engine.quit.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleOpensEachSceneTheHelpPageAndExits()
	{
		Game g = new Game("Title");
		Assert.Contains("no blocks", g.Run("blocks"));
		Assert.Contains("scene Ranking", g.Run("press Ranking"));
		Assert.Contains("scene Title", g.Run("press Back"));
		Assert.Contains("scene Settings", g.Run("press Settings"));
		Assert.Contains("scene Title", g.Run("press Cancel"));
		Assert.Contains("open http://dordavo.example/digmines3d/help/", g.Run("press Help"));
		Assert.Contains("scene Main", g.Run("press NewGame"));
		g = new Game("Title");
		g.Run("press Exit");
		Assert.True(Engine.quit);
	}
}
