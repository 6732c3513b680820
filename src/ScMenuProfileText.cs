using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modal name-entry keyboard; the caller calls Start, then Update and OnGUI each frame, and reads
/// m_Text once m_Answered is true.
/// </summary>
public class ScMenuProfileText
{
	public string	m_Text;						// The text the player will use as profile name
	public bool		m_IsValidText;				// True if m_Text is correct and player can answer Yes

	public bool		m_Answered;					// True if the player has answered.
	public bool		m_AnswerYes;				// Player's answer : yes
	public bool		m_AnswerNo;					// Player's answer : no		

	Texture2D		m_TexNo;
	Texture2D		m_TexYes;
	Rect			m_RNo			= new Rect();	// Rectangle of the button
	Rect			m_RYes			= new Rect();

	// The keyboard :
	Texture2D		m_TexKey;						// Texture of the keyboard key
	List<Rect>		m_LRKey		= new List<Rect>();	// Rectangles of the keyboard keys
	Rect			m_RKeyBoard	= new Rect();		// Rectangle of the keyboard
	bool			m_KeyMajuscule	= true;			// True if caps on

	// The string the user type must not contain any of those characters because it's a file name.
	char[]			ForbiddenChar = new char[]{ ';', '=' , '+', '<', '>', '|', '\"', '[', ']', '\'', '<', '>', '|', '\\', '/', ':', '*', '?', '\t',  '\n' };

	/// <summary>
	/// Must run before Update or OnGUI, since those index m_LRKey, which PrepareKeyBoard fills
	/// here.
	/// </summary>
	public void Start(string _StartText)
	{
		m_Text = _StartText;			// The text give as start
		m_IsValidText = false;
		m_Answered = false;				// Player not yet answered
		m_AnswerYes = false;			// Player did not pick yes
		m_AnswerNo = false;				// Player did not pick no

		m_TexNo = (Texture2D)Resources.Load("Images/Fx/Cross64");
		m_TexYes = (Texture2D)Resources.Load("Images/Fx/Tick64");

		PrepareKeyBoard();

		m_RNo.width = m_TexNo.width;
		m_RNo.height = m_TexNo.height;
		// Places No one and a half button widths left of centre and Yes half a width right of it,
		// leaving one button width between them. Example: at 1024 wide with 64 px buttons, No sits
		// at x=416 and Yes at x=544.
		m_RNo.x = Screen.width / 2 - m_RNo.width * 3 / 2;
		m_RNo.y = Screen.height - m_RNo.height;
		// On screens 768 px or taller the buttons are lifted half a button height off the bottom
		// edge.
		if( Screen.height >= 768 )
		{
			m_RNo.y -= m_RNo.height / 2;
		}

		// Rect is a struct, so this copies size and y, and only x changes.
		m_RYes = m_RNo;
		m_RYes.x = Screen.width / 2 + m_RNo.width /  2;
	}


	// Remove all forbidden characters from the name
	void RemoveAllForbiddenChar(ref string _Name)
	{
		// Removes one match per pass and rescans until IndexOfAny finds none, so every occurrence
		// is removed, repeats included.
		bool _StoreChanged = true;			// True while characters are being removed
		while(_StoreChanged)
		{
			_StoreChanged = false;
			int _Index = _Name.IndexOfAny(ForbiddenChar);
			if( _Index != -1)				// If a forbidden character was found, remove it from the string
			{
				_Name = _Name.Remove(_Index, 1);
				_StoreChanged = true;
			}
		}
	}

	// Returns True if the string contains only spaces or tabulation
	bool	ContainsOnlySpace(string _Name)
	{
		for(int _Idx = 0; _Idx < _Name.Length; _Idx++)
		{
			// Only space and tab count as blank, so a name made of other whitespace still passes.
			if( _Name[_Idx] != ' ' && _Name[_Idx] != '\t')		// If not a space or tabulation...
			{
				return false;
			}
		}

		return true;
	}

	// Returns True if this is a valid Profile Name.
	// Forbidden character are removed from the name
	bool IsAValidName(ref string _Name)
	{
		// This rewrites the caller's string in place, so forbidden characters typed on the
		// keyboard disappear from m_Text.
		RemoveAllForbiddenChar(ref _Name);		// Remove all forbidden char from the name
		if( _Name.Length == 0 )					// An empty name is not valid
		{
			return false;
		}

		if( ContainsOnlySpace(_Name) )			// A name containing only space is not valid
		{
			return false;
		}

		return true;
	}

