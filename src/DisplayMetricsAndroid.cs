/*
 * Reads the Android screen density from the current activity's DisplayMetrics through JNI, doing
 * the full lookup again on every property read.
 */
using UnityEngine;

/// <summary>
/// The Android display density, read from the activity's DisplayMetrics through JNI.
/// </summary>
public static class DisplayMetricsAndroid {
	public static float XDPI { get { return ReadMetric("xdpi"); } }
	public static float YDPI { get { return ReadMetric("ydpi"); } }

	private static float ReadMetric(string _Field) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject metrics = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getDisplayMetrics");
			// _Field must name a public float field of the Java DisplayMetrics object, such as
			// "xdpi", since it is read as a field and not through a getter.
			return metrics.Get<float>(_Field);
		}
	}
}
