/*
 * Builds an immediate-mode Unity GUI out of retained widget objects whose position, size, colours
 * and textures come from CSS-like style hashes. KGUI's factory methods copy each style hash, fill
 * in any missing placement so the new widget stacks under the previous one, build the widget, and
 * append it to a list. Every OnGUI pass draws the list in creation order, then runs change
 * detection on each widget. A widget resolves its raw style values into a GUIStyle and a cached
 * Rect on its first draw. Those values can be numbers, unit strings, hex colours, resource paths
 * or zero-argument callables, and they are resolved against the screen's size and dpi.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

using System;
/// <summary>
/// Wraps a C# Action as a Boo ICallable, so lambdas can be used wherever the widgets store or
/// invoke callbacks.
/// </summary>
class ActionCallable : ICallable
{
	Action v;

	public ActionCallable(Action value)
	{
		v = value;
	}

	/// <summary>
	/// Any arguments are ignored and the result is null, so handlers built this way cannot see the
	/// widget they are passed.
	/// </summary>
	public object Call(object[] args)
	{
		v();
		return null;
	}
}
/// <summary>
/// Wraps a float-returning delegate as a zero-argument callable; stylePreProcess stores these as
/// style values so that KStyle.getFloat evaluates them lazily.
/// </summary>
class FloatCallable : ICallable
{
	Func<float> v; public FloatCallable(Func<float> value) { v = value; }
	/// <summary>
	/// Returns the boxed float, which getFloat unboxes through its callable branch.
	/// </summary>
	public object Call(object[] args) { return v(); }
}


[System.Serializable]
public partial class KGUI : MonoBehaviour
{
    /// <summary>
    /// Holds every widget created through the factory methods, in creation order; OnGUI draws them
    /// in that order, and stylePreProcess reads the last entry to chain layout.
    /// </summary>
    private UnityScript.Lang.Array guis;

    /// <summary>
    /// The list starts empty; the methods shown here only ever push onto it.
    /// </summary>
    public KGUI() { guis = new UnityScript.Lang.Array(); }

    /// <summary>
    /// A null style means stylePreProcess starts from an empty hash, so the button's placement
    /// comes entirely from the previous widget.
    /// </summary>
    public virtual KGUI.KButton Button(string text) { return Button(text, (Hash)null); }
    /// <summary>
    /// Each factory method follows one pattern: it preprocesses the style against the last widget,
    /// constructs the widget, registers it for drawing, and returns it so the caller can attach
    /// handlers or change its value.
    /// </summary>
    public virtual KGUI.KButton Button(string text, Hash style)
    {
        KGUI.KButton gui = new KGUI.KButton(text, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    public virtual KGUI.KLabel Label(string text) { return Label(text, (Hash)null); }
    public virtual KGUI.KLabel Label(string text, Hash style)
    {
        KGUI.KLabel gui = new KGUI.KLabel(text, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }

    public virtual KGUI.KTextField TextField(string defText) { return TextField(defText, (Hash)null); }
    public virtual KGUI.KTextField TextField(string defText, Hash style)
    {
        KGUI.KTextField gui = new KGUI.KTextField(defText, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    public virtual KGUI.KTextArea TextArea(string defText) { return TextArea(defText, (Hash)null); }
    public virtual KGUI.KTextArea TextArea(string defText, Hash style)
    {
        KGUI.KTextArea gui = new KGUI.KTextArea(defText, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    /// <summary>
    /// Toggle overloads start unchecked unless defValue is given.
    /// </summary>
    public virtual KGUI.KToggle Toggle(string text) { return Toggle(text, false, (Hash)null); }
    public virtual KGUI.KToggle Toggle(string text, bool defValue) { return Toggle(text, defValue, (Hash)null); }
    public virtual KGUI.KToggle Toggle(string text, Hash style) { return Toggle(text, false, style); }
    public virtual KGUI.KToggle Toggle(string text, bool defValue, Hash style)
    {
        KGUI.KToggle gui = new KGUI.KToggle(text, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    /// <summary>
    /// defValue is the index of the initially selected entry in texts; the default is 0, the first
    /// entry.
    /// </summary>
    public virtual KGUI.KToolbar Toolbar(string[] texts) { return Toolbar(texts, 0, (Hash)null); }
    public virtual KGUI.KToolbar Toolbar(string[] texts, int defValue) { return Toolbar(texts, defValue, (Hash)null); }
    public virtual KGUI.KToolbar Toolbar(string[] texts, Hash style) { return Toolbar(texts, 0, style); }
    public virtual KGUI.KToolbar Toolbar(string[] texts, int defValue, Hash style)
    {
        KGUI.KToolbar gui = new KGUI.KToolbar(texts, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    /// <summary>
    /// cols is passed to GUI.SelectionGrid as the number of buttons per row; defValue is the
    /// starting selected index.
    /// </summary>
    public virtual KGUI.KSelectionGrid SelectionGrid(string[] texts, int cols) { return SelectionGrid(texts, cols, 0, (Hash)null); }
    public virtual KGUI.KSelectionGrid SelectionGrid(string[] texts, int cols, int defValue) { return SelectionGrid(texts, cols, defValue, (Hash)null); }
    public virtual KGUI.KSelectionGrid SelectionGrid(string[] texts, int cols, Hash style) { return SelectionGrid(texts, cols, 0, style); }
    public virtual KGUI.KSelectionGrid SelectionGrid(string[] texts, int cols, int defValue, Hash style)
    {
        KGUI.KSelectionGrid gui = new KGUI.KSelectionGrid(texts, cols, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }

    /// <summary>
    /// With no arguments the slider runs from 0 to 1 and starts at 0.
    /// </summary>
    public virtual KGUI.KHorizontalSlider HorizontalSlider() { return HorizontalSlider(0, 1, 0, (Hash)null); }
    public virtual KGUI.KHorizontalSlider HorizontalSlider(float leftValue, float rightValue) { return HorizontalSlider(leftValue, rightValue, 0, (Hash)null); }
    public virtual KGUI.KHorizontalSlider HorizontalSlider(float leftValue, float rightValue, float defValue) { return HorizontalSlider(leftValue, rightValue, defValue, (Hash)null); }
    public virtual KGUI.KHorizontalSlider HorizontalSlider(float leftValue, float rightValue, Hash style) { return HorizontalSlider(leftValue, rightValue, 0, style); }
    public virtual KGUI.KHorizontalSlider HorizontalSlider(float leftValue, float rightValue, float defValue, Hash style)
    {
        KGUI.KHorizontalSlider gui = new KGUI.KHorizontalSlider(leftValue, rightValue, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    public virtual KGUI.KVerticalSlider VerticalSlider() { return VerticalSlider(0, 1, 0, (Hash)null); }
    public virtual KGUI.KVerticalSlider VerticalSlider(float topValue, float bottomValue) { return VerticalSlider(topValue, bottomValue, 0, (Hash)null); }
    public virtual KGUI.KVerticalSlider VerticalSlider(float topValue, float bottomValue, float defValue) { return VerticalSlider(topValue, bottomValue, defValue, (Hash)null); }
    public virtual KGUI.KVerticalSlider VerticalSlider(float topValue, float bottomValue, Hash style) { return VerticalSlider(topValue, bottomValue, 0, style); }
    public virtual KGUI.KVerticalSlider VerticalSlider(float topValue, float bottomValue, float defValue, Hash style)
    {
        KGUI.KVerticalSlider gui = new KGUI.KVerticalSlider(topValue, bottomValue, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    /// <summary>
    /// With no arguments the scrollbar covers 0 to 1, starts at 0, and has a thumb size of 0.1 in
    /// value units.
    /// </summary>
    public virtual KGUI.KHorizontalScrollbar HorizontalScrollbar() { return HorizontalScrollbar(0.1f, 0, 1, 0, (Hash)null); }
    public virtual KGUI.KHorizontalScrollbar HorizontalScrollbar(float size, float leftValue, float rightValue) { return HorizontalScrollbar(size, leftValue, rightValue, 0, (Hash)null); }
    public virtual KGUI.KHorizontalScrollbar HorizontalScrollbar(float size, float leftValue, float rightValue, float defValue) { return HorizontalScrollbar(size, leftValue, rightValue, defValue, (Hash)null); }
    public virtual KGUI.KHorizontalScrollbar HorizontalScrollbar(float size, float leftValue, float rightValue, Hash style) { return HorizontalScrollbar(size, leftValue, rightValue, 0, style); }
    public virtual KGUI.KHorizontalScrollbar HorizontalScrollbar(float size, float leftValue, float rightValue, float defValue, Hash style)
    {
        KGUI.KHorizontalScrollbar gui = new KGUI.KHorizontalScrollbar(size, leftValue, rightValue, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    public virtual KGUI.KVerticalScrollbar VerticalScrollbar() { return VerticalScrollbar(0.1f, 0, 1, 0, (Hash)null); }
    public virtual KGUI.KVerticalScrollbar VerticalScrollbar(float size, float topValue, float bottomValue) { return VerticalScrollbar(size, topValue, bottomValue, 0, (Hash)null); }
    public virtual KGUI.KVerticalScrollbar VerticalScrollbar(float size, float topValue, float bottomValue, float defValue) { return VerticalScrollbar(size, topValue, bottomValue, defValue, (Hash)null); }
    public virtual KGUI.KVerticalScrollbar VerticalScrollbar(float size, float topValue, float bottomValue, Hash style) { return VerticalScrollbar(size, topValue, bottomValue, 0, style); }
    public virtual KGUI.KVerticalScrollbar VerticalScrollbar(float size, float topValue, float bottomValue, float defValue, Hash style)
    {
        KGUI.KVerticalScrollbar gui = new KGUI.KVerticalScrollbar(size, topValue, bottomValue, defValue, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    public virtual KGUI.KBox Box(string text) { return Box(text, (Hash)null); }
    public virtual KGUI.KBox Box(string text, Hash style)
    {
        KGUI.KBox gui = new KGUI.KBox(text, stylePreProcess(style));
        guis.Push(gui);
        return gui;
    }
    /// <summary>
    /// Returns a new style hash for a widget about to be created, with missing placement keys
    /// linked to the widget created just before it.
    /// </summary>
    private Hash stylePreProcess(Hash style)
    {
        Hash s = null;
        // A null style becomes an empty hash; otherwise a shallow Hashtable copy is taken, so the
        // keys added below never leak into the caller's hash.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style, null))
        {
            s = new Hash();
        }
        else
        {
            s = (Hash)style.Clone();
        }

        // The first widget gets no defaults; every later one is linked to the widget that was
        // created immediately before it.
        if (guis.length > 0)
        {
            // The FloatCallables below capture g and are evaluated only when the new widget
            // resolves its style, so they read g's values at that moment rather than now.
            KGUI.GUIBase g = (KGUI.GUIBase)guis[guis.length - 1];
            // Horizontal chaining happens only when the caller anchored neither edge; the new
            // widget then shares the previous widget's left edge.
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["left"], null) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["right"], null))
                s["left"] = new FloatCallable( g.getLeft );
            // With no top or bottom given, the widget starts at the previous widget's bottom. For
            // example, top 10, height 30 and skin padding of 6 above and below give bottom =
            // 10+6+30+6 = 52. That bottom is only filled in by the previous widget's calcPosition,
            // and OnGUI draws widgets in creation order, so it exists before this widget first
            // builds.
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["top"], null) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["bottom"], null))
                s["top"] = new FloatCallable( g.getBottom );
            // Width and height are inherited independently, each only when absent; the inherited
            // value is the previous widget's content size without its padding.
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["width"], null))
                s["width"] = new FloatCallable( g.getWidth );
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(s["height"], null))
                s["height"] = new FloatCallable( g.getHeight );
        }
        return s;
    }
    /// <summary>
    /// Converts only the first character of hex to its value 0 to 15, accepting both letter cases;
    /// for example, "c" gives 12. Any other character gives 0, and Substring(0, 1) requires at
    /// least one character.
    /// </summary>
    public static int hexToDec(string hex)
    {
        int digit = 0;
        string c1 = hex.Substring(0, 1);
        if (c1 == "0") { digit = 0; }	else
        {
            if (c1 == "1") { digit = 1; }	else
            {
                if (c1 == "2") { digit = 2; }	else
                {
                    if (c1 == "3") { digit = 3; }	else
                    {
                        if (c1 == "4") { digit = 4; }	else
                        {
                            if (c1 == "5") { digit = 5; }	else
                            {
                                if (c1 == "6") { digit = 6; }	else
                                {
                                    if (c1 == "7") { digit = 7; }	else
                                    {
                                        if (c1 == "8") { digit = 8; }	else
                                        {
                                            if (c1 == "9") { digit = 9; }	else
                                            {
                                                if ((c1 == "A") || (c1 == "a")) { digit = 10; }	else
                                                {
                                                    if ((c1 == "B") || (c1 == "b")) { digit = 11; }	else
                                                    {
                                                        if ((c1 == "C") || (c1 == "c")) { digit = 12; }	else
                                                        {
                                                            if ((c1 == "D") || (c1 == "d")) { digit = 13; }	else
                                                            {
                                                                if ((c1 == "E") || (c1 == "e")) { digit = 14; }	else
                                                                {
                                                                    if ((c1 == "F") || (c1 == "f")) { digit = 15; }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return digit;
    }
    /// <summary>
    /// Parses RRGGBB or RRGGBBAA, with an optional leading '#', into a Color whose components lie
    /// in 0..1. For example, "#FF8000" gives r = 15*16+15 = 255, g = 8*16+0 = 128, b = 0, a = 255,
    /// and after dividing by 255 the colour is (1, 0.502, 0, 1).
    /// </summary>
    public static Color getColorByHex(string hex)
    {
        // A null input is treated as an empty string, which then falls into the short-string case
        // below.
        if (hex == null) { hex = string.Empty; }
        // Only a '#' at index 0 is stripped; a '#' anywhere else is left in place.
        if (hex.IndexOf("#") == 0) { hex = hex.Substring(1, hex.Length - 1); }
        Color q;
        // Fewer than six digits gives fully transparent black.
        if (hex.Length < 6) { q = new Color(0, 0, 0, 0); }	else
        {
            int r = 0;
            int g = 0;
            int b = 0;
            int a = 0;
            // Each byte is two hexToDec digits, the high digit times 16; characters that are not
            // hex digits count as 0.
            r = KGUI.hexToDec(hex.Substring(0, 1)) * 16;
            r = r + KGUI.hexToDec(hex.Substring(1, 1));
            g = KGUI.hexToDec(hex.Substring(2, 1)) * 16;
            g = g + KGUI.hexToDec(hex.Substring(3, 1));
            b = KGUI.hexToDec(hex.Substring(4, 1)) * 16;
            b = b + KGUI.hexToDec(hex.Substring(5, 1));
            // Without the two alpha digits the colour is opaque, because alpha is 255.
            if (hex.Length < 8) { a = 255; }	else
            {
                a = KGUI.hexToDec(hex.Substring(6, 1)) * 16;
                a = a + KGUI.hexToDec(hex.Substring(7, 1)) * 1;
            }
            // Color's division operator scales all four channels, alpha included, from 0..255 down
            // to 0..1.
            q = new Color(r, g, b, a) / 255;
        }
        return q;
    }

    /// <summary>
    /// Unity calls this once per GUI event; each widget draws, and when GUI.changed is set its
    /// value before and after this draw is compared.
    /// </summary>
    public virtual void OnGUI()
    {
        KGUI.GUIBase guiBase;

        global::System.Collections.IEnumerator enumerator = Boo.Lang.Runtime.RuntimeServices.GetEnumerable( guis).GetEnumerator();
		while (enumerator.MoveNext()) {
			guiBase = (KGUI.GUIBase)enumerator.Current;
			guiBase.draw( );
			// GUI.changed is not reset between widgets here, so later widgets are checked too, but
			// checkChange fires only if that widget's own value differs.
			if (GUI.changed)
				guiBase.checkChange( );
		}
    }
    /// <summary>
    /// Holds one interaction state's text colour and background as loose values (Color, hex string,
    /// texture, resource path or callable), which KStyle resolves later.
    /// </summary>
    [System.Serializable]
	public class KStyleState
	{
		public object color;
		public object background;

		public KStyleState()
		{
			this.color = null;
			this.background = null;
		}
		/// <summary>
		/// The typed constructor still stores its arguments as objects, so they go through the same
		/// resolution path as loose values.
		/// </summary>
		public KStyleState(Color color, Texture2D background)
		{
			this.color = color;
			this.background = background;
		}
		/// <summary>
		/// Missing "color" or "background" keys come back from the hash as null, which means the
		/// state leaves that property unset.
		/// </summary>
		public KStyleState(Hash obj)
		{
			this.color = obj["color"];
			this.background = obj["background"];
		}
	}
	[System.Serializable]
	public partial class KStyle : global::System.Collections.IEnumerable
	{
		/// <summary>
		/// The Unity style that all resolved values are written into; GUIBase.draw creates it on
		/// first draw, and buildStyle requires it to exist.
		/// </summary>
		public GUIStyle guiStyle;
		/// <summary>
		/// Size of one percent of the screen width and height, and the dp scale; these stay 0 until
		/// calcUnits runs, so before that point percentage and dp values resolve to 0.
		/// </summary>
		private float unitW;
		private float unitH;
		private float unitDP;
		/// <summary>
		/// Layout values are kept unresolved: a number, a unit string such as "50%" or "12dp", or a
		/// zero-argument callable. They are resolved against the current units every time they are
		/// read.
		/// </summary>
		public object width;
		public object height;
		public object top;
		public object left;
		public object right;
		public object bottom;
		public object marginTop;
		public object marginLeft;
		public object marginRight;
		public object marginBottom;
		public object paddingTop;
		public object paddingLeft;
		public object paddingRight;
		public object paddingBottom;
		/// <summary>
		/// The general colour and background; buildStyle applies them to all four states before the
		/// per-state fields override them.
		/// </summary>
		public object color;
		public object background;
		public object fontSize;
		public object fontStyle;
		/// <summary>
		/// Per-state colours and backgrounds, set by parse from "active", "active-color",
		/// "active-background" and the matching focused, hover and normal keys.
		/// </summary>
		public object activeColor;
		public object activeBackground;
		public object focusedColor;
		public object focusedBackground;
		public object hoverColor;
		public object hoverBackground;
		public object normalColor;
		public object normalBackground;

		/// <summary>
		/// Leaves every style field null, so layout resolves to 0 until parse or direct assignment
		/// sets values.
		/// </summary>
		public KStyle()
		{
			Debug.Log("KStyle Constructor()");
		}

		public KStyle(Hash style)
		{
			Debug.Log("KStyle Constructor(style)");
			this.parse(style);
		}

		/// <summary>
		/// Horizontal quantities resolve with unitW and vertical ones with unitH, so a plain "%"
		/// means a percentage of the matching screen dimension.
		/// </summary>
		public virtual float getWidth()
		{
			return this.getFloatW(this.width);
		}
		public virtual float getHeight()
		{
			return this.getFloatH(this.height);
		}
		public virtual float getTop()
		{
			return this.getFloatH(this.top);
		}
		public virtual float getLeft()
		{
			return this.getFloatW(this.left);
		}
		public virtual float getRight()
		{
			return this.getFloatW(this.right);
		}
		public virtual float getBottom()
		{
			return this.getFloatH(this.bottom);
		}

		/// <summary>
		/// Each side is resolved to a float and then truncated toward zero to fit RectOffset's
		/// integer sides.
		/// </summary>
		public virtual RectOffset getMargin()
		{
			return new RectOffset((int)(this.getFloatW(this.marginLeft)), (int)(this.getFloatW(this.marginRight)), (int)(this.getFloatH(this.marginTop)), (int)(this.getFloatH(this.marginBottom)));
		}

		public virtual int getMarginLeft()
		{
			return (int)(this.getFloatW(this.marginLeft));
		}

		public virtual int getMarginRight()
		{
			return (int)(this.getFloatW(this.marginRight));
		}

		public virtual int getMarginTop()
		{
			return (int)(this.getFloatH(this.marginTop));
		}

		public virtual int getMarginBottom()
		{
			return (int)(this.getFloatH(this.marginBottom));
		}

		public virtual RectOffset getPadding()
		{
			return new RectOffset((int)(this.getFloatW(this.paddingLeft)), (int)(this.getFloatW(this.paddingRight)), (int)(this.getFloatH(this.paddingTop)), (int)(this.getFloatH(this.paddingBottom)));
		}

		public virtual int getPaddingLeft()
		{
			return (int)(this.getFloatW(this.paddingLeft));
		}

		public virtual int getPaddingRight()
		{
			return (int)(this.getFloatW(this.paddingRight));
		}

		public virtual int getPaddingTop()
		{
			return (int)(this.getFloatH(this.paddingTop));
		}

		public virtual int getPaddingBottom()
		{
			return (int)(this.getFloatH(this.paddingBottom));
		}

		/// <summary>
		/// Returns the raw stored value, not a resolved Color; getColor(object) does the
		/// conversion.
		/// </summary>
		public virtual object getColor()
		{
			return this.color;
		}

		/// <summary>
		/// Any value that is not already a Texture2D, for example a resource path string, yields
		/// null here; getTexture2D(object) resolves those.
		/// </summary>
		public virtual Texture2D getBackground()
		{
			return this.background as Texture2D;
		}

		public virtual int getFontSize()
		{
			return (int)(this.getFloatH(this.fontSize));
		}

		/// <summary>
		/// A direct unboxing cast, so the field must hold a boxed FontStyle value.
		/// </summary>
		public virtual FontStyle getFontStyle()
		{
			return ( (FontStyle) this.fontStyle );
		}

		/// <summary>
		/// A new KStyleState is built from the current per-state fields on every call, so changing
		/// the returned object does not change this style.
		/// </summary>
		public virtual KStyleState getActive()
		{
			Hash obj = new Hash();
			obj.Add("color", this.activeColor);
			obj.Add("background", this.activeBackground);
			return new KStyleState(obj);
		}
		public virtual object getActiveColor()
		{
			return this.activeColor;
		}
		public virtual object getActiveBackground()
		{
			return this.activeBackground;
		}
		public virtual KStyleState getFocused()
		{
			Hash obj = new Hash();
			obj.Add("color", this.focusedColor);
			obj.Add("background", this.focusedBackground);
			return new KStyleState(obj);
		}
		public virtual object getFocusedColor()
		{
			return this.focusedColor;
		}
		public virtual object getFocusedBackground()
		{
			return this.focusedBackground;
		}
		public virtual KStyleState getHover()
		{
			Hash obj = new Hash();
			obj.Add("color", this.hoverColor);
			obj.Add("background", this.hoverBackground);
			return new KStyleState(obj);
		}

		public virtual object getHoverColor()
		{
			return this.hoverColor;
		}

		public virtual object getHoverBackground()
		{
			return this.hoverBackground;
		}

		public virtual KStyleState getNormal()
		{
			Hash obj = new Hash();
			obj.Add("color", this.normalColor);
			obj.Add("background", this.normalBackground);
			return new KStyleState(obj);
		}

		public virtual object getNormalColor()
		{
			return this.normalColor;
		}

		public virtual object getNormalBackground()
		{
			return this.normalBackground;
		}

		/// <summary>
		/// Computes the control rectangle: the outer edge plus the margin, and the content size
		/// plus the padding. For example, left 10, marginLeft 4, width 100 and padding 5 on each
		/// side give x = 14 and width = 110.
		/// </summary>
		public virtual Rect getPosition()
		{
			float y = this.getFloatH(this.top) + this.getFloatH(this.marginTop);
			float x = this.getFloatW(this.left) + this.getFloatW(this.marginLeft);
			float width = this.getFloatW(this.width) + this.getFloatW(this.paddingLeft) + this.getFloatW(this.paddingRight);
			float height = this.getFloatH(this.height) + this.getFloatH(this.paddingTop) + this.getFloatH(this.paddingBottom);
			return new Rect(x, y, width, height);
		}

		/// <summary>
		/// Single-value shorthand sets all four sides to the same raw value.
		/// </summary>
		public virtual void setMargin(object value)
		{
			this.setMargin(value, value, value, value);
		}

		/// <summary>
		/// The arguments follow CSS shorthand order: top, right, bottom, left.
		/// </summary>
		public virtual void setMargin(object top, object right, object bottom, object left)
		{
			this.marginTop = top;
			this.marginRight = right;
			this.marginBottom = bottom;
			this.marginLeft = left;
		}

		public virtual void setPadding(object value)
		{
			this.setPadding(value, value, value, value);
		}

		public virtual void setPadding(object top, object right, object bottom, object left)
		{
			this.paddingTop = top;
			this.paddingRight = right;
			this.paddingBottom = bottom;
			this.paddingLeft = left;
		}

		/// <summary>
		/// True exactly when obj is a GUIBase widget.
		/// </summary>
		public virtual bool isKGUI(object obj)
		{
			return !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((obj as KGUI.GUIBase), null);
		}

		/// <summary>
		/// Resolves a raw style value to pixels. A number is used as is; a string uses its suffix;
		/// a callable is invoked with no arguments. Everything else, a null field or a long
		/// included, yields 0.
		/// </summary>
		public virtual float getFloat(object value, float unit)
		{
			float temp = 0;
			System.Type T = UnityScript.Lang.UnityRuntimeServices.GetTypeOf(value);

			// Only int, float and double are accepted as boxed numbers; other numeric types fall
			// through to 0.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(int)) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(float)) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(double)))
			{ temp = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(value); }
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(string)))
				{
					string s = (string)value;
					// A bare "%" scales by the unit passed in, which is the axis unit for
					// getFloatW and getFloatH. For example, with a 1920-pixel-wide screen, "50%"
					// through getFloatW is 50 * 19.2 = 960.
					if (s.EndsWith("%"))
					{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s.Substring(0, s.Length - 1)) * unit; }
					else
					{
						// "%w" and "%h" force an axis whatever the caller asked for; with a
						// 1080-pixel-high screen, "10%h" gives 10 * 10.8 = 108 even for a width.
						if (s.EndsWith("%w"))
						{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s.Substring(0, s.Length - 2)) * unitW; }
						else
						{
							if (s.EndsWith("%h"))
							{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s.Substring(0, s.Length - 2)) * unitH; }
							else
							{
								// "px" is stripped and the number is used unscaled, the same as a
								// bare numeric string.
								if (s.EndsWith("px"))
								{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s.Substring(0, s.Length - 2)); }
								else
								{
									// "dp" scales by dpi/160; for example, "24dp" on a 320-dpi
									// screen gives 24 * 2 = 48.
									if (s.EndsWith("dp"))
									{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s.Substring(0, s.Length - 2)) * unitDP; }
									else
									{ temp = global::UnityScript.Lang.UnityBuiltins.parseFloat(s); }
								}
							}
						}
					}

				}
				else
				{
					// A callable, such as a FloatCallable linked to another widget, is evaluated
					// on every read; a throw, including a result that cannot be unboxed, gives 0.
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(value as Boo.Lang.ICallable, null))
					{
						try
						{
							temp = Boo.Lang.Runtime.RuntimeServices.UnboxSingle((value as Boo.Lang.ICallable).Call(new object[] { }));
						}
						catch (System.Exception)
						{
							temp = 0;
						}
					}
				}
			}
			return temp;
		}

		/// <summary>
		/// With unit 1 a bare "%" is the percentage number itself, not a screen fraction.
		/// </summary>
		public virtual float getFloat(object value)
		{
			return this.getFloat(value, 1);
		}
		public virtual float getFloatW(object value)
		{
			return this.getFloat(value, this.unitW);
		}

		public virtual float getFloatH(object value)
		{
			return this.getFloat(value, this.unitH);
		}


		/// <summary>
		/// Resolves a background value: a Texture2D is returned unchanged, a string is loaded from
		/// Resources, a callable's result is cast. Anything else, or a failing callable, produces a
		/// new blank 100x100 texture.
		/// </summary>
		public virtual Texture2D getTexture2D(object value)
		{
			Texture2D texture = null;
			System.Type T = UnityScript.Lang.UnityRuntimeServices.GetTypeOf(value);

			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(Texture2D)))
			{
				texture = (Texture2D)value;
			}
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(string)))
				{
					// Resources.Load returns null when nothing is found at that path, so a string
					// value can resolve to a null background.
					texture = Resources.Load((string)value) as Texture2D;
				}
				else
				{
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(value as Boo.Lang.ICallable, null))
					{
						try
						{
							texture = (Texture2D)(value as Boo.Lang.ICallable).Call(new object[] { });
						}
						catch (System.Exception)
						{
							texture = new Texture2D(100, 100);
						}
					}
					else
					{
						texture = new Texture2D(100, 100);
					}

				}
			}
			return texture;
		}

		/// <summary>
		/// Resolves a colour value: a Color is used directly, a string is parsed as hex, a
		/// callable's result is cast. Any other value, or a callable that fails, gives transparent
		/// black.
		/// </summary>
		public virtual Color getColor(object value)
		{
			Color color = new Color();
			System.Type T = UnityScript.Lang.UnityRuntimeServices.GetTypeOf(value);

			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(Color)))
				color = (Color)value;
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(string)))
				{
					color = KGUI.getColorByHex((string)value);
				}
				else
				{
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(value as Boo.Lang.ICallable, null))
					{
						try
						{
							color = (Color)(value as Boo.Lang.ICallable).Call(new object[] { });
						}
						catch (System.Exception)
						{
							color = new Color(0, 0, 0, 0);
						}
					}
					else
					{
						color = new Color(0, 0, 0, 0);
					}
				}
			}
			return color;
		}

		/// <summary>
		/// Normalises a state value to a KStyleState: one is passed through, a Hash is read for its
		/// "color" and "background" keys, and a callable's result is cast. Anything else, or a
		/// callable that throws (which is logged), gives an empty state.
		/// </summary>
		public virtual KGUI.KStyleState getKStyleState(object value)
		{
			System.Type T = UnityScript.Lang.UnityRuntimeServices.GetTypeOf(value);

			KGUI.KStyleState state = null;

			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(KGUI.KStyleState)))
			{
				Debug.Log("getKStyleState(); KStyleState");
				state = (KGUI.KStyleState)value;
			}
			else
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(T, typeof(Hash)))
				{
					Debug.Log("getKStyleState(); Boo.Lang.Hash");
					state = new KGUI.KStyleState((Hash)value);
				}
				else
				{
					Debug.Log("getKStyleState(); default");
					if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((value as Boo.Lang.ICallable), null))
					{
						try
						{
							state = (KGUI.KStyleState)(value as Boo.Lang.ICallable).Call(new object[] { });
						}
						catch (System.Exception e)
						{
							Debug.Log(e);
							state = new KGUI.KStyleState();
						}
					}
					else
					{
						state = new KGUI.KStyleState();
					}
				}
			}
			return state;
		}

		/// <summary>
		/// Copies recognised keys from a CSS-like hash into raw fields, without resolving anything.
		/// Shorthands are read before their specific keys, so specific keys win; for example,
		/// {margin: 10, margin-left: 20} leaves top, right and bottom at 10 and left at 20.
		/// </summary>
		public virtual void parse(Hash style)
		{
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["margin"], null))
				this.setMargin(style["margin"]);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["margin-top"], null))
				this.marginTop = style["margin-top"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["margin-right"], null))
				this.marginRight = style["margin-right"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["margin-bottom"], null))
				this.marginBottom = style["margin-bottom"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["margin-left"], null))
				this.marginLeft = style["margin-left"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["padding"], null))
				this.setPadding(style["padding"]);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["padding-top"], null))
				this.paddingTop = style["padding-top"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["padding-right"], null))
				this.paddingRight = style["padding-right"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["padding-bottom"], null))
				this.paddingBottom = style["padding-bottom"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["padding-left"], null))
				this.paddingLeft = style["padding-left"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["width"], null))
				this.width = style["width"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["height"], null))
				this.height = style["height"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["top"], null))
				this.top = style["top"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["left"], null))
				this.left = style["left"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["right"], null))
				this.right = style["right"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["bottom"], null))
				this.bottom = style["bottom"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["font-size"], null))
				this.fontSize = style["font-size"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["font-style"], null))
				this.fontStyle = style["font-style"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["background"], null))
				this.background = style["background"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["color"], null))
				this.color = style["color"];
			// A state group ("active", "focused", "hover", "normal") sets both its colour and its
			// background first; the following "-color" and "-background" keys then override either
			// one.
			KGUI.KStyleState row = null;
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["active"], null))
			{
				row = this.getKStyleState(style["active"]);
				this.activeColor = row.color;
				this.activeBackground = row.background;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["active-color"], null))
				this.activeColor = style["active-color"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["active-background"], null))
				this.activeBackground = style["active-background"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["focused"], null))
			{
				row = this.getKStyleState(style["focused"]);
				this.focusedColor = row.color;
				this.focusedBackground = row.background;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["focused-color"], null))
				this.focusedColor = style["focused-color"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["focused-background"], null))
				this.focusedBackground = style["focused-background"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["hover"], null))
			{
				row = this.getKStyleState(style["hover"]);
				this.hoverColor = row.color;
				this.hoverBackground = row.background;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["hover-color"], null))
				this.hoverColor = style["hover-color"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["hover-background"], null))
				this.hoverBackground = style["hover-background"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["normal"], null))
			{
				Debug.Log("aaa");
				row = this.getKStyleState(style["normal"]);
				this.normalColor = row.color;
				this.normalBackground = row.background;
			}
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["normal-color"], null))
				this.normalColor = style["normal-color"];
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(style["normal-background"], null))
				this.normalBackground = style["normal-background"];
		}
		/// <summary>
		/// Recomputes unit sizes from the current screen, so percentage and dp values follow
		/// resolution changes whenever buildStyle runs again.
		/// </summary>
		public virtual void calcUnits()
		{
			this.unitW = Screen.width / 100f;
			this.unitH = Screen.height / 100f;
			// For example, a 480-dpi screen gives unitDP 3. Screen.dpi is 0 when Unity cannot
			// determine it, and the fallback of 1 then treats dp as plain pixels.
			this.unitDP = (Screen.dpi / 160f);
			if (this.unitDP == 0)	this.unitDP = 1;
		}
		/// <summary>
		/// Fills the opposite edge from whichever edge is anchored, storing the result as a
		/// resolved float; left takes precedence over right, and top over bottom.
		/// </summary>
		public virtual void calcPosition()
		{
			// For example, left 10, width 100, padding 5 on each side and no margins give right =
			// 10+0+5+100+5+0 = 120; any right value the caller supplied is overwritten.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.left, null))
				this.right = this.getFloatW(this.left) + this.getFloatW(this.marginLeft) + this.getFloatW(this.paddingLeft) + this.getFloatW(this.width) + this.getFloatW(this.paddingRight) + this.getFloatW(this.marginRight);
			else
			{
				// A right-only anchor derives left; left then holds a number, so later calls take
				// the first branch and recompute right from that stored left.
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.right, null))
					this.left = this.getFloatW(this.right) - this.getFloatW(this.marginRight) - this.getFloatW(this.paddingRight) - this.getFloatW(this.width) - this.getFloatW(this.paddingLeft) - this.getFloatW(this.marginLeft);
			}

			// The bottom computed here is what a following chained widget reads as its top, via
			// getBottom.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.top, null))
				this.bottom = this.getFloatH(this.top) + this.getFloatH(this.marginTop) + this.getFloatH(this.paddingTop) + this.getFloatH(this.height) + this.getFloatH(this.paddingBottom) + this.getFloatH(this.marginBottom);
			else
			{
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.bottom, null))
					this.top = this.getFloatH(this.bottom) - this.getFloatH(this.marginBottom) - this.getFloatH(this.paddingBottom) - this.getFloatH(this.height) - this.getFloatH(this.paddingTop) - this.getFloatH(this.marginTop);
			}
		}
		/// <summary>
		/// Writes the resolved style into guiStyle; the order matters because units must exist
		/// before calcPosition, and general colours and backgrounds must be written before the
		/// per-state overrides.
		/// </summary>
		public virtual void buildStyle()
		{
			Debug.Log("buildStyle()");
			this.calcUnits();
			this.calcPosition();
			// After initStyle every padding side holds a value, so this branch runs on every build
			// that follows initStyle.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingLeft, null) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingRight, null) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingTop, null) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingBottom, null))
				this.guiStyle.padding = new RectOffset((int)(this.getFloatW(this.paddingLeft)), (int)(this.getFloatW(this.paddingRight)), (int)(this.getFloatH(this.paddingTop)), (int)(this.getFloatH(this.paddingBottom)));
			// Font size resolves on the vertical axis; for example, "5%" on an 800-pixel-high
			// screen gives 40.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.fontSize, null))
				this.guiStyle.fontSize = (int)(this.getFloatH(this.fontSize));
			
			// fontStyle is applied only when it already holds a FontStyle value; any other type is
			// ignored.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator( UnityScript.Lang.UnityRuntimeServices.GetTypeOf( this.fontStyle), typeof( FontStyle) ) )
				this.guiStyle.fontStyle = ((FontStyle)(this.fontStyle));

			// The general colour goes to all four states; a per-state colour set below then
			// replaces it for that state.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.color, null))
			{
				Color c = this.getColor(this.color);
				this.guiStyle.active.textColor = c;
				this.guiStyle.focused.textColor = c;
				this.guiStyle.hover.textColor = c;
				this.guiStyle.normal.textColor = c;
			}

            // The background value is resolved once and the same texture is shared by all four
            // states.
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.background, null))
            {
				Texture2D c = this.getTexture2D(this.background);
				this.guiStyle.active.background = c;
				this.guiStyle.focused.background = c;
				this.guiStyle.hover.background = c;
				this.guiStyle.normal.background = c;
            }

			// The per-state overrides run last, so they take precedence over the general colour
			// and background.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.activeColor, null))
				this.guiStyle.active.textColor = this.getColor(this.activeColor);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.activeBackground, null))
				this.guiStyle.active.background = this.getTexture2D(this.activeBackground);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.focusedColor, null))
				this.guiStyle.focused.textColor = this.getColor(this.focusedColor);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.focusedBackground, null))
				this.guiStyle.focused.background = this.getTexture2D(this.focusedBackground);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.hoverColor, null))
				this.guiStyle.hover.textColor = this.getColor(this.hoverColor);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.hoverBackground, null))
				this.guiStyle.hover.background = this.getTexture2D(this.hoverBackground);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.normalColor, null))
				this.guiStyle.normal.textColor = this.getColor(this.normalColor);
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.normalBackground, null))
				this.guiStyle.normal.background = this.getTexture2D(this.normalBackground);
		}
		/// <summary>
		/// Fills unset values from a skin style so that buildStyle has complete data; values
		/// already set are kept.
		/// </summary>
		public virtual void initStyle(GUIStyle defStyle)
		{
			Debug.Log("initStyle");
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingLeft, null))
				this.paddingLeft = defStyle.padding.left;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingRight, null))
				this.paddingRight = defStyle.padding.right;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingTop, null))
				this.paddingTop = defStyle.padding.top;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.paddingBottom, null))
				this.paddingBottom = defStyle.padding.bottom;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.fontSize, null))
				this.fontSize = defStyle.fontSize;
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.fontStyle, null))
				this.fontStyle = defStyle.fontStyle;

			// Per-state colours are defaulted only when no general colour is given, because
			// buildStyle writes per-state colours after the general one and filled-in skin
			// defaults would hide it.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.color, null))
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.activeColor, null))
					this.activeColor = defStyle.active.textColor;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.focusedColor, null))
					this.focusedColor = defStyle.focused.textColor;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.hoverColor, null))
					this.hoverColor = defStyle.hover.textColor;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.normalColor, null))
					this.normalColor = defStyle.normal.textColor;
			}
			// Per-state backgrounds follow the same rule, so a general background is not masked by
			// the skin's state textures.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.background, null))
			{
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.activeBackground, null))
					this.activeBackground = defStyle.active.background;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.focusedBackground, null))
					this.focusedBackground = defStyle.focused.background;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.hoverBackground, null))
					this.hoverBackground = defStyle.hover.background;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.normalBackground, null))
					this.normalBackground = defStyle.normal.background;
			}
		}
	}

    /// <summary>
    /// A drawable widget: lazily builds its GUIStyle and Rect, tracks a current value that
    /// subclasses update from the Unity control, and fires an on-change callback when a draw alters
    /// that value.
    /// </summary>
    [System.Serializable]
    public class GUIBase : KGUI.KStyle
    {
        /// <summary>
        /// The widget's current value (text, bool, index or float), read and written by the
        /// subclass draw; callers can also set it to change what the control shows.
        /// </summary>
        public object value;
        /// <summary>
        /// Snapshot of value taken just before the Unity control runs, which checkChange compares
        /// against.
        /// </summary>
        private object _value;
        /// <summary>
        /// Cached control rectangle, recomputed only when a rebuild happens.
        /// </summary>
        public Rect position;
        /// <summary>
        /// Set to true to make the next draw rerun buildStyle and getPosition, for example after
        /// style fields or the screen size change.
        /// </summary>
        public bool needBuild;
        /// <summary>
        /// Defaults to a no-op, so change() is valid before any handler is attached.
        /// </summary>
        private global::Boo.Lang.ICallable onChangeFunction;

        /// <summary>
        /// init is virtual, so a subclass override runs from here, before the subclass constructor
        /// body.
        /// </summary>
        public GUIBase()
        {
            Debug.Log("GUIBase Constructor()");
            this.init();
        }

        public GUIBase(Hash style)
            : base(style)
        {
            Debug.Log("GUIBase Constructor(style)");
            this.init();
        }

        /// <summary>
        /// On first draw, copies the named skin style, fills defaults and forces a build; on later
        /// draws it rebuilds only when needBuild is set. Because it reads the GUI skin, it must run
        /// inside OnGUI.
        /// </summary>
        public virtual void draw(string guiName)
        {
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.guiStyle, null))
            {
                // The string converts implicitly to the current skin's style of that name, and
                // that style is copied, so edits to guiStyle do not touch the skin.
                this.guiStyle = new GUIStyle(guiName);
                base.initStyle(this.guiStyle);
                this.needBuild = true;
            }
            if (this.needBuild)
            {
                base.buildStyle();
                this.position = this.getPosition();
                this.needBuild = false;
            }
            // Taken after the build but before the subclass replaces value with the control's
            // result; OnGUI's checkChange then sees this draw's before and after values.
            this._value = this.value;
        }

        public virtual void draw()
        {
            this.draw(string.Empty);
        }

        /// <summary>
        /// Replaces the single change handler; only the last one set is kept.
        /// </summary>
        public virtual void change(global::Boo.Lang.ICallable func)
        {
            this.onChangeFunction = func;
        }

        /// <summary>
        /// Invokes the handler with this widget as its only argument.
        /// </summary>
        public virtual void change()
        {
            this.onChangeFunction.Call(new object[] {this});
        }

        /// <summary>
        /// Compares with Boo runtime equality and fires only on a difference, so widgets without a
        /// value, such as labels and boxes, compare null to null and never fire.
        /// </summary>
        public virtual void checkChange()
        {
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this._value, this.value))
                this.change();
        }

        /// <summary>
        /// Resets the change handler; subclasses extend this to reset their own handlers and must
        /// call the base version.
        /// </summary>
        public virtual void init()
        {
            this.onChangeFunction = new ActionCallable(
                    () => { }
                    );

        }
    }
	/// <summary>
	/// A button that uses RepeatButton to report press, hold, release and click, each through its
	/// own replaceable callback that receives the button.
	/// </summary>
	[System.Serializable]
	public class KButton : KGUI.GUIBase
	{
		public string text;
		private global::Boo.Lang.ICallable onClickFunction;
		private global::Boo.Lang.ICallable onHoldFunction;
		private global::Boo.Lang.ICallable onMouseDownFunction;
		private global::Boo.Lang.ICallable onMouseUpFunction;
		/// <summary>
		/// True while a press is in progress; it separates the first true frame (mouse down) from
		/// later ones (hold).
		/// </summary>
		private bool flag;

		public KButton(string text, Hash style)
			: base(style)
		{
			this.text = text;
			this.init();
		}

		/// <summary>
		/// Gives every button callback a no-op default so that draw can call them unconditionally.
		/// </summary>
		public override void init()
		{
			base.init();
			this.onClickFunction = new ActionCallable(
				() => {}
			);
			this.onHoldFunction = new ActionCallable(
				() => {}
			);
			this.onMouseDownFunction = new ActionCallable(
				() => {}
			);
			this.onMouseUpFunction = new ActionCallable(
				() => {}
			);
		}

		public override void draw()
		{
			base.draw("button");
			// RepeatButton returns true for as long as the button is held, not just once, so value
			// is true across the whole press.
			this.value = GUI.RepeatButton(this.position, this.text, this.guiStyle);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(this.value))
			{
				// The first true result after release fires mouseDown and sets flag; later true
				// results fire hold.
				if (this.flag)
					this.onHoldFunction.Call(new object[] { this });
				else
				{
					this.onMouseDownFunction.Call(new object[] { this });
					this.flag = true;
				}
			}
			else
			{
				// Release is acted on only during a Repaint event; a false result in any other
				// event pass leaves flag set. mouseUp fires before click.
				if (Event.current.type == EventType.Repaint && this.flag)
				{
					this.onMouseUpFunction.Call(new object[] { this });
					this.onClickFunction.Call(new object[] { this });
					this.flag = false;
				}
			}
		}

		/// <summary>
		/// Replaces the click handler; the no-op default is discarded.
		/// </summary>
		public virtual void click(global::Boo.Lang.ICallable func)
		{
			this.onClickFunction = func;
		}

		/// <summary>
		/// Runs the click handler directly, without any mouse input.
		/// </summary>
		public virtual void click()
		{
			this.onClickFunction.Call(new object[] { this });
		}

		public virtual void hold(global::Boo.Lang.ICallable func)
		{
			this.onHoldFunction = func;
		}

		public virtual void hold()
		{
			this.onHoldFunction.Call(new object[] { this });
		}

		public virtual void mouseDown(global::Boo.Lang.ICallable func)
		{
			this.onMouseDownFunction = func;
		}

		public virtual void mouseDown()
		{
			this.onMouseDownFunction.Call(new object[] { this });
		}

		public virtual void mouseUp(global::Boo.Lang.ICallable func)
		{
			this.onMouseUpFunction = func;
		}

		public virtual void mouseUp()
		{
			this.onMouseUpFunction.Call(new object[] { this });
		}
	}

	/// <summary>
	/// Draws static text with the label skin style; it never sets value.
	/// </summary>
	[System.Serializable]
	public class KLabel : KGUI.GUIBase
	{
		public string text;

		public KLabel(string text, Hash style)
			: base(style)
		{
			this.text = text;
		}

		public override void draw()
		{
			base.draw("label");
			GUI.Label(this.position, this.text, this.guiStyle);
		}
	}

	/// <summary>
	/// Single-line text input whose value holds the current text, starting from defText.
	/// </summary>
	[System.Serializable]
	public class KTextField : KGUI.GUIBase
	{
		public KTextField(string defText, Hash style) : base(style)
		{
			this.value = defText;
		}

		public override void draw()
		{
			base.draw("textfield");
			// value is coerced to a string before each draw, and the edited text returned by Unity
			// becomes the new value.
			this.value = GUI.TextField(this.position, (string)Boo.Lang.Runtime.RuntimeServices.Coerce(this.value, typeof(string)), this.guiStyle);
		}
	}

	[System.Serializable]
	public class KTextArea : KGUI.GUIBase
	{
		public KTextArea(string defText, Hash style) : base(style)
		{
			this.value = defText;
		}

		public override void draw()
		{
			base.draw("textarea");
			this.value = GUI.TextArea(this.position, (string)Boo.Lang.Runtime.RuntimeServices.Coerce(this.value, typeof(string)), this.guiStyle);
		}
	}

	/// <summary>
	/// Checkbox whose value holds a bool, converted with Convert.ToBoolean before each draw.
	/// </summary>
	[System.Serializable]
	public class KToggle : KGUI.GUIBase
	{
		public string text;
		
		public KToggle(string text, bool defValue, Hash style)
			: base(style)
		{
			this.text = text;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("Toggle");
			this.value = GUI.Toggle(this.position, Convert.ToBoolean(this.value), this.text, this.guiStyle);
		}
	}

	/// <summary>
	/// Row of buttons whose value holds the selected index into texts.
	/// </summary>
	[System.Serializable]
	public class KToolbar : KGUI.GUIBase
	{
		public string[] texts;

		public KToolbar(string[] texts, int defValue, Hash style) : base(style)
		{
			this.texts = texts;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("toolbar");
			this.value = GUI.Toolbar(this.position, Convert.ToInt32(this.value), this.texts, this.guiStyle);
		}
	}

	/// <summary>
	/// Grid of buttons laid out cols per row, whose value holds the selected index into texts.
	/// </summary>
	[System.Serializable]
	public class KSelectionGrid : KGUI.GUIBase
	{
		public string[] texts;
		public int cols;

		public KSelectionGrid(string[] texts, int cols, int defValue, Hash style) : base(style)
		{
			this.texts = texts;
			this.cols = cols;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("selectiongrid");
			this.value = GUI.SelectionGrid(this.position, Convert.ToInt32(this.value), this.texts, this.cols, this.guiStyle);
		}
	}

	/// <summary>
	/// Horizontal slider whose value holds a float between leftValue and rightValue.
	/// </summary>
	[System.Serializable]
	public class KHorizontalSlider : KGUI.GUIBase
	{
		public float leftValue;
		public float rightValue;

		public KHorizontalSlider(float leftValue, float rightValue, float defValue, Hash style) : base(style)
		{
			this.leftValue = leftValue;
			this.rightValue = rightValue;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("horizontalslider");
			// The thumb style is copied from the skin on every draw and is not part of the KStyle
			// build, so style settings do not reach the thumb.
			GUIStyle thumbStyle = new GUIStyle("horizontalsliderthumb");
			this.value = GUI.HorizontalSlider(this.position, Convert.ToSingle(this.value), this.leftValue, this.rightValue, this.guiStyle, thumbStyle);
		}
	}

	/// <summary>
	/// Vertical slider whose value holds a float between topValue and bottomValue, with its thumb
	/// style copied from the skin on every draw.
	/// </summary>
	[System.Serializable]
	public class KVerticalSlider : KGUI.GUIBase
	{
		public float topValue;
		public float bottomValue;

		public KVerticalSlider(float topValue, float bottomValue, float defValue, Hash style) : base(style)
		{
			this.topValue = topValue;
			this.bottomValue = bottomValue;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("verticalslider");
			GUIStyle thumbStyle = new GUIStyle("verticalsliderthumb");
			this.value = GUI.VerticalSlider(this.position, Convert.ToSingle(this.value), this.topValue, this.bottomValue, this.guiStyle, thumbStyle);
		}
	}

	/// <summary>
	/// Horizontal scrollbar whose value is the float scroll position; size is the thumb's extent in
	/// the same units as leftValue and rightValue.
	/// </summary>
	[System.Serializable]
	public class KHorizontalScrollbar : KGUI.GUIBase
	{
		public float size;
		public float leftValue;
		public float rightValue;
		
		public KHorizontalScrollbar(float size, float leftValue, float rightValue, float defValue, Hash style) : base(style)
		{
			this.size = size;
			this.leftValue = leftValue;
			this.rightValue = rightValue;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("horizontalscrollbar");
			this.value = GUI.HorizontalScrollbar(this.position, Convert.ToSingle(this.value), this.size, this.leftValue, this.rightValue, this.guiStyle);
		}
	}

	/// <summary>
	/// Vertical scrollbar whose value is the float scroll position; size is the thumb's extent in
	/// the same units as topValue and bottomValue.
	/// </summary>
	[System.Serializable]
	public class KVerticalScrollbar : KGUI.GUIBase
	{
		public float size;
		public float topValue;
		public float bottomValue;

		public KVerticalScrollbar(float size, float topValue, float bottomValue, float defValue, Hash style) : base(style)
		{
			this.size = size;
			this.topValue = topValue;
			this.bottomValue = bottomValue;
			this.value = defValue;
		}

		public override void draw()
		{
			base.draw("verticalscrollbar");
			this.value = GUI.VerticalScrollbar(this.position, Convert.ToSingle(this.value), this.size, this.topValue, this.bottomValue, this.guiStyle);
		}
	}

	/// <summary>
	/// Draws a styled box with the box skin style; like the label, it holds no value.
	/// </summary>
	[System.Serializable]
	public class KBox : KGUI.GUIBase
	{
		public string text;

		public KBox(string text, Hash style) : base(style)
		{
			this.text = text;
		}

		public override void draw()
		{
			base.draw("box");
			GUI.Box(this.position, this.text, this.guiStyle);
		}
	}
}
