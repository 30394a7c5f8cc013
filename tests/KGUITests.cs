/*
 * Checks KGUI's style units, hex colours and style enumeration directly, then runs the KGUI scene
 * through Game to check where its controls are drawn and how mouse presses, keys and clicks reach
 * their callbacks; all pixel values assume the stub screen of 720 by 1280.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boo.Lang;
using UnityEngine;
using Xunit;

public class KGUITests
{
	class Fn : ICallable
	{
		/// <summary>
		/// Returns 9 whatever the arguments are, so a callable style value shows up as 9 in the
		/// expected list.
		/// </summary>
		public object Call(object[] args) { return 9f; }
	}

	[Fact]
	public void StyleUnitsArePercentsOfTheScreenPixelsDpPlainNumbersOrCallables()
	{
		KGUI.KStyle s = new KGUI.KStyle();
		s.calcUnits();
		// On a 720x1280 screen, 10% gives 72 of the width and 128 of the height, "10%w" takes the
		// width even for a height and "10%h" the reverse. "12dp" gives 24, which the expected
		// value ties to the stub's 320 dpi, and numbers or numeric strings pass through unchanged.
		Assert.Equal(new[] { 72f, 128f, 72f, 128f, 12f, 24f, 7f, 2.5f, 15f, 5f, 9f }, new[] {
			s.getFloatW("10%"), s.getFloatH("10%"), s.getFloatH("10%w"), s.getFloatW("10%h"), s.getFloatW("12px"),
			s.getFloatW("12dp"), s.getFloatW(7), s.getFloatH(2.5), s.getFloatW("15"), s.getFloatW("5"), s.getFloatW(new Fn()) });
	}

	[Fact]
	public void HexColoursReadWithOrWithoutAlphaAndATooShortOneIsClear()
	{
		// 0x80 is 128, so the green is 128/255; eight digits add alpha, and a three-digit colour
		// gives clear.
		Assert.Equal(new Color(1, 128 / 255f, 0, 1), KGUI.getColorByHex("#FF8000"));
		Assert.Equal(new Color(255, 128, 10, 128) / 255, KGUI.getColorByHex("ff800a80"));
		Assert.Equal(new Color(0, 0, 0, 0), KGUI.getColorByHex("#FFF"));
	}

	[Fact]
	public void AStyleEnumeratesItsPropertiesThatAreSet()
	{
		// The shorthand "margin" fills all four sides and "margin-left" then overrides one of
		// them; the results are sorted by ordinal so that the order of the fields does not matter.
		KGUI.KStyle s = new KGUI.KStyle(new Hash { { "width", "10px" }, { "margin", 4 }, { "margin-left", "1%" } });
		Assert.Equal(new[] { "marginBottom=4", "marginLeft=1%", "marginRight=4", "marginTop=4", "width=10px" },
			s.Cast<KeyValuePair<string, object>>().Select(kv => kv.Key + "=" + kv.Value).OrderBy(k => k, StringComparer.Ordinal));
	}

	[Fact]
	public void ControlsArePlacedByTheirStylesAndOtherwiseBelowTheOneBefore()
	{
		string shown = new Game("KGUI").Run("show");
		Assert.Contains("GUI Label (36, 64, 648, 40) \"KGUI example\"", shown);
		Assert.Contains("GUI RepeatButton (36, 128, 360, 60) \"Press me\"", shown);
		Assert.Contains("GUI Toggle (36, 198, 360, 60) \"Sound [off]\"", shown);
		Assert.Contains("GUI TextField (36, 258, 300, 60) \"\"", shown);
		Assert.Contains("GUI Box (36, 338, 300, 60) \"a box, below the field\"", shown);
		Assert.Contains("GUI HorizontalSlider (384, 1024, 300, 60) \"0\"", shown);
	}

	[Fact]
	public void AButtonCallsMouseDownThenHoldEachFrameThenMouseUpAndClick()
	{
		Game g = new Game("KGUI");
		// (100, 150) lies inside the "Press me" rect, x 36 to 396 and y 128 to 188.
		g.Run("down 100 150");
		Assert.Contains("GUI Label (36, 64, 648, 40) \"mouse down\"", g.Run("show"));
		Assert.Contains("\"held 1 frames\"", g.Run("show"));
		g.Run("wait 1", "up");
		// The two shows, the 30 frames of "wait 1" and the frame of "up" make up the expected 33
		// held frames.
		Assert.Contains("\"mouse up, clicked after 33 held frames\"", g.Run("show"));
	}

	[Fact]
	public void AChangedValueCallsItsChangeCallback()
	{
		Game g = new Game("KGUI");
		// The points fall in the toggle (y 198 to 258), the field (258 to 318) and the box (338 to
		// 398); clicking the box leaves the typed text in place. 534 is the middle of the slider's
		// 384 to 684 span.
		Assert.Contains("GUI Label (36, 64, 648, 40) \"Sound True\"", g.Run("click 100 220", "show"));
		Assert.Contains("\"typed ab\"", g.Run("click 100 280", "keys", "keys ab", "show"));
		Assert.Contains("\"typed ab\"", g.Run("click 100 360", "show"));
		Assert.Contains("\"slider 5\"", g.Run("click 534 1050", "show"));
	}

	[Fact]
	public void AButtonWhoseValueChangesTakesItWithoutAChangeCallback()
	{
		KGUI.KButton button = new KGUI.KButton("b", new Hash());
		button.value = true;
		// Passes as long as checkChange does not throw when no change callback is set.
		button.checkChange();
	}
}
