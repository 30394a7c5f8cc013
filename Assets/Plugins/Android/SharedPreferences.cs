/*
 * Reads and writes typed key/value settings in Android's default SharedPreferences store through
 * Unity's Java bridge. init must run first. It records whether the app is on Android; elsewhere
 * every call does nothing, getters return the supplied default and contains returns false. On
 * Android it keeps the preferences object and one editor in static fields shared by all methods,
 * and dispose releases both.
 */
using UnityEngine;

[System.Serializable]
public class SharedPreferences : MonoBehaviour
{

	[System.NonSerialized]
	static bool isAndroid;
	[System.NonSerialized]
	static AndroidJavaObject prefs;
	[System.NonSerialized]
	static AndroidJavaObject prefsEditor;

	public SharedPreferences ()
	{
	}


	public static void init ()
	{
		if (Application.platform == RuntimePlatform.Android)
			isAndroid = true;
		else {
			isAndroid = false;
			return;
		}

		// The current activity is the Context that getDefaultSharedPreferences needs to locate the
		// app's default store.
		AndroidJavaClass activityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
	 
		AndroidJavaClass preferenceClass = new AndroidJavaClass ("android.preference.PreferenceManager");
            
		prefs = preferenceClass.CallStatic<AndroidJavaObject> ("getDefaultSharedPreferences", currentActivity);
		// One editor is created here and reused by every put method rather than opened per write.
		prefsEditor = prefs.Call<AndroidJavaObject> ("edit"); 
		
		// Only the lookup helpers are released; prefs and prefsEditor stay alive for later calls.
		activityClass.Dispose ();
		currentActivity.Dispose ();
		preferenceClass.Dispose ();
	}

	public static void dispose ()
	{
		if (!isAndroid)
			return; 
		// After this, init must run again before any get or put on Android.
		prefs.Dispose ();
		prefsEditor.Dispose ();
	}

	public static bool contains (string key)
	{
		if (!isAndroid)
			return false;
		return prefs.Call<bool> ("contains", key);
	}

	public static bool getBoolean (string key, bool defValue)
	{
		if (!isAndroid)
			return defValue;
		return prefs.Call<bool> ("getBoolean", key, defValue);
	}

	public static void putBoolean (string key, bool value)
	{
		if (!isAndroid)
			return;
		prefsEditor.Call ("putBoolean", key, value);
		// apply is called after each put, so every value is committed on its own, in memory at
		// once and to disk in the background.
		prefsEditor.Call ("apply");
	}

	public static int getInt (string key, int defValue)
	{
		if (!isAndroid)
			return defValue;
		return prefs.Call<int> ("getInt", key, defValue);
	} 

	public static void putInt (string key, int value)
	{
		if (!isAndroid)
			return;
		prefsEditor.Call ("putInt", key, value);
		prefsEditor.Call ("apply");
	}

	public static float getFloat (string key, float defValue)
	{
		if (!isAndroid)
			return defValue;
		return prefs.Call<float> ("getFloat", key, defValue);
	} 

	public static void putFloat (string key, float value)
	{
		if (!isAndroid)
			return;
		prefsEditor.Call ("putFloat", key, value);
		prefsEditor.Call ("apply");
	}

	public static long getLong (string key, long defValue)
	{
		if (!isAndroid)
			return defValue;
		return prefs.Call<long> ("getLong", key, defValue);
	} 

	public static void putLong (string key, long value)
	{
		if (!isAndroid)
			return;
		prefsEditor.Call ("putLong", key, value);
		prefsEditor.Call ("apply");
	}

	public static string getString (string key, string defValue)
	{
		if (!isAndroid)
			return defValue;
		return prefs.Call<string> ("getString", key, defValue);
	} 

	public static void putString (string key, string value)
	{
		if (!isAndroid)
			return;
		prefsEditor.Call ("putString", key, value);
		prefsEditor.Call ("apply");
	}

}
