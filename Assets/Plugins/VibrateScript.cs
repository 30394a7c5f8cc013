/*
 * Vibrates the Android device for the given milliseconds by fetching the vibrator system service
 * through the current Unity activity.
 */
using UnityEngine;
public class VibrateScript
{
    public static void vibrate(long ms)
    {
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject javaObj = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] { "vibrator" });
        javaObj.Call("vibrate", new object[] { ms });
        // Releases the Java references in reverse order of acquisition.
        javaObj.Dispose();
        currentActivity.Dispose();
        unityClass.Dispose();
    }
}
