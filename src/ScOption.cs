/*
 * Runs the options screen. Start finds each named scene object, gives its GUIText the title font
 * and records it, lays the language flags out in a grid, then fills every text. Update returns
 * early when LeavingScene or HandleOnScBackButton report true. Otherwise it eases all recorded
 * text colors back toward white and handles presses on flags, value texts and plus/minus buttons:
 * each press changes a preference, rewrites the texts and tints the pressed text red so the fade
 * shows the press. OnGUI draws the flags, dimming all but the current language.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScOption : ScBase 
{
	// Each Text and Value is supposed to be the Text and Value of object with the same name without 'Txt' or 'Val'

	GameObject	m_LanguageVal;
	GameObject	m_MusicPlus;
	GameObject	m_MusicMinus;
	GameObject	m_SoundPlus;
	GameObject	m_SoundMinus;

	GameObject	m_LanguageTxt;
	GameObject	m_LevelDesignTxt;
	GameObject	m_LevelDesignVal;
	GameObject	m_OptionTutoTxt;
	GameObject	m_OptionTutoVal;
	GameObject	m_MusicTxt;
	GameObject	m_SoundTxt;
	GameObject	m_MusicVal;
	GameObject	m_SoundVal;
	GameObject	m_ScreenVal;
	GameObject	m_ScreenTxt;

	/// <summary>
	/// True when PrefMgr.m_ProdVersion is false; Start shows the screen, level design and tutorial
	/// rows only then, and Update also requires it for their clicks and for the corner debug
	/// toggle.
	/// </summary>
	bool		m_WorkVersion = !PrefMgr.m_ProdVersion;

	/// <summary>
	/// Every GUIText that FindAndResize found; ResetFont and the color fade in Update both walk
	/// this list.
	/// </summary>
	List<GUIText>						m_LGO		= new List<GUIText>();
	List<Texture2D>						m_LFlag		= new List<Texture2D>();
	/// <summary>
	/// Hit rectangles, one full grid cell per language, tested in Update.
	/// </summary>
	List<Rect>							m_LRFlag	= new List<Rect>();
	/// <summary>
	/// Drawn rectangles: each cell shifted by a tenth of its size and scaled to 80%, which leaves a
	/// gap between flags.
	/// </summary>
	List<Rect>							m_LRFlag2	= new List<Rect>();

	Rect								m_RFlag	= new Rect();		// The space reserved for selecting language
	int									m_NbFlagPerLine = 5;
	Color								UnselectedFlagColor = new Color(1,1,1,0.3f);		// Color of unselected flags

	public ScOption()
	{

	}
	
	// Use this for initialization
	void Start ()
	{
		GamingStatsMgr.GetInstance().NotifySelectedOption("Options");
		
		FindAndAdaptToScreenR("Background");

		m_LanguageTxt	= FindAndResize("LanguageTxt");
		m_LanguageVal	= FindAndResize("LanguageVal");

		m_ScreenTxt		= FindAndResize("ScreenTxt");
		m_ScreenVal		= FindAndResize("ScreenVal");
		m_ScreenTxt.active = m_WorkVersion;
		m_ScreenVal.active = m_WorkVersion;

		m_LevelDesignTxt= FindAndResize("LevelDesignTxt");
		m_LevelDesignVal= FindAndResize("LevelDesignVal");
		m_LevelDesignTxt.active = m_WorkVersion;
		m_LevelDesignVal.active = m_WorkVersion;

		m_OptionTutoTxt = FindAndResize("OptionTutoTxt");
		m_OptionTutoVal = FindAndResize("OptionTutoVal");
		m_OptionTutoTxt.active = m_WorkVersion;
		m_OptionTutoVal.active = m_WorkVersion;

		m_MusicTxt		= FindAndResize("MusicTxt");
		m_SoundTxt		= FindAndResize("SoundTxt");
		m_MusicVal		= FindAndResize("MusicVal");
		m_SoundVal		= FindAndResize("SoundVal");
		m_MusicMinus	= FindAndResize("MusicMinus");
		m_MusicPlus		= FindAndResize("MusicPlus");
		m_SoundPlus		= FindAndResize("SoundPlus");
		m_SoundMinus	= FindAndResize("SoundMinus");
		
		
		CreateScBackButton("Intro");

		// Where to display the flags
		m_RFlag.x = Screen.width*0.4f;
		m_RFlag.y = Screen.height*0.075f;
		// Five flags span half the screen width and keep a 4:3 shape; on a 1024-pixel-wide screen
		// each cell is 102 wide and 76.5 high.
		m_RFlag.width = Screen.width/2/m_NbFlagPerLine;
		m_RFlag.height = m_RFlag.width*3/4;
		Rect _RFlag = m_RFlag;
		// The value i is cast straight to a language and used to pick the flag file.
		for(int i=0;i<(int)TextMgr.Language.Max;i++)
		{
			m_LFlag.Add((Texture2D)Resources.Load("Languages/Flag/Flag_"+TextMgr.GetExtension((TextMgr.Language)i)));
			m_LRFlag.Add(_RFlag);
			Rect _RFlag2 = _RFlag;
			_RFlag2.x+=_RFlag.width/10;			// Shift right and down
			_RFlag2.y+=_RFlag.height/10;			// Shift right and down
			_RFlag2.width = _RFlag2.width*4/5;
			_RFlag2.height = _RFlag2.height*4/5;
			m_LRFlag2.Add(_RFlag2);


			// Step one cell right; after every fifth flag (i = 4, 9, …) return to the left edge
			// and go down one row.
			_RFlag.x+=m_RFlag.width;
			if((i+1)%m_NbFlagPerLine==0)
			{
				_RFlag.x = m_RFlag.x;
				_RFlag.y +=_RFlag.height;
			}
		}

		SetLevelDesign();
		SetLanguage();		// This will set the text/value
	}
	
	GameObject FindAndResize(string _GOName)
	{
		GameObject _GO = GameObject.Find(_GOName);
		// Objects without a GUIText are still returned but are not recorded, so they get neither
		// the font reset nor the fade.
		if(_GO.guiText!=null)
		{
			_GO.guiText.font = FontMgr.GetFontTitle(3).font;
			m_LGO.Add(_GO.guiText);
		}
		return _GO;
	}
	
	// Revert all Object to white and the right font
	void ResetFont()
	{
		Font _RightFont = FontMgr.GetFontTitle(3).font;
		for(int _Idx = 0; _Idx < m_LGO.Count; ++_Idx)
		{
			m_LGO[_Idx].font = _RightFont; 		// change font
			// The fade and the red highlight write the material color, so replacing the material
			// also replaces that tint.
			m_LGO[_Idx].material = _RightFont.material;		// Materials have different colors...
		}
	}
	
	
	void SetLevelDesign()
	{
		m_LevelDesignVal.guiText.text = PrefMgr.GetSelectedLevelDesignLoaderKey();				// That's all					
	}

	void SetOptionTuto()
	{
		// Update texts to match selected language

		if( PrefMgr.GetShowTuto() )
		{
			m_OptionTutoVal.guiText.text = TextMgr.GetLocalisedWord( "ON" );
		}
		else
		{
			m_OptionTutoVal.guiText.text = TextMgr.GetLocalisedWord( "OFF" );
		}
				
	}

	
	// Set Texts to match the selected language
	void SetLanguage()
	{
		m_LanguageTxt.guiText.text = TextMgr.GetLocalisedWord("Language");
		m_LanguageVal.guiText.text = TextMgr.GetLocalisedWord("LanguageName");
		
		m_LevelDesignTxt.guiText.text = TextMgr.GetLocalisedWord("LevelDesign");

		m_ScreenTxt.guiText.text = TextMgr.GetLocalisedWord("Option.Screen");
		// The value key is "Option.Screen." followed by the text of PrefMgr.m_Screen.
		m_ScreenVal.guiText.text = TextMgr.GetLocalisedWord("Option.Screen."+PrefMgr.m_Screen.ToString());

		m_OptionTutoTxt.guiText.text = TextMgr.GetLocalisedWord("OptionTuto");
		// Called here so the ON/OFF value is retranslated whenever the language changes.
		SetOptionTuto();

		m_MusicTxt.guiText.text = TextMgr.GetLocalisedWord("Music");
		m_SoundTxt.guiText.text = TextMgr.GetLocalisedWord("Sound");
		// Volume is shown times ten and rounded, so 0.7 reads "7".
		m_MusicVal.guiText.text = Mathf.RoundToInt(GOMusicMgr.m_MusicVol*10).ToString();
		m_SoundVal.guiText.text = Mathf.RoundToInt(GOMusicMgr.m_SoundEffectVol*10).ToString();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if( LeavingScene() )
		{
			return;
		}

		if( HandleOnScBackButton() )
		{
			return;
		}

		// Fade highlited values (language flag, Music, Sound, Screen, Fx...)
		for(int i = 0; i<m_LGO.Count; ++i)
		{
			// Each frame r, g and b move by deltaTime times the remaining gap to white, so a red
			// text turns white gradually while alpha stays as it was.
			Color _C = m_LGO[i].material.color;
			Color _D = new Color(1,1,1,1);
			_C.g += (_D.g - _C.g)*Time.deltaTime;
			_C.b += (_D.b - _C.b)*Time.deltaTime;
			_C.r += (_D.r - _C.r)*Time.deltaTime;
			m_LGO[i].material.color = _C;
		}

		

		GUIText _GUIText = m_LanguageVal.guiText;
		for(int _Idx = 0; _Idx <(int)TextMgr.Language.Max; _Idx++)	
		{
			// Presses are tested on the full cell, not on the smaller drawn flag.
			if(MouseFinger.TestButtonDown(m_LRFlag[_Idx]))
			{
				GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
				PrefMgr.SetCurrentLanguage((TextMgr.Language)_Idx);
				ResetFont();
				SetLanguage();
				// Set after ResetFont, which replaces the materials, so the red tint is not lost.
				_GUIText.material.color = Color.red;

			}
		}

		_GUIText = m_ScreenVal.guiText;
		if( m_WorkVersion && MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			PrefMgr.NextScreen();
			SetLanguage();
			_GUIText.material.color = Color.red;

		}
		
		
		_GUIText = m_LevelDesignVal.guiText;
		if( m_WorkVersion && MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			PrefMgr.ToggleLevelDesign();
			SetLevelDesign();
			_GUIText.material.color = Color.red;

		}

		_GUIText = m_OptionTutoVal.guiText;
		if( m_WorkVersion && MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			PrefMgr.ToggleShowTuto();
			SetOptionTuto();
			_GUIText.material.color = Color.red;

		}
		
		
		_GUIText = m_MusicPlus.guiText;
		if( MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			_GUIText.material.color = Color.red;
			GOMusicMgr.AddMusicVol(0.1f);
			// SetLanguage also rewrites the volume values, which is why it follows every volume
			// change.
			SetLanguage();
		}
		
		_GUIText = m_MusicMinus.guiText;
		if( MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			_GUIText.material.color = Color.red;
			GOMusicMgr.AddMusicVol(-0.1f);
			SetLanguage();
		}
		
		_GUIText = m_SoundPlus.guiText;
		if( MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);			
			_GUIText.material.color = Color.red;
			GOMusicMgr.AddSoundEffectVol(0.1f);
			SetLanguage();
		}
		
		_GUIText = m_SoundMinus.guiText;
		if( MouseFinger.TestButtonDown(_GUIText))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			_GUIText.material.color = Color.red;
			GOMusicMgr.AddSoundEffectVol(-0.1f);
			SetLanguage();
		}

		// Toggle Debug on/of with the debug button
		if( m_WorkVersion && MouseFinger.TestButtonDown( new Rect( Screen.width - 30, 0, 30, 30 ) ) )
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			PrefMgr.ToggleDebug();
		}
	}
	
	// Draw the flags
	void OnGUI()
	{
		if( LeavingScene() )
		{
			return;
		}

		DrawBackButton();
		
		Color _Save = GUI.color;
		for(int _Idx = 0;_Idx<(int)TextMgr.Language.Max;_Idx++)
		{
			GUI.color = UnselectedFlagColor;
			// The loop index is compared with the current language cast to int, so flag order must
			// match the enum order used in Start.
			if( _Idx == (int)PrefMgr.GetCurrentLanguage() )
			{
				GUI.color = Color.white;			// Highlight the selected language
			}
			GUI.DrawTexture(m_LRFlag2[_Idx],m_LFlag[_Idx]);
		}
		GUI.color = _Save;

		// Debug On/Off top right corner
		if( PrefMgr.GetShowDebug() )
		{
			// Shown only while PrefMgr.GetShowDebug is true; it displays the DebugMgr.m_ShowDebug
			// value.
			GUI.Label( new Rect( Screen.width - 100, 10, 100, 25 ), "Debug " + DebugMgr.m_ShowDebug.ToString() );
		}
	}
}
