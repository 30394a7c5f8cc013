// Stand-in for Unity's immediate-mode GUI: GUI controls answering the current Event as Unity's do, GUIStyle, Event.
// Nothing is drawn: each control drawn at Repaint is recorded (kind, rect, text) for the player to show.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7 }

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public int button;
		public char character;

		public static Event current { get; internal set; }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public RectOffset padding = new RectOffset();
		public int fontSize;
		public FontStyle fontStyle;
		public GUIStyleState active = new GUIStyleState(), focused = new GUIStyleState(), hover = new GUIStyleState(), normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			active = Copy(other.active);
			focused = Copy(other.focused);
			hover = Copy(other.hover);
			normal = Copy(other.normal);
		}

		static GUIStyleState Copy(GUIStyleState s)
		{
			return new GUIStyleState { textColor = s.textColor, background = s.background };
		}

		// A style of the skin by its name; the stand-in's skin is plain, the same for every name.
		public static implicit operator GUIStyle(string str)
		{
			return new GUIStyle();
		}
	}

	public static class GUI
	{
		public class Control
		{
			public string kind, text;
			public Rect rect;
		}

		// The controls drawn at the last Repaint.
		public static readonly List<Control> drawn = new List<Control>();

		public static bool changed;

		static bool held;

		static Vector2 downPosition;

		static Rect? keyboardFocus;

		static Event e { get { return Event.current; } }

		internal static void Begin(Event ev)
		{
			if (ev.type == EventType.Repaint)
			{
				ev.mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				drawn.Clear();
			}
			else if (ev.type == EventType.MouseDown && ev.button == 0)
			{
				held = true;
				downPosition = ev.mousePosition;
			}
			else if (ev.type == EventType.MouseUp && ev.button == 0)
				held = false;
			Event.current = ev;
		}

		static bool Clicked(Rect r)
		{
			return e.type == EventType.MouseUp && e.button == 0 && r.Contains(e.mousePosition) && r.Contains(downPosition);
		}

		static void Draw(string kind, Rect r, string text)
		{
			if (e.type == EventType.Repaint)
				drawn.Add(new Control { kind = kind, rect = r, text = text });
		}

		public static bool Button(Rect position, string text)
		{
			Draw("Button", position, text);
			return Clicked(position);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, image, null);
		}

		/// <summary>
		/// The style is ignored and only the image's name is recorded as the text; Unity draws the
		/// image with the given style.
		/// </summary>
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Button(position, image == null ? "" : image.name);
		}

		// True at each Repaint while the mouse that went down on it is held inside it, and when it comes up inside.
		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			Draw("RepeatButton", position, text);
			return Clicked(position) || (e.type == EventType.Repaint && held && position.Contains(downPosition) && position.Contains(e.mousePosition));
		}

		/// <summary>
		/// The style argument is ignored by every control in this stub, whereas Unity sizes, pads
		/// and colors the control by it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("Label", position, text);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Draw("Box", position, text);
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			return Typed("TextField", position, text);
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			return Typed("TextArea", position, text);
		}

		// A click gives the field the keyboard; typed keys then go into it.
		static string Typed(string kind, Rect r, string text)
		{
			if (e.type == EventType.MouseDown && e.button == 0)
			{
				if (r.Contains(e.mousePosition))
					keyboardFocus = r;
				else if (keyboardFocus.Equals(r))
					keyboardFocus = null;
			}
			else if (e.type == EventType.KeyDown && keyboardFocus.Equals(r))
			{
				text = e.character == '\b' ? text.Substring(0, System.Math.Max(0, text.Length - 1)) : text + e.character;
				changed = true;
			}
			Draw(kind, r, text);
			return text;
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			if (Clicked(position))
			{
				value = !value;
				changed = true;
			}
			Draw("Toggle", position, text + (value ? " [on]" : " [off]"));
			return value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			return Grid("Toolbar", position, selected, texts, texts.Length);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			return Grid("SelectionGrid", position, selected, texts, xCount);
		}

		static int Grid(string kind, Rect r, int selected, string[] texts, int cols)
		{
			if (Clicked(r))
			{
				int rows = (texts.Length + cols - 1) / cols;
				int i = (int)((e.mousePosition.y - r.y) / (r.height / rows)) * cols + (int)((e.mousePosition.x - r.x) / (r.width / cols));
				if (i < texts.Length && i != selected)
				{
					selected = i;
					changed = true;
				}
			}
			Draw(kind, r, string.Join("|", texts) + " #" + selected);
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			return Slide("HorizontalSlider", position, value, leftValue, rightValue, true);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			return Slide("VerticalSlider", position, value, topValue, bottomValue, false);
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			return Slide("HorizontalScrollbar", position, value, leftValue, rightValue - size, true);
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
		{
			return Slide("VerticalScrollbar", position, value, topValue, bottomValue - size, false);
		}

		// The value under the mouse that went down on it.
		static float Slide(string kind, Rect r, float value, float from, float to, bool horizontal)
		{
			// Only the press sets the value here, from where it lands; Unity's sliders and
			// scrollbars also follow the mouse while it is dragged.
			if (e.type == EventType.MouseDown && e.button == 0 && r.Contains(e.mousePosition))
			{
				float t = horizontal ? (e.mousePosition.x - r.x) / r.width : (e.mousePosition.y - r.y) / r.height;
				float v = from + (to - from) * t;
				if (v != value)
				{
					value = v;
					changed = true;
				}
			}
			Draw(kind, r, value.ToString(CultureInfo.InvariantCulture));
			return value;
		}
	}
}