	public void Update()
	{
		// Keys are read before the buttons, so m_IsValidText already reflects this frame's typing
		// when Yes is tested.
		UpdateKeyBoard();

		// cancel everything
		if( MouseFinger.TestButtonUp(m_RNo) )
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			m_Answered = m_AnswerNo = true;
			// Clearing the key rectangles ends keyboard input. Update must not run again after an
			// answer, because UpdateKeyBoard would index an empty list; call Start again to reuse
			// the object.
			m_LRKey.Clear();
		}

		// Accept the typed name
		if( m_IsValidText && MouseFinger.TestButtonUp(m_RYes) )
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1.0f);
			m_Answered = m_AnswerYes = true;
			m_LRKey.Clear();
		}
	}

	// Create the rectangles for the onscreen keyboard
	public void PrepareKeyBoard()
	{
		m_RKeyBoard.x = Screen.width / 8;
		m_RKeyBoard.y = Screen.height * 7 / 16;
		m_RKeyBoard.width = Screen.width - m_RKeyBoard.x * 2;
		m_RKeyBoard.height = Screen.height * 3 / 8;

		// Keys are a tenth of the keyboard width and a fifth of its height. Each key sits in a
		// cell one ninth wide and one quarter high, which leaves margins around it.
		Rect _R = new Rect(0, 0, m_RKeyBoard.width / 10, m_RKeyBoard.height /5);		// Key rectangle
		// The first 9 letters
		for( int _Idx = 0; _Idx < 9; _Idx++)
		{
			// Centres the key in its ninth-width column.
			_R.x = m_RKeyBoard.x + _Idx * m_RKeyBoard.width / 9 + (m_RKeyBoard.width/9 - _R.width) / 2;
			_R.y = m_RKeyBoard.y + (m_RKeyBoard.height /4 - _R.height) / 2;
			m_LRKey.Add(_R);
		}
		// The next 8 letters
		for( int _Idx = 0; _Idx < 8; _Idx++)
		{
			// Row two is offset by half a column, staggered like a real keyboard. It holds 8 keys,
			// so indices 9 to 16 stay letters.
			_R.x = m_RKeyBoard.x + _Idx * m_RKeyBoard.width / 9  + m_RKeyBoard.width / 9 / 2;			// Shift for second row
			_R.y = m_RKeyBoard.y + m_RKeyBoard.height / 4 + (m_RKeyBoard.height /4 - _R.height) / 2;
			m_LRKey.Add(_R);
		}
		// The next 9 letters
		for( int _Idx = 0; _Idx < 9; _Idx++)
		{
			_R.x = m_RKeyBoard.x + _Idx * m_RKeyBoard.width / 9 + (m_RKeyBoard.width/9 - _R.width) / 2;
			_R.y = m_RKeyBoard.y + m_RKeyBoard.height * 2 / 4 + (m_RKeyBoard.height /4 - _R.height) / 2;
			m_LRKey.Add(_R);
		}

		// The Space Bar
		_R.x = m_RKeyBoard.x + 3 * m_RKeyBoard.width / 9 + (m_RKeyBoard.width/9 - _R.width) / 2;
		_R.y = m_RKeyBoard.y + m_RKeyBoard.height * 3 / 4 + (m_RKeyBoard.height /4 - _R.height) / 2;
		// Set after x, so the space bar starts in column 3 with the left margin of a normal key
		// and spans three columns.
		_R.width = 3 * m_RKeyBoard.width / 9;	// Large key for space bar
		m_LRKey.Add(_R);

		// The <- key (delete last character)
		_R.width = m_RKeyBoard.width / 8;		// Widen the key
		// The back key is an eighth of the keyboard width, and its right edge sits half a key
		// width in from the right of the keyboard.
		_R.x = m_RKeyBoard.x + m_RKeyBoard.width - _R.width * 3 / 2;
		m_LRKey.Add(_R);

		// The ^ key (switch between Min/Maj)
		_R.x = m_RKeyBoard.x + _R.width / 2;
		m_LRKey.Add(_R);

		m_TexKey = (Texture2D)Resources.Load("Images/Fx/gauffre");		// Texture of the key
		// Order of m_LRKey is fixed: 0 to 25 are letters, 26 is space, 27 is back, 28 is caps.
		// UpdateKeyBoard and OnGUIKeyBoard rely on these indices.
		m_KeyMajuscule = true;											// Start by keying caps...
	}

	// Check if we should add a character
	public void UpdateKeyBoard()
	{
		char _Start = 'A';
		if( !m_KeyMajuscule )
		{
			_Start = 'a';
		}

		// The first 26 keys are the characters
		for(int _Idx = 0; _Idx < 26; _Idx++ )
		{
			if( MouseFinger.TestButtonUp(m_LRKey[_Idx]) )
			{
				// Letters map by offset from the start character. Example: key 2 gives 'C' with
				// caps on and 'c' with caps off.
				m_Text += (char)(_Start + _Idx);		// add this character to the text
			}
		}

		// The 27th key (at index 26) is the space bar
		if( MouseFinger.TestButtonUp(m_LRKey[26]) )
		{
			m_Text += ' ';								// add a space
		}

		// The 28th key (at index 27) remove the last character
		if( m_Text.Length > 0 && MouseFinger.TestButtonUp(m_LRKey[27]) )
		{
			m_Text = m_Text.Substring(0, m_Text.Length - 1);		// remove last character
		}

		// The 29th key (at index 28) toggle min/maj
		if( MouseFinger.TestButtonUp(m_LRKey[28]) )
		{
			m_KeyMajuscule = !m_KeyMajuscule;						// toggle caps
		}

		// Update IsValidText
		m_IsValidText = IsAValidName(ref m_Text);

	}

	// Draw the keyboard
	public void OnGUIKeyBoard()
	{
		for(int _Idx = 0; _Idx < m_LRKey.Count; _Idx++ )
		{
			if( _Idx == 26 )
			{
				continue;						// The space key is drawn last, with borders
			}
			// Draw the key
			Rect _R = m_LRKey[_Idx];
			// Drawing only stretches the key upward by a sixth; the hit rectangle used for input
			// is unchanged.
			_R.y -= _R.height / 6;				// Shift up so that we can see 'g' and 'y' 
			_R.height += _R.height / 6;			// Add this shift to the height to keep the bottom
			GUI.DrawTexture(_R, m_TexKey);			
		}
		Rect _RSpace = m_LRKey[26];		// Space key
		// The 30-pixel borders keep the key texture's edges from stretching across the wide space
		// bar.
		Graphics.DrawTexture(_RSpace, m_TexKey, 30, 30, 0, 0);	// Draw the space key with the border trick

		char	_Start = 'A';
		if( !m_KeyMajuscule )
		{
			_Start = 'a';
		}

		string	_KeyLabel;
		// Key Label
		for(int _Idx = 0; _Idx < 26; _Idx++ )
		{
			_KeyLabel = ((char)(_Start + _Idx)).ToString();
			FontMgr.GUILabelCenteredInRect(m_LRKey[_Idx], _KeyLabel, FontMgr.Type.Title, 3, false);			// Key Letter
		}
		FontMgr.GUILabelCenteredInRect(m_LRKey[27], "<-", FontMgr.Type.Title, 3, false);			// <- Key Back
		FontMgr.GUILabelCenteredInRect(m_LRKey[28], "^", FontMgr.Type.Title, 3, false);			// ^ Key Caps Toggle

	}

	// Draw the GUI
	public void OnGUI()
	{
		// Save styles
		GUISkin saveSkin = GUI.skin;
		Color savecolor = GUI.color;

		GUI.skin = FontMgr.GetFontTitle( 3 );
		GUI.color = new Color(1,1,1,1);											// White

		// Draw the string typed
		GUIUtil.DrawTextXCentered( Screen.height / 3, "> " + m_Text );			// Big text just bellow title

		// Draw the keyboard
		OnGUIKeyBoard();



		// Draw NO button
		GUI.DrawTexture(m_RNo,m_TexNo);

		// Draw YES button - looks greyed if answer not valid
		if( !m_IsValidText )
		{
			// Half-transparent grey marks Yes as disabled; Update ignores Yes while the name is
			// invalid.
			GUI.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);						// Transparents greys = buton not valid
		}
		GUI.DrawTexture(m_RYes,m_TexYes);

		
	
		// Restore color
		GUI.color = savecolor;
		
		// Draw the title
		GUI.skin = FontMgr.GetFontTitle( 3 );
		
		Rect rLabel = new Rect();
		string message = TextMgr.GetLocalisedWord("Profile.ChooseName");		// Write down your profile name
		Vector2 size = GUIUtil.MeasureString( message );
		rLabel.x = Screen.width / 2  - size.x / 2;
			rLabel.y = Screen.height / 6 - size.y / 2;
		rLabel.width = size.x;
		rLabel.height = size.y;
		GUI.Label( rLabel, message );

		GUI.skin = saveSkin;
	}

}
