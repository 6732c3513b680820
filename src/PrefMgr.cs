/*
 * Holds the game's settings as static state shared across the program and persists them through
 * PreviewLabs.PlayerPrefs. On first use of the class the static constructor sets the stop date for
 * non-production builds and calls LoadPrefs. LoadPrefs reads each key with a fallback and pushes
 * the values into GameDataMgr, GOMusicMgr and the card metrics. SavePrefs writes the same keys
 * back, with booleans as 0 or 1 integers and volumes as whole percentages.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PrefMgr
{
	public static bool m_ProdVersion = true;
	/// <summary>
	/// Static initializers run in textual order, so this reads the m_ProdVersion above and is false
	/// in a production build; m_LocalGameTrackingEnabled below follows the same rule.
	/// </summary>
	public static bool m_ShowVersion = !m_ProdVersion;
	
	public static String m_NumVersion = Version.version;
	public static String m_NumSubVersion = Version.buildNumber;
	public static bool m_ShowIntro = true;
	public static string[] m_ASlotAvatarName = new string[4];
	public static int[] m_ASlotAvatarTexNum = new int[4];
	public static int m_SlotSelected = 0;
	
	public static bool m_PracticeIsOpen = false;
	public static bool m_ConserveGUIRatio = false;
	
	private static bool m_GameTrackingEnabled = true;
	private static bool m_LocalGameTrackingEnabled = !m_ProdVersion;
	
	public static Screen m_Screen = Screen.Large;
	
	// Default values
	private static readonly bool m_DefaultShowTuto = true;
	private static readonly float m_DefaultMusicVolume = 0.51f;
	private static readonly float m_DefaultSoundEffectVolume = 0.51f;
	
	private static bool m_PracticeEnabledInBuild = false;
	
	// Options Values
	private static bool m_CurrentShowTuto;
	public static readonly bool m_ShowRadarWhenWrong = false;
	
	private PrefMgr() {}
	
	/// <summary>
	/// Field initializers, including the far-future m_StopDate, have already run when this body
	/// starts. In a non-production build the assignment below therefore replaces that date with
	/// build time plus two months, before LoadPrefs fills the options.
	/// </summary>
	static PrefMgr()
	{
		if( !m_ProdVersion )
		{
			m_StopDate = BuildIdToDateTime().AddMonths(2);
		}
		LoadPrefs();
	}
	
	public static string GetFullVersionNumber()
	{
	    return m_NumVersion + "_" + m_NumSubVersion;
	}

	private static float m_pCardZoomFactor;
	public static float m_CardZoomFactor { get { return m_pCardZoomFactor; } }
	private static float m_pCardFingerDistY;
	public static float m_CardFingerDistY { get { return m_pCardFingerDistY; } }
	private static float m_pCardSize;
	public static float m_CardSize { get { return m_pCardSize; } }
	
	private static TextMgr.Language m_CurrentLanguage = TextMgr.Language.English;
	public static void NextLanguage()
	{
		// Wraps with modulo Max, so the order follows the enum: ChineseTraditional is 12, 12 + 1 =
		// 13, and 13 % 13 = 0 gives English again.
		int NextLanguage = ((int)m_CurrentLanguage+1)%((int)TextMgr.Language.Max);
		m_CurrentLanguage = (TextMgr.Language)NextLanguage;
	}
	public static void SetCurrentLanguage( TextMgr.Language _which )
	{
		m_CurrentLanguage = _which;
	}
	public static TextMgr.Language GetCurrentLanguage()
	{
		return m_CurrentLanguage;
	}

	public static bool GetShowTuto()
	{
		return m_CurrentShowTuto;
	}

	public static void ToggleShowTuto()
	{
		m_CurrentShowTuto = !m_CurrentShowTuto;
	}

	private static bool m_CanLoadFromExternDataFolder = true;
	private static DateTime m_StopDate = new DateTime(3000, 1, 1);
	public static DateTime StopDate { get { return m_StopDate; } }

	public static bool IsPracticeEnabled()
	{
		return m_PracticeEnabledInBuild;
	}
	
	public static bool isPlusVersion()
	{
		if (IsPracticeEnabled())
			return true;
		return false;
	}
	
	public static string GetAppIdIOS()
	{
		if( isPlusVersion() )
			return "APP_ID_IOS_PLUS";
		return "APP_ID_IOS";
	}
	
	public static string GetAppIdOSX()
	{
		if( isPlusVersion() )
			return "APP_ID_OSX_PLUS";
		return "APP_ID_OSX";
	}
	
	public static string GetAppName()
	{
		if( isPlusVersion() )
			return "com.brameno.DragonBoxPlus";
		return "com.brameno.DragonBox";
	}
	
	/// <summary>
	/// Reads Version.buildId with the exact pattern year-month-day_hour-minute-second in invariant
	/// culture. A null or empty id, or one that fails to parse (which is logged), falls back to the
	/// current local time, so the stop date then counts from startup.
	/// </summary>
	private static DateTime BuildIdToDateTime()
	{
		if (Version.buildId != null && Version.buildId.Length > 0) {
			try {
				return DateTime.ParseExact(
						Version.buildId,
						"yyyy-MM-dd_HH-mm-ss",
						CultureInfo.InvariantCulture
					);
			}
			catch (Exception e) {
				Debug.LogError("Failed to parse Version.buildId '" + Version.buildId + "': " + e);
			}
		}
		
		return DateTime.Now;
	}
	
	
	public static void LoadPrefs() 
	{
		GameDataMgr.Instance.SetLevelDesignOrDefault(PreviewLabs.PlayerPrefs.GetString("LevelDesign"));
		m_CurrentShowTuto = GetBoolPref("ShowTutorials", m_DefaultShowTuto);

		// The detected device size is only the fallback when no screen was stored; SetScreen then
		// derives the card metrics from the choice.
		SetScreen((Screen)PreviewLabs.PlayerPrefs.GetInt("Screen", (int)DetectDeviceScreen()));

		// Stored values are whole percentages turned back into fractions, with 0.51 as the
		// fallback for both channels.
		GOMusicMgr.AddMusicVol(GetPercentPref("MusicVol", m_DefaultMusicVolume));
		GOMusicMgr.AddSoundEffectVol(GetPercentPref("SoundEffectVol", m_DefaultSoundEffectVolume));
		m_CurrentLanguage = (TextMgr.Language)PreviewLabs.PlayerPrefs.GetInt("Language", (int)DefaultSystemLanguage());
		// Slot 0 gets a fallback name and slots 1 to 3 an empty one; every slot's texture number
		// falls back to 1.
		m_ASlotAvatarName[0] = PreviewLabs.PlayerPrefs.GetString("Slot0","Joe");
		for( int ii=1; ii<m_ASlotAvatarName.Length ; ii++ )
		{
			m_ASlotAvatarName[ii] = PreviewLabs.PlayerPrefs.GetString("Slot"+ii,"");
		}
		for( int ii=0; ii<m_ASlotAvatarName.Length ; ii++ )
		{
			m_ASlotAvatarTexNum[ii] = PreviewLabs.PlayerPrefs.GetInt("SlotTexNum"+ii,1);
		}

		m_SlotSelected = PreviewLabs.PlayerPrefs.GetInt("SlotSelected",0);
		// Stored as an integer; Convert.ToBoolean maps any non-zero value to true, unlike
		// GetBoolPref, which needs exactly 1.
		m_PracticeIsOpen = Convert.ToBoolean(PreviewLabs.PlayerPrefs.GetInt("PracticeIsOpen",0));
	}
	
	/// <summary>
	/// System languages without a case here, Italian and Chinese Traditional among them, fall back
	/// to English even though TextMgr has tables for them.
	/// </summary>
	static TextMgr.Language DefaultSystemLanguage() {
		TextMgr.Language language = TextMgr.Language.English;
		switch (Application.systemLanguage) {
			case SystemLanguage.Spanish:
				language = TextMgr.Language.Spanish;
				break;
			case SystemLanguage.Swedish:
				language = TextMgr.Language.Swedish;
				break;
			case SystemLanguage.French:
				language = TextMgr.Language.French;
				break;
			case SystemLanguage.Norwegian:
				language = TextMgr.Language.Norwegian;
				break;
			case SystemLanguage.Portuguese:
				language = TextMgr.Language.Portuguese;
				break;
			case SystemLanguage.Danish:
				language = TextMgr.Language.Danish;
				break;
			case SystemLanguage.German:
				language = TextMgr.Language.German;
				break;
			case SystemLanguage.Russian:
				language = TextMgr.Language.Russian;
				break;
			case SystemLanguage.Korean:
				language = TextMgr.Language.Korean;
				break;
			case SystemLanguage.ChineseSimplified:
				language = TextMgr.Language.ChineseSimplified;
				break;
		}
		return language;
	}

	public static void SavePrefs() 
	{
		PreviewLabs.PlayerPrefs.SetString("LevelDesign", GetSelectedLevelDesignLoaderKey());
		
		SetBoolPref("ShowTutorials", m_CurrentShowTuto);

		PreviewLabs.PlayerPrefs.SetInt("Screen", (int)m_Screen);
		SetPercentPref("MusicVol", GOMusicMgr.m_MusicVol);
		SetPercentPref("SoundEffectVol", GOMusicMgr.m_SoundEffectVol);
		PreviewLabs.PlayerPrefs.SetInt("Language", (int)m_CurrentLanguage);
		for( int ii=0; ii<m_ASlotAvatarName.Length ; ii++ )
		{
			// An empty name is stored too, so a cleared slot stays empty after a restart.
			if( m_ASlotAvatarName[ii]!=null )
			{
				PreviewLabs.PlayerPrefs.SetString("Slot"+ii,m_ASlotAvatarName[ii]);
				// A null name skips its texture number as well, so both keep whatever was stored
				// before.
				PreviewLabs.PlayerPrefs.SetInt("SlotTexNum"+ii,m_ASlotAvatarTexNum[ii]);
			}
		}

		PreviewLabs.PlayerPrefs.SetInt("SlotSelected",m_SlotSelected);
		PreviewLabs.PlayerPrefs.SetInt("PracticeIsOpen",Convert.ToInt32(m_PracticeIsOpen));

		PreviewLabs.PlayerPrefs.Save();
	}

	/// <summary>
	/// Only a stored 1 reads as true; 0, 2 or any other number reads as false, and the fallback is
	/// encoded the same way.
	/// </summary>
	static bool GetBoolPref(string key, bool defaultValue)
	{
		int int_default_value = defaultValue ? 1 : 0;
		int value = PreviewLabs.PlayerPrefs.GetInt(key, int_default_value);
		return (value == 1);
	}

	/// <summary>
	/// Converts the fractional fallback to a percentage and back: 0.257 becomes 25 and reads back
	/// as 0.25, since the cast truncates.
	/// </summary>
	static float GetPercentPref(string key, float percentValue)
	{
		int default_value = (int)(percentValue * 100);
		var value = PreviewLabs.PlayerPrefs.GetInt(key, default_value);
		return (0.01f * value);
	}

	static void SetBoolPref(string key, bool newValue)
	{
		int int_value = newValue ? 1 : 0;
		PreviewLabs.PlayerPrefs.SetInt(key, int_value);
	}

	static void SetPercentPref(string key, float percentValue)
	{
		int newValue = (int)(100*percentValue);
		PreviewLabs.PlayerPrefs.SetInt(key, newValue);
	}
	
	public static bool GameTrackingEnabled()
	{
		return m_GameTrackingEnabled;
	}
	public static bool LocalGameTrackingEnabled()
	{
		return m_LocalGameTrackingEnabled;
	}
	public static bool CanLoadFromExternDataFolder()
	{
		return !m_ProdVersion && m_CanLoadFromExternDataFolder;
	}

	public static bool GameCanRunNow() 
	{
		return GameCanRun(DateTime.Now);
	}	
	
	/// <summary>
	/// Strict comparison: a time equal to StopDate already refuses to run.
	/// </summary>
	public static bool GameCanRun(DateTime Now) 
	{
		return Now.CompareTo(StopDate) < 0;
	}

	public static void ToggleDebug()
	{
		DebugMgr.ToggleDebug();
	}

	public static bool GetShowDebug()
	{
		return DebugMgr.m_ShowDebug != DebugMgr.ShowDebugStatus.Nothing;
	}

	public static void ToggleLevelDesign() 
	{
		// Advances the selection in GameDataMgr first, then asks PlPlayerMgr to apply the current
		// level design; the two toggles below follow the same order.
		GameDataMgr.Instance.NextLevelDesign();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static void TogglePlayLevelDesign() 
	{
		GameDataMgr.Instance.SwitchToDefault();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static void TogglePracticeLevelDesign() 
	{
		GameDataMgr.Instance.SwitchToPractice();
		PlPlayerMgr.SetCurrentLevelDesign();
	}

	public static string GetSelectedLevelDesignLoaderKey() 
	{
		return GameDataMgr.Instance.SelectedLevelDesignLoaderKey();
	}

	/// <summary>
	/// Large is the 72-unit baseline with zoom 1 and no finger offset. Small uses 100-unit cards, a
	/// zoom of 100 / 72 ≈ 1.39 and a vertical finger offset of 70 scaled to a 640-pixel height,
	/// e.g. 140 at a height of 1280.
	/// </summary>
	private static void SetScreen(Screen _screen) 
	{
		m_Screen = _screen;
		switch (_screen) 
		{
		case Screen.Large: 
			m_pCardSize = 72f;
			m_pCardZoomFactor = 1f;
			m_pCardFingerDistY = 0f;
			break;
		case Screen.Small: 
			m_pCardSize = 100f ;
			m_pCardZoomFactor = m_pCardSize/72f ;
			m_pCardFingerDistY = 70.0f * UnityEngine.Screen.height / 640.0f;
			break;
		}
	}

	public enum Screen { Large, Small, Max }
	
	private static Screen DetectDeviceScreen()
	{
		var deviceIsSmall = HardwareUtil.isSmallMobileDevice();
		return deviceIsSmall ? Screen.Small : Screen.Large;
	}

	public static void NextScreen()
	{
		// Same wrap-around as NextLanguage: Small (1) + 1 = 2, and 2 % 2 = 0 gives Large.
		int NextScreen = ((int)m_Screen+1)%((int)Screen.Max);
		SetScreen((Screen)NextScreen);
	}

	public static Vector2 GetCardZoomVector()
	{
		return (new Vector2(m_pCardZoomFactor, m_pCardZoomFactor));
	}
}
