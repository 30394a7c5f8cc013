// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject) and the Java side it reaches:
// it answers the calls that the game makes. The vibrator service prints what it would do; the default shared
// preferences are a key-value store held by the process, changed through an editor when it applies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Held only in memory for the life of the process, so nothing survives a restart, unlike
		/// Android's shared preferences, which are saved to a file.
		/// </summary>
		static readonly Dictionary<string, object> sharedPreferences = new Dictionary<string, object>();

		protected readonly string className;

		readonly Dictionary<string, object> edits = new Dictionary<string, object>();

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(methodName, args);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		object Invoke(string methodName, object[] args)
		{
			switch (className + "." + methodName)
			{
				case "android.app.Activity.getSystemService":
					if ((string)args[0] == "vibrator")
						return new AndroidJavaObject("android.os.Vibrator");
					return null;
				case "android.os.Vibrator.vibrate":
					Console.WriteLine("vibrate " + args[0] + " ms");
					return null;
				case "android.content.SharedPreferences.contains":
					return sharedPreferences.ContainsKey((string)args[0]);
				case "android.content.SharedPreferences.getBoolean":
				case "android.content.SharedPreferences.getInt":
				case "android.content.SharedPreferences.getFloat":
				case "android.content.SharedPreferences.getLong":
				case "android.content.SharedPreferences.getString":
					object value;
					return sharedPreferences.TryGetValue((string)args[0], out value) ? value : args[1];
				case "android.content.SharedPreferences.edit":
					return new AndroidJavaObject("android.content.SharedPreferences$Editor");
				case "android.content.SharedPreferences$Editor.putBoolean":
				case "android.content.SharedPreferences$Editor.putInt":
				case "android.content.SharedPreferences$Editor.putFloat":
				case "android.content.SharedPreferences$Editor.putLong":
				case "android.content.SharedPreferences$Editor.putString":
					edits[(string)args[0]] = args[1];
					return this;
				case "android.content.SharedPreferences$Editor.apply":
					foreach (KeyValuePair<string, object> kv in edits)
						sharedPreferences[kv.Key] = kv.Value;
					edits.Clear();
					return null;
			}
			throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}

		/// <summary>
		/// Empty in this stub; Unity's Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className + "." + fieldName == "com.unity3d.player.UnityPlayer.currentActivity")
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			throw new InvalidOperationException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className + "." + methodName == "android.preference.PreferenceManager.getDefaultSharedPreferences")
				return (T)(object)new AndroidJavaObject("android.content.SharedPreferences");
			throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + methodName);
		}
	}
}
