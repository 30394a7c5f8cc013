// Stand-in for the Unity player: the scene list and the frame loop (Engine, not a Unity class), and the engine services
// that the game calls: Time, Screen, Application, Debug, PlayerPrefs, Input with Touch, Handheld and WWW.
// The player that starts it (example/) builds the scenes and feeds the input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Every object of the loaded scene, in the order of creation; prefabs are kept out.
		public static readonly List<GameObject> objects = new List<GameObject>();

		// The scenes that Application.LoadLevel can load, each built by its own code.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static string sceneName;

		public static bool quit;

		internal static readonly List<Object> destroyQueue = new List<Object>();

		internal static string levelToLoad;

		static readonly List<Event> events = new List<Event>();

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects)
				go.destroyed = true;
			objects.Clear();
			destroyQueue.Clear();
			sceneName = name;
			scenes[name]();
		}

		// Keeps an object and its children out of the scene, as a prefab is until it is instantiated.
		public static void MakePrefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
				MakePrefab(child.gameObject);
		}

		// Mouse input in pixels from the top-left corner; it reaches the game in the next frame.
		public static void MouseDown(float x, float y, int button)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			events.Add(new Event { type = EventType.MouseDown, button = button, mousePosition = new Vector2(x, y) });
		}

		public static void MouseUp(int button)
		{
			Vector3 p = Input.mousePosition;
			events.Add(new Event { type = EventType.MouseUp, button = button, mousePosition = new Vector2(p.x, Screen.height - p.y) });
		}

		public static void Keys(string text)
		{
			foreach (char c in text)
				events.Add(new Event { type = EventType.KeyDown, character = c });
		}

		// One finger for each position, from the top-left corner; fingers held after this frame become Stationary.
		public static void Touch(TouchPhase phase, params Vector2[] positions)
		{
			Input.pending = phase;
			Input.pendingPositions = positions;
		}

		public static void Frame()
		{
			Time.frameCount++;
			Input.BeginFrame(events);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "Update");
			events.Add(new Event { type = EventType.Repaint });
			foreach (Event e in events)
			{
				GUI.Begin(e);
				foreach (MonoBehaviour b in Behaviours())
				{
					GUI.changed = false;
					Call(b, "OnGUI");
				}
			}
			events.Clear();
			Input.EndFrame();
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (Object o in destroyQueue)
				if (o is GameObject)
					DestroyNow((GameObject)o);
			destroyQueue.Clear();
			objects.RemoveAll(go => go.destroyed);
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				if (scenes.ContainsKey(name))
					LoadScene(name);
				else
					Debug.Log("Level '" + name + "' couldn't be loaded");
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			go.transform.SetParent(null, false);
			Mark(go);
		}

		static void Mark(GameObject go)
		{
			go.destroyed = true;
			foreach (Transform child in go.transform.children)
				Mark(child.gameObject);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		// As Unity: the message is sent to public and private methods alike; an exception is logged and the frame goes on.
		static void Call(MonoBehaviour b, string message)
		{
			if (b.isNull)
				return;
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null)
				return;
			try
			{
				m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	// Fixed frames of 1/30 s.
	public static class Time
	{
		public static int frameCount { get; internal set; }

		public static float time { get { return frameCount / 30f; } }

		public static float deltaTime { get { return 1f / 30; } }
	}

	// A portrait phone.
	public static class Screen
	{
		public static int width { get { return 720; } }

		public static int height { get { return 1280; } }

		public static float dpi { get { return 320; } }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static int targetFrameRate { get; set; }

		// The stand-in runs as the phone build; a player may say otherwise.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("vibrate");
		}
	}

	public static class WWW
	{
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	// Kept in a file, so that they survive a restart as on a phone: playerprefs.txt in the working folder,
	// or the file that the environment variable DIGMINES_PREFS names.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string loadedFrom;

		static string path
		{
			get { return Environment.GetEnvironmentVariable("DIGMINES_PREFS") ?? "playerprefs.txt"; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (loadedFrom != path)
				{
					loadedFrom = path;
					values = new Dictionary<string, object>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] f = line.Split(new[] { '\t' }, 3);
							values[f[1]] = f[0] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture)
								: f[0] == "f" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }

		public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0; }

		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
				lines.Add((kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
					+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public int tapCount;
	}

	// Pixels from the bottom-left corner, as Unity's.
	public static class Input
	{
		static readonly bool[] buttonDown = new bool[3];

		static Touch[] touches = new Touch[0];

		static float lastTapTime = float.NegativeInfinity;

		static Vector2 lastTapPosition;

		static int lastTapCount;

		internal static TouchPhase pending;

		internal static Vector2[] pendingPositions;

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }

		internal static void BeginFrame(List<Event> events)
		{
			foreach (Event e in events)
				if (e.type == EventType.MouseDown)
					buttonDown[e.button] = true;
			if (pendingPositions == null)
				return;
			Touch[] next = new Touch[Math.Max(touches.Length, pendingPositions.Length)];
			Array.Copy(touches, next, touches.Length);
			for (int i = 0; i < pendingPositions.Length; i++)
			{
				Vector2 p = new Vector2(pendingPositions[i].x, Screen.height - pendingPositions[i].y);
				next[i].fingerId = i;
				next[i].position = p;
				next[i].phase = pending;
				if (pending == TouchPhase.Began)
					next[i].tapCount = i == 0 && Time.time - lastTapTime <= 0.5f && (p - lastTapPosition).magnitude < 50 ? lastTapCount + 1 : 1;
			}
			touches = next;
			pendingPositions = null;
		}

		internal static void EndFrame()
		{
			Array.Clear(buttonDown, 0, buttonDown.Length);
			List<Touch> held = new List<Touch>();
			foreach (Touch t in touches)
				if (t.phase == TouchPhase.Ended)
				{
					if (t.fingerId == 0)
					{
						lastTapTime = Time.time;
						lastTapPosition = t.position;
						lastTapCount = t.tapCount;
					}
				}
				else
				{
					Touch s = t;
					s.phase = TouchPhase.Stationary;
					held.Add(s);
				}
			touches = held.ToArray();
		}
	}
}
