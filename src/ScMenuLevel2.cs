using UnityEngine;
using System.Collections.Generic;
using System;

public class ScMenuLevel2 : ScBase
{
	public class OneDragon
	{
		public Rect m_R;
		public bool m_IsOpen = false;
		public int m_Level;
		public int m_SubLevel;
		public bool DrawStar = false;
		public bool DrawLock = false;
		public PlPlayerStatus.LevelStatus status;
		public Color col;
		public Texture2D DragonTex=null;
		public Texture2D StarTex=null;
		public Rect RDragon	= new Rect(0,0,80,80);
		public Rect RStar	= new Rect(0,0,80,40);
		public Rect RLock	= new Rect(0,0,64,64);
	}
	
	int m_SelectedSubLevel=-1;
	
	public int m_NumChapter;
	
	Vector2	StartGrid = new Vector2(130f,40f);
	Vector2	DecalGrid = new Vector2(110f,90f);
	int		m_NbSubLevel;
	int		m_NbLevelLoaded;

	
	// les textures pour les dragons, et la liste des dragons
	Texture2D[] m_TexDragon = new Texture2D[10];
	Texture2D[] m_ATexEtoile= new Texture2D[4];
	List<OneDragon> m_LOneDragon = new List<OneDragon>();

	// Les status (étoile + lock/unlock)
	PlPlayerStatus m_Player;
	Texture2D	m_LockTex;

	// Draw règle
	float		m_StartTime;

	public GUISkin			m_GUISkin;
	
	void Awake()
	{
		CreateScBackButton("ScMenuChap");
	}

