/*
 * Sends the player to the store page for rating the app. CanShowRateApp reports whether the
 * platform is on its list, and OpenRateDialog picks a store by platform using identifiers read
 * from PrefMgr. iOS and macOS open a store URL, while Android sends a VIEW intent through the
 * current Unity activity.
 */
using UnityEngine;

public class RateApp
{
	/// <summary>
	/// The private constructor keeps the class static-only.
	/// </summary>
	private RateApp()
	{
	}
	
	public static bool CanShowRateApp()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
			return true;
		default:
			return false;
		}
	}
	
	public static void OpenRateDialog()
	{
		// Only the iPhone, Android and OSX player branches do anything; every other platform
		// returns without opening anything.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			OpenRateDialogIOS(PrefMgr.GetAppIdIOS());
		}
			
		if (Application.platform == RuntimePlatform.Android)
		{
			OpenRateDialogAndroid(PrefMgr.GetAppName());	
		}
		
		if (Application.platform == RuntimePlatform.OSXPlayer ){
			OpenRateDialogOSX(PrefMgr.GetAppIdOSX());
		}
	}
	
	/// <summary>
	/// Opens the rate dialog OSX.
	/// </summary>
	/// <a href="http://developer.apple.com/library/mac/#releasenotes/General/WhatsNewInSnowLeopard/Articles/Safari.html">Mac App Link Creation</a>
	/// <param name="appId">App identifier.</param>
	static void OpenRateDialogOSX(string appId){
		string finalUrl = "macappstore://itunes.apple.com/app/id" + appId;
		Application.OpenURL(finalUrl);
	}
	
	/// <summary>
	/// Opens the rate dialog iOS.
	/// </summary>
	/// <a href="http://apple.stackexchange.com/questions/11620/deep-linking-the-app-store-ios5">Deeplink Stackoverflow</a>
	/// <param name="appId">App identifier.</param>
	private static void OpenRateDialogIOS(string appId)
	{
		string finalUrl =	"itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?" +
							"type=Purple+Software&" +
							"id="+ appId;
		Application.OpenURL(finalUrl);
	}
	
	private static void OpenRateDialogAndroid(string appName)
	{
		// AndroidJavaClass relies on the Android JNI bridge, so this guard makes the call a no-op
		// anywhere else.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		string finalUrl = "market://details?id=" + appName;
		// Each using disposes its Java reference once startActivity returns. The intent combines
		// the VIEW action with the parsed market URI.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
		using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
		using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", finalUrl))
		using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", uriObject))
		{
			currentActivity.Call("startActivity", intentObject);
		}
	}
}
