/*
 * Drives the profile scene in one of two modes set by m_WhichMenu: Select shows existing players
 * in eight avatar slots, and Edit lets a new name be typed and one of m_NbAvatarImage avatar
 * pictures be chosen across pages. Start finds the scene's GUITexture objects, rescales them and
 * fills the slots, then Update handles slot taps and calls the per-mode button handler, while
 * OnGUI draws names, the name field and button captions. Button state is carried in each texture's
 * colour: Color.grey means enabled, 0.25 grey means dimmed and black means pressed, and the press
 * tests compare against Color.grey.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScMenuProfile : ScBase
{
    public enum MenuProfile
	{
		Select,
		Edit,
	};
	
	private const int m_NbAvatarImage=26;

	public MenuProfile m_WhichMenu;
	
	List<PlPlayerAvatar> m_LAvatar;
	
	Texture2D TexNeutre;

	GUITexture	m_AvataHalo;
	
	public GUISkin m_ResultGUISkin;
	
	// mis a jour dans Edit
	GUITexture[]	m_AGTAvatar = new GUITexture[8];
	
	GUITexture		m_BackButton;
	GUITexture		m_Play;
	GUITexture		m_Edit;
	GUITexture		m_Fond;
	
	GUITexture		m_Left;
	GUITexture		m_Right;
	
	int				m_Selected = 0;
	int				m_AvatarPage = 0;
	// Set by the first tap on an avatar in the Edit menu; from then on the name is checked each frame.
	bool			m_AvatarPicked = false;
	
	string			m_NewName="new";
	

    private GUITexture LoadAndResizeGUITexture( string name )
    {
        var t = GameObject.Find( name ).guiTexture;
        t.pixelInset = GUIUtil.AdaptToScreenR( t.pixelInset );
        return t;
    }

    void Start ()
    {
		m_LAvatar = PlPlayerMgr.GetLPlayer();
				
		m_Selected = 0;
		// The eight slots form two rows of four, so i=5 gives L=2, C=2 and the object "Av_L2_2";
		// only the size is scaled, not the inset position.
		for(int i=0;i<8;i++)	
		{
			int L = 1+i/4;
			int C = 1+i%4;
        
		    m_AGTAvatar[i] = GameObject.Find("Av_L"+L+"_"+C).guiTexture;
			
			Rect r = m_AGTAvatar[i].pixelInset;
			r.width *= GUIUtil.AdaptScreenWidthFactor();
			r.height *= GUIUtil.AdaptScreenHeightFactor();
			m_AGTAvatar[i].pixelInset = r;
		}
		
		TexNeutre = (Texture2D)Resources.Load("Images/Avatars/avata_neutre");

		m_AvataHalo =   LoadAndResizeGUITexture("Av_Halo");
		m_BackButton =  LoadAndResizeGUITexture("BackButton"); 
		m_Play =        LoadAndResizeGUITexture("BtnPlay"); 
		m_Play.color = new Color( 0.25f, 0.25f, 0.25f );
		// m_Edit is only looked up in Select mode, so in Edit mode it stays null, which OnGUI
		// checks before drawing its caption.
		if( m_WhichMenu == MenuProfile.Select )
		{
			m_Edit =    LoadAndResizeGUITexture("BtnEdit"); 
			m_Edit.color = new Color( 0.25f, 0.25f, 0.25f );
		}
		m_Fond =        LoadAndResizeGUITexture("Fond"); 
		
		m_Left =        LoadAndResizeGUITexture("BtnLeft");
		m_Right =       LoadAndResizeGUITexture("BtnRight");
		
		m_Left.enabled = false;
		m_Right.enabled = m_WhichMenu==MenuProfile.Edit;

		switch(m_WhichMenu)
		{
		case MenuProfile.Select:SetTexturesSelect();break;
		case MenuProfile.Edit:	SetTexturesEdit();break;
		}
	}
	
	

	
	void SetTexturesSelect()
	{
		m_LAvatar = PlPlayerMgr.GetLPlayer();
		
		// Players beyond the eighth get no slot; empty slots show the neutral picture.
		for(int i=0;i<8;i++)
		{
			if (i<m_LAvatar.Count)
			{
  		  	    m_AGTAvatar[i].texture = (Texture2D)Resources.Load(m_LAvatar[i].m_TexName);
			}
			else
			{
				m_AGTAvatar[i].texture = TexNeutre;
			}
		}
	}
	
	void SetTexturesEdit()
	{
		// Clamps the page at zero and shows the left arrow only when there is a previous page; the
		// right arrow has no upper limit because the modulo wraps around.
		if (m_AvatarPage<=0) 
		{
			m_AvatarPage=0;
			m_Left.enabled=false;
		}
		else
		{
			m_Left.enabled=true;
		}
		
		
		for(int i=0;i<8;i++)
		{
			// Example: page 3, slot 2 gives (24+2)%26+1 = 1, so the numbering restarts at avata1.
			int n = ((m_AvatarPage*8)+i)%m_NbAvatarImage+1;
			m_AGTAvatar[i].texture = (Texture2D)Resources.Load("Images/Avatars/avata"+n);
		}
		
		
		
	}
	
	
	char[] ForbiddenChar = new char[]  {';','=','+','<','>','|','"','[',']','\'','<','>','|','\\','/',':','*','?','\t','\n',};
	
	// on lit un string et on enleve tous les caractères interdits
	void RemoveAllForbiddenChar(ref string _Name)
	{
		// Removes one forbidden character per pass, restarting the search from the start each
		// time, until none is found.
		bool again = true;
		while (again)
		{
			again = false;
			int n = _Name.IndexOfAny(ForbiddenChar);
			if (n!=-1) 
			{
				_Name = _Name.Remove(n,1);
				again =true;
			}
		}
	}
	
	// un string est valide si il contient juste de l'espace et des tabulation
	bool ContainsOnlySpace(string _Name)
	{
		// An empty string also returns true here.
		for (int i=0;i<_Name.Length;i++)
		{
			if ((_Name[i]!=' ') && (_Name[i]!='\t'))
			{
				return false;
			}
		}
		
		return true;
	}
	
	// on test si le nom peut etre choisi
	bool IsAValidName(ref string _Name)
	{
		// The ref parameter means the caller's string is stripped of forbidden characters as a
		// side effect, e.g. "a/b" becomes "ab" and is valid, while " ;" becomes " " and is
		// rejected.
		RemoveAllForbiddenChar(ref _Name);
		
		if (_Name.Length==0)
		{
			return false;
		}
		
		
		if ( ContainsOnlySpace(_Name))
		{
			return false;
		}
		
		return true;
	}

    void Update ()
    {
		bool NewSelected = false;
		
		// A tap on a slot counts as a selection even when the slot is already selected, as the
		// first one is at start.
		for(int i=0; i<8; i++ )
		{
			// If several slots report a tap in the same frame, the last one in the loop wins.
			if( MouseFinger.TestButtonDown( m_AGTAvatar[i] ) )
			{
				m_Selected=i;
				NewSelected=true;
			}
		}
		
		if (NewSelected || m_AvatarPicked)
		{
			switch(m_WhichMenu)
			{
			case MenuProfile.Select:
				// A slot holding a player loads it and dims Edit; an empty slot clears the current
				// player and enables Edit.
				if (m_Selected>=0 && m_Selected < m_LAvatar.Count)
				{
					PlPlayerMgr.LoadPlayer(m_LAvatar[m_Selected]);
					m_Edit.color = new Color( 0.25f, 0.25f, 0.25f );
				}
				else
				{
					PlPlayerMgr.SetNoPlayer();
					m_Edit.color = Color.grey;
				}
				break;
			case MenuProfile.Edit:
				// The name is checked each frame once an avatar slot is picked, so Play follows the
				// typed name; the check also removes forbidden characters from it.
				m_AvatarPicked = true;
				if (IsAValidName(ref m_NewName))
				{
					m_Play.color = Color.grey;
				}
				else
				{
					m_Play.color = new Color(  0.25f, 0.25f, 0.25f );
				}
				break;
			
			}
		}
		if (m_WhichMenu==MenuProfile.Select)
		{
			UpdateButtonSelect();
		}
		else 
		{
			UpdateButtonEdit();
		}
    }
	
	void UpdateButtonSelect( )
	{
		if( MouseFinger.TestButtonDown( m_BackButton ) )
		{
			m_BackButton.color = Color.black;
			LoadLevelAsync("Intro");
		}
		
		if( MouseFinger.TestButtonDown( m_Edit ) && m_Edit.color==Color.grey )
		{
			m_Edit.color = Color.black;
			LoadLevelAsync("ScProfileEdit");
		}
		
		// Play is enabled only while the selected slot holds a player; tapping it loads that
		// player again before going to the chapter menu.
		if( m_Selected>=0 && m_Selected < m_LAvatar.Count )
		{
			m_Play.color = Color.grey;
			if( MouseFinger.TestButtonDown( m_Play ) )
			{
				PlPlayerMgr.LoadPlayer(m_LAvatar[m_Selected]);
				PlPlayerMgr.SetCurrentLevelDesign();
				m_Play.color = Color.black;
				LoadLevelAsync("ScMenuChap");
			}
		}
		else
		{
			m_Play.color = new Color( 0.25f, 0.25f, 0.25f );
		}
	}
	
	void UpdateButtonEdit()
	{
		if( MouseFinger.TestButtonDown( m_BackButton ) )
		{
			m_BackButton.color = Color.black;
			LoadLevelAsync("ScProfileSelect");
		}
		
		// Play is grey only after Update has found the typed name valid, so a new player is never
		// created with an empty or blank name.
		if( m_Play.color==Color.grey && MouseFinger.TestButtonDown( m_Play ) )
		{
			// The avatar number is the one shown in the slot on the current page (see SetTexturesEdit).
			PlPlayerMgr.CreatePlayer(m_NewName, ((m_AvatarPage*8)+m_Selected)%m_NbAvatarImage+1 );
			PlPlayerMgr.SetCurrentLevelDesign();
			m_Play.color = Color.black;
			LoadLevelAsync("ScMenuChap");
		}
		
		if( m_Left.enabled && MouseFinger.TestButtonDown( m_Left ) )
		{
			m_AvatarPage--;
			SetTexturesEdit();
		}
		
		if( m_Right.enabled && MouseFinger.TestButtonDown( m_Right ) )
		{
			m_AvatarPage++;
			SetTexturesEdit();
		}
	}
	
	void OnGUI ()
    {
		if( LeavingScene() ){ return; }
		int n;
		// The halo follows the selected slot, with its z offset from the slot's to set its draw
		// order against the avatar.
		Vector3 GT = m_AGTAvatar[m_Selected].transform.localPosition;
		GT.z -= 0.05f;
		
		m_AvataHalo.transform.localPosition = GT; 
		
		GUISkin save = GUI.skin;
		GUI.skin =  FontMgr.GetFontTitle(3);
		if (m_WhichMenu==MenuProfile.Select)
		{
			Rect pt = new Rect(0,0,300,100);
			
			for (n=0;n<m_LAvatar.Count;n++)
			{
				// Slot positions are in screen fractions with y going up, while GUI rectangles use
				// pixels with y going down, hence the 1 - y.
				pt.x = m_AGTAvatar[n].transform.localPosition.x * Screen.width;
				pt.y = (1f - m_AGTAvatar[n].transform.localPosition.y) * Screen.height;
				
				// The label is tilted by two degrees and the matrix is turned back right after, so
				// later drawing is not rotated.
				GUIUtility.RotateAroundPivot(-2f,new Vector2(pt.x,pt.y));
				
				GUI.Label(pt,m_LAvatar[n].m_Name);
				
				GUIUtility.RotateAroundPivot(2f,new Vector2(pt.x,pt.y));
				
			}
		}
		else
		{
			Vector2 size = GUIUtil.MeasureString("name : ");
			
			Rect pt = new Rect( Screen.width/3 - size.x - 10,Screen.height*2/3, size.x+5,size.y+5 );
			
			GUI.Label(pt,"name : ");

			pt = new Rect(Screen.width/3 ,Screen.height*2/3, Screen.width/3,size.y+5 );
			
			m_NewName=GUI.TextArea (pt, m_NewName);
		}
		GUI.skin = save;
		
		// sauve la couleur du GUI
		Color SaveCol = GUI.color;
			
		ActionFirstPage.DrawButtonText(m_BackButton.gameObject, "Profile.Back", ActionFirstPage.TextAlignment.Centered );
		
		
		GUI.color = DoubleColor(m_Play.color);
		ActionFirstPage.DrawButtonText(m_Play.gameObject, 	   "Play", ActionFirstPage.TextAlignment.Centered );
		
		if (m_Edit!=null && m_Edit.enabled)
		{
			GUI.color = DoubleColor(m_Edit.color);
			ActionFirstPage.DrawButtonText(m_Edit.gameObject, "Profile.EditProfile", ActionFirstPage.TextAlignment.Centered );
		}
		
		// restore la couleur du GUI
		GUI.color = SaveCol;
	}
	

	public Color DoubleColor(Color src)
	{
		// Doubling maps the enabled grey (0.5) to white and the dimmed 0.25 to 0.5, while pressed
		// black stays black, so each caption shows its button's state.
		return new Color(src.r *2,src.g*2,src.b*2,src.a);
	}

}