    void Start()
    {
		int ChapId = m_NumChapter + 1;
		LoadAndCenterBackground(ChapId);
		
		// on rempli à la volée la liste des textures des livres	
		for(int i=0;i<ScInfoMgr.m_ATexDragonName.Length;++i)
		{
			// Names are built as "L", the chapter number, "_0" and the level index plus one, so
			// chapter 2 level 1 gives "L2_01".
			ScInfoMgr.m_ATexDragonName[i] = "L"+ChapId+"_0"+(i+1);
		}
		
		// on charge les textures des étoiles
		for(int i=0;i<4;++i)
		{
			m_ATexEtoile[i] = (Texture2D)Resources.Load("Images/Fx/Etoiles/"+i+"Etoiles");
		}
		
		// on charge la texture du lock 
		m_LockTex = (Texture2D)Resources.Load("Images/fond/kadna");

		// on récupere les infos du joueur actif
		m_Player = PlPlayerMgr.m_CurrentPlayer;

		// on init la date pour tout dessiner un par un
		m_StartTime = Time.time;

		// on compte le nombre de sous-niveau
		m_SelectedSubLevel = -1;
		m_NbSubLevel = 0;
		for (int i=0;i<MthLevelBk.GetNbLevel();i++)
		{
			m_NbSubLevel += MthLevelBk.GetNbSubLevel(i);	
		}
		
		// on change légèrement la grille si plus de 49
		if (m_NbSubLevel>49)
		{
			StartGrid = new Vector2(130f,40f);
			DecalGrid = new Vector2(110f,90f);
		}
		else if (m_NbSubLevel>30)
		{
			StartGrid = new Vector2(130f,90f);
			DecalGrid = new Vector2(110f,100f);
		}
		else
		{
			StartGrid = new Vector2(130f,100f);
			DecalGrid = new Vector2(110f,110f);
		}
		
		
		
		// on prépare tous les dragons
		PrepareAllDragon();
	}
	
	
	// Prépare tous les dragons
	void PrepareAllDragon()
	{
		int l=0;
		
		m_LOneDragon.Clear();
		
		// on calcule la place du lock
		Rect rLock= RelativeTexturePosition(m_LockTex,80,80);
		
		for (int level=0;level<MthLevelBk.GetNbLevel();level++)
		{
			// One texture per level is shared by all its sublevels, and it is loaded only once.
			if (m_TexDragon[level]==null)
			{
				TextureUtil.LoadFromBytes(ref m_TexDragon[level],"DragonsDemi/"+ScInfoMgr.m_ATexDragonName[level]);
			}
			
			for (int sublevel=0;sublevel<MthLevelBk.GetNbSubLevel(level);sublevel++)
			{
				OneDragon OneDr = new OneDragon();
				OneDr.DragonTex= m_TexDragon[level];

				// on calcule la texture avec tous les paramètres par défaut
				Rect R = RelativeTexturePosition(OneDr.DragonTex,80,80);
				
				OneDr.m_Level 	= level;
				OneDr.m_SubLevel= sublevel;
				
				Vector2 Pos;
				
				// Seven icons per row: index l gives column l%7 and row l/7, so the tenth icon
				// (l=9) sits in column 2, row 1.
				Pos.x = StartGrid.x + (l%7)*DecalGrid.x;
				Pos.y = StartGrid.y + (l/7)*DecalGrid.y;
				
				OneDr.DrawStar = true;
				
				OneDr.m_R		= GUIUtil.AdaptToScreenR(new Rect(Pos.x-10,Pos.y-10,100,100));
			
				OneDr.RDragon 	= GUIUtil.AdaptToScreenR(new Rect(Pos.x+R.x		, Pos.y+R.y		, R.width	, R.height));
				OneDr.RStar 	= GUIUtil.AdaptToScreenR(new Rect(Pos.x+18  , Pos.y+70  , 54    , 19   ));
				OneDr.RLock 	= GUIUtil.AdaptToScreenR(new Rect(Pos.x+rLock.x+18, Pos.y+rLock.y+18, rLock.width, rLock.height));
				
				
				// on récupere si il est lock ?
				string LevelId = MthLevelBk.GetSubLevelId(level,sublevel);
					
				OneDr.status = m_Player.GetOrCreateLevelStatus(m_NumChapter,LevelId);
				
				if (OneDr.status.IsLocked())
				{
					OneDr.m_IsOpen =false;
					OneDr.col= new Color(0.0f,0f,0.0f,0.5f);
					OneDr.DrawStar = false;
					OneDr.DrawLock = true;
				}
				else
				{
					// il est unlock c'est bon on peut le cliquer
					OneDr.m_IsOpen =true;
					
					// on met la couleur alpha en fonction si il a deja gagné ou pas
					if (OneDr.status.IsWon())
					{
						OneDr.col = Color.white;
						// The star texture is indexed by the star count, so GetNbStar must stay
						// within 0..3 to match the four loaded images.
						OneDr.StarTex= m_ATexEtoile[OneDr.status.GetNbStar()];
						OneDr.DrawStar = true;
					}
					else
					{
						OneDr.col = new Color(1.0f,1f,1f,0.5f); 
						OneDr.DrawStar = false;
					}
					
					
					// m_SelectedSubLevel is reset to -1 in Start before this runs, so no icon
					// takes the selected colour on first build.
					if (l==m_SelectedSubLevel)
						OneDr.col = new Color(0.5f,0f,0f,1f);
				}
				
				
				m_LOneDragon.Add(OneDr);
				
				l++;
			}
		}
	}
	
	
	/// Pour le fond on peut le retailler en fonction de l'ecran ???
	/// Il faudrait peut être mettre un fond plus gros, pour le moment on centre juste
	void LoadAndCenterBackground(int _ChaptitreId)
	{
		GameObject fond = GameObject.Find("Fond");
		string TextName="Fond"+_ChaptitreId+"b";   
		fond.guiTexture.texture = (Texture2D)Resources.Load("Images/fond/"+TextName);
		Center(fond);
	}
	
