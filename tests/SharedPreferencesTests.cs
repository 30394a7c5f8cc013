/*
 * Checks the SharedPreferences wrapper on and off Android: on Android each value type written is
 * read back, while elsewhere writes are dropped and the getters answer their defaults. Each test
 * sets Application.platform before calling init.
 */
using UnityEngine;
using Xunit;

public class SharedPreferencesTests
{
	[Fact]
	public void OnAndroidEachTypeIsStoredAndReadBack()
	{
		Application.platform = RuntimePlatform.Android;
		SharedPreferences.init();
		Assert.False(SharedPreferences.contains("test_int"));
		Assert.Equal(-1, SharedPreferences.getInt("test_int", -1));
		SharedPreferences.putBoolean("test_bool", true);
		SharedPreferences.putInt("test_int", 42);
		SharedPreferences.putFloat("test_float", 1.5f);
		// 1L << 40 is out of int range, so this checks that a long keeps its full width.
		SharedPreferences.putLong("test_long", 1L << 40);
		SharedPreferences.putString("test_string", "日本");
		Assert.True(SharedPreferences.contains("test_int"));
		Assert.True(SharedPreferences.getBoolean("test_bool", false));
		Assert.Equal(42, SharedPreferences.getInt("test_int", 0));
		Assert.Equal(1.5f, SharedPreferences.getFloat("test_float", 0));
		Assert.Equal(1L << 40, SharedPreferences.getLong("test_long", 0));
		Assert.Equal("日本", SharedPreferences.getString("test_string", null));
	}

	[Fact]
	public void OffAndroidItAnswersItsDefaultsAndStoresNothing()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		SharedPreferences.init();
		SharedPreferences.putInt("off_android", 7);
		Assert.False(SharedPreferences.contains("off_android"));
		Assert.Equal(7, SharedPreferences.getInt("off_android", 7));
		Assert.True(SharedPreferences.getBoolean("off_android", true));
		Assert.Equal("x", SharedPreferences.getString("off_android", "x"));
		// Re-initialising on Android shows that the off-Android write never reached storage.
		Application.platform = RuntimePlatform.Android;
		SharedPreferences.init();
		Assert.False(SharedPreferences.contains("off_android"));
	}
}