	/// Centre le GO
	private void Center(GameObject _GO)
	{
		_GO.transform.position	= new Vector3(0.5f,0.5f,0);

		// on p leve le scale et le pixel inset, sinon c'est plus dur pour le placer correctement a l'ecran
		// voir http://wiki.unity3d.com/index.php?title=2d_GUI    
		_GO.transform.localScale= new Vector3(0,0,0);
		_GO.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(_GO.guiTexture.pixelInset);
	}
	
	
	
	
	/// Texture positionné a sa taille relative
	Rect RelativeTexturePosition(Texture2D _Texture,int _Width,int _Height)
	{
		// on défini le ratio de la position en fonction de la texture
		
		int Xopen=_Width;
		int Yopen=_Height;
		int DecalX=0;
		int DecalY=0;
		if (_Texture.width>_Texture.height)
		{
			// Fits the texture into a _Width by _Height box keeping its aspect ratio and centres
			// it on the short side; a 160x80 texture in an 80x80 box gives Rect(0,20,80,40).
			Yopen	= _Height * _Texture.height / _Texture.width;
			DecalY 	= (_Height-Yopen)/2;
		}
		else
		{
			Xopen	= _Width * _Texture.width / _Texture.height;
			DecalX 	= (_Width-Xopen)/2;
		}
		return new Rect(DecalX,DecalY,Xopen,Yopen);
	}
	
	
	void OnGUI()
	{
		if( LeavingScene() ){ return; }
		DrawBackButton();
		
		if ( PrefMgr.m_ShowVersion )
		{
			GUI.Label( new Rect(10f,10f,200f,100f), "Version "+PrefMgr.GetFullVersionNumber() );
		}

		GUISkin save = GUI.skin;
		GUI.skin =   FontMgr.GetFontTitle(2);
		string Title = TextMgr.GetLocalisedWord("MenuLevel.Title");
		GUIUtil.DrawTextXCentered(Screen.height-80*GUIUtil.AdaptScreenHeightFactor(),Title);
		GUI.skin = save;
		
		Color saveCol = GUI.color;

		// si aucun il l'affiche tout de suite
		if (m_LOneDragon.Count==0) return;
		
		int l=0;
		for (int level=0;level<MthLevelBk.GetNbLevel();level++)
		{
			for (int sublevel=0;sublevel<MthLevelBk.GetNbSubLevel(level);sublevel++)
			{
				OneDragon Dr = m_LOneDragon[l];
					
				GUI.color	= Dr.col;
					
				// on l'affiche le dragon
				if (Dr.DragonTex!=null)	GUI.DrawTexture(Dr.RDragon,Dr.DragonTex);
					
					
				GUI.color = saveCol;
					
				// on l'affiche l'étoile 
				if (Dr.DrawStar) GUI.DrawTexture(Dr.RStar,Dr.StarTex);
					
				// on l'affiche le lock 
				if (Dr.DrawLock) GUI.DrawTexture(Dr.RLock,m_LockTex);
					
				// on affiche le numéro du dragon
					
				GUI.skin = m_GUISkin;
				GUI.Label(Dr.RDragon,(l+1).ToString());
					
				l++;
				// The flat index l walks levels and sublevels in the same order as
				// PrepareAllDragon, so it lines up with m_LOneDragon.
				if (l>=m_NbLevelLoaded) return;
			}
		}
	}

	void Update()
	{
		if( LeavingScene() ){ return; }
		if( HandleOnScBackButton() ){ return; }

		// on affiche les dragons un par un 
		m_NbLevelLoaded = (int)((Time.time-m_StartTime)* 40);

		for(int i=0; i<m_LOneDragon.Count; i++ )
		{
			// Taps are tested on every icon even before it is drawn, since m_NbLevelLoaded only
			// limits drawing.
			if( MouseFinger.TestButtonUp( m_LOneDragon[i].m_R ) )
			{
				string soundname;
				if( m_LOneDragon[i].m_IsOpen )
				{
					// The selection is kept before the scene change; the icon colours are not
					// rebuilt here.
					m_SelectedSubLevel = i;
					ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename( 
						m_LOneDragon[i].m_Level, 
						m_LOneDragon[i].m_SubLevel );
					LoadLevel("MathPlay");
						
					soundname="Sons/click_sound";
				}
				else
				{
					soundname="Sons/locked_chapter_or_level/locked_chapter3";
				}
				var clip = (AudioClip)Resources.Load( soundname );
				GOMusicMgr.PlayClip2D( clip, 1.0f );
			}
		}
	}

	/// <summary>
	/// Only textures this screen loaded are destroyed; the icons keep references to them, so those
	/// are cleared afterwards.
	/// </summary>
	void OnDestroy()
	{
		// on detruit toutes les textures des Dragons
		for (int i=0;i<MthLevelBk.GetNbLevel();++i)
		{
			if (m_TexDragon[i]!=null)
			{
				TextureUtil.DestroyTex(ref m_TexDragon[i]);
			}
		}
		
		
		for (int i=0;i<m_LOneDragon.Count;i++)
		{
			m_LOneDragon[i].DragonTex = null;
		}
	}

}
