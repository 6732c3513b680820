/*
 * Drives the chapter map: five island textures sit side by side, and m_T, a static scroll position
 * where 0 shows the first island and 1 the last, slides them and the background. Update turns a
 * mouse drag into m_vx; FixedUpdate moves m_T with friction and a push back from the ends, adds at
 * most one dragon overlay per 0.1 s, then lays everything out. Releasing the button stores the
 * nearest island per level design, and a short tap on an open island starts its chapter and loads
 * that chapter's level menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScMenuChap : ScBase
{

  public static ScMenuChap m_Inst;

  private static readonly int NB_ISLANDS = 5;

  public UnityEngine.GUITexture[] m_AIle = new GUITexture[NB_ISLANDS];
  public GameObject[] m_ADragon = new GameObject[NB_ISLANDS];

  private float m_EtoileResize = .6f;
  public GUITexture m_Fondall;

  public GUISkin m_Skin;
  public Texture2D m_TexEtoile;

  float m_DelayTime = 0;
  float m_Delay = 0.1f;

  public bool m_ScreenIsMoving; // so we won't stop
  //	The initial speed always starts at 0
  public float m_vx;
  public float m_decreaseVx = 0.999f;

  float[] m_Theta = new float[NB_ISLANDS];
  float[] m_Radius = new float[NB_ISLANDS];
  float[] m_VRadius = new float[NB_ISLANDS];

  /// <summary>
  /// Keyed by the selected level design's loader key, so each level design remembers its own island
  /// across scene loads; a missing key reads as island 0.
  /// </summary>
  static System.Collections.Generic.Dictionary<string, int> m_CurrentIslePerLevelDesign = new Dictionary<string, int>();
  
  public static int GetCurrentIsleCurrentLevelDesign()
  {
    int islandId = 0;
    if (m_CurrentIslePerLevelDesign.ContainsKey(PrefMgr.GetSelectedLevelDesignLoaderKey()))
    {
      islandId = m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()];
    }
    return islandId;
  }
  public static void SetCurrentIsleCurrentLevelDesign(int _NewCurrentIsle)
  {
    m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()] = MathUtil.Within(_NewCurrentIsle, 0, NB_ISLANDS - 1);
  }
  
  
  public static float m_T = 0.0f; 
  public static float m_v = .02f; 


  

  void Awake()
  {
    m_Inst = this;
    MthChapterBk.Start();

    CreateScBackButton("Intro");
    
    m_Fondall = GameObject.Find("Fondall").guiTexture;
    m_Fondall.pixelInset = GUIUtil.AdaptToScreenR(m_Fondall.pixelInset);
    
    for (int i = 0; i < NB_ISLANDS; i++)
    {
      m_AIle[i] = GameObject.Find("ile" + (i + 1)).guiTexture;
      m_AIle[i].pixelInset = GUIUtil.AdaptToScreenR(m_AIle[i].pixelInset);
      // Starting angles step by 3π/5 (108 degrees), so the islands' small orbits are out of phase.
      m_Theta[i] = i * Mathf.PI * 3.0f / 5.0f;

      m_Radius[i] = 5;
      m_VRadius[i] = UnityEngine.Random.Range(-0.1f, 0.1f);
    }


    m_DelayTime = Time.time + m_Delay;

    PlPlayerMgr.Start();
  }

  void Start()
  {
    // Starts the scroll on the remembered island: island 2 of 5 gives m_T = 2 / 4 = 0.5.
    m_T = (float)GetCurrentIsleCurrentLevelDesign() / (float)(m_AIle.Length - 1);
  }

  void SetGUIPosition()
  {
    Rect newR = m_Fondall.pixelInset;
    // The background slides Screen.width - 100 px over the full range: x is -50 at m_T = 0 and 50
    // - Screen.width at m_T = 1.
    newR.x = -50 - m_T * (Screen.width - 100);
    m_Fondall.pixelInset = newR;

    {
      float cosTheta;
      float sinTheta;
      for (int i = 0; i < NB_ISLANDS; i++)
      {
        newR = m_AIle[i].pixelInset;

        cosTheta = Mathf.Cos(m_Theta[i]) * m_Radius[i];
        sinTheta = Mathf.Sin(m_Theta[i]) * m_Radius[i];

        // Each step turns the orbit by π/500, so one full turn takes 1000 fixed steps; the radius
        // speed takes a random kick and loses a fifth of itself, so it hovers near zero.
        m_Theta[i] += Mathf.PI / 500.0f;
        m_VRadius[i] += UnityEngine.Random.Range(-0.03f, 0.03f) - m_VRadius[i] / 5;
        m_Radius[i] += m_VRadius[i];

        newR.y = Mathf.Floor(Screen.height / 2 - newR.height / 2 + sinTheta);
        // Islands are half a screen apart and m_T = 1 moves 2 screens, so island i is centred when
        // m_T = i / 4; at m_T = 0.5 island 2 gets x = Screen.width / 2 - width / 2 plus its orbit
        // offset.
        newR.x = Mathf.Floor(Screen.width / 2 - newR.width / 2 + Screen.width / 2 * i - m_T * (Screen.width * 4 / 2) + cosTheta);

        m_AIle[i].pixelInset = newR;

        if (m_ADragon[i] != null)
        {
          // With a zero scale the GUITexture's screen rect is just its pixelInset, so the dragon
          // is sized from its texture and centred on the island.
          m_ADragon[i].transform.localScale = Vector3.zero;

          Rect RDra = new Rect();
          RDra.x = Mathf.Floor(newR.x) + newR.width / 2 - GUIUtil.AdaptScreenWidthFactor() * m_ADragon[i].guiTexture.texture.width / 2;
          RDra.y = Mathf.Floor(newR.y) + newR.height / 2 - GUIUtil.AdaptScreenHeightFactor() * m_ADragon[i].guiTexture.texture.height / 2;
          RDra.width = GUIUtil.AdaptScreenWidthFactor() * m_ADragon[i].guiTexture.texture.width;
          RDra.height = GUIUtil.AdaptScreenHeightFactor() * m_ADragon[i].guiTexture.texture.height;
          m_ADragon[i].guiTexture.pixelInset = RDra;
        }
      }
    }
  }

  void FixedUpdate()
  {
    if (LeavingScene())
      return;

    RecomputeOffsetAndSpeed();
    AddOneDragon();
    SetGUIPosition();
  }

  void RecomputeOffsetAndSpeed()
  {
    m_T += m_vx;

    // m_T may overshoot by 0.05 at either end; past 0 the speed is reset to a small push back,
    // past 1 it loses 0.001 each step, and friction multiplies it by 0.999 each step.
    if (m_T < -0.05f) { m_T = -0.05f; }
    if (m_T > 1.05f) { m_T = 1.05f; }

    m_vx *= m_decreaseVx;

    if (m_T < 0) { m_vx = 0.001f; }
    if (m_T > 1) { m_vx -= 0.001f; }
  }

  void Update()
  {
    if (LeavingScene())
      return;

    if (HandleOnScBackButton())
    {
      return;
    }

    if (Input.GetButtonDown("Fire1"))
    {
      m_LastPosition = m_PosButtonDown = Input.mousePosition;
      m_TimeButtonDown = Time.time;
    }
    if (Input.GetButton("Fire1"))
    {
      // The x of -1 marks that no press has been recorded yet in this scene.
      if (m_LastPosition.x != -1)
      {
        float deltaTime = Time.time - m_TimeButtonDown;

        if (deltaTime > 0)
        {
          float delta = Input.mousePosition.x - m_PosButtonDown.x;
          // Speed comes from the whole drag since the press, not the last frame: dragging 200 px
          // left in 0.5 s gives m_vx = 0.004 per step, so the map scrolls toward higher islands.
          m_vx = -0.00001f * delta / deltaTime;

          m_LastPosition = Input.mousePosition;
        }
      }
    }
    if (Input.GetButtonUp("Fire1"))
    {
      {
        // Any release, drag or tap, stores the island nearest m_T: 0.62 * 4 = 2.48 rounds to 2;
        // m_T itself is not snapped.
        int which = Mathf.RoundToInt(m_T * 4);
        SetCurrentIsleCurrentLevelDesign(which);
      }
      {
        float deltaTime = Time.time - m_TimeButtonDown;
        // A release counts as a tap only within 0.4 s and 100 px of horizontal movement from the
        // press.
        if (deltaTime < m_TimeMaxClic)
        {
          if (Mathf.Abs(Input.mousePosition.x - m_PosButtonDown.x) < m_DistMaxClic)
          {
            for (int i = 0; i < m_AIle.Length; i++)
            {
              if (m_AIle[i].HitTest(Input.mousePosition))
              {
                if (ChapterIsOpen(i))
                {
                  Color newColor = Color.red;
                  newColor.r /= 2;
                  if (m_ADragon[i] != null)
                  {
                    m_ADragon[i].guiTexture.color = newColor;
                  }
                  StartChapter(i);
                  GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
                }
                else
                {
                  GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3", 1);
                }
              }
            }
          }
        }
      }
    }
  }

  float m_TimeButtonDown = 0.0f;
  Vector3 m_LastPosition = new Vector3(-1, -1, -1);
  Vector3 m_PosButtonDown = new Vector3(-1, -1, -1);
  float m_TimeMaxClic = 0.4f;
  float m_DistMaxClic = 100;

  bool ChapterIsOpen(int _which)
  {
    PlPlayerStatus pl = PlPlayerMgr.m_CurrentPlayer;
    pl.VerifyChapterUnlock(_which);

    PlPlayerStatus.ChapterStatus chSt = pl.GetOrCreateChapterStatus(_which);

    if (chSt.IsLocked())
    {
      return false;
    }
    return true;
  }

  void OnGUI()
  {
    if (LeavingScene())
      return;

    DrawBackButton();
    
    // On Screen, display the Version
    if (PrefMgr.m_ShowVersion)
    {
      GUI.Label(new Rect(10, 10, 200, 100), "Version " + PrefMgr.GetFullVersionNumber());
    }



    // The skin is swapped for the title font and restored at the end so later GUI calls keep the
    // old one.
    GUISkin skinSave = GUI.skin;
    GUI.skin = FontMgr.GetFontTitle(2);
    for (int i = 0; i < m_ADragon.Length; i++)
    {
      if (m_ADragon[i] != null)
      {
        if (m_TexEtoile == null)
        {
          m_TexEtoile = (Texture2D)Resources.Load("Images/Fx/Etoiles/Etoile");
        }

        PlPlayerStatus pl = PlPlayerMgr.m_CurrentPlayer;

        PlPlayerStatus.ChapterStatus chSt = pl.GetOrCreateChapterStatus(i);
        if (!chSt.IsLocked())
        {
          Rect r = new Rect();

          Rect g = m_AIle[i].pixelInset;
          // Every caption row starts at island 0's y plus height, so captions share one row even
          // though the islands wobble separately.
          Rect rIma = m_AIle[0].pixelInset;

          r.x = g.x + g.width / 3;
          r.y = rIma.y + rIma.height;
          r.height = 200;
          r.width = 200;


          string word = TextMgr.GetLocalisedWord("MenuChap.Chapter");
          GUI.Label(r, word + " " + (i + 1));
          r.y += GUIUtil.MeasureString(word).y * 1;

          r.width = m_TexEtoile.width * m_EtoileResize * GUIUtil.AdaptScreenWidthFactor();
          r.height = m_TexEtoile.height * m_EtoileResize * GUIUtil.AdaptScreenHeightFactor();
          GUI.DrawTexture(r, m_TexEtoile);

          r.x += r.width + 10;

          r.width = 200;
          r.height = 200;

          int nbStarForMap = chSt.CountNbStars();

          GUI.Label(r, (nbStarForMap).ToString() + "/" + MthChapterBk.m_LChapterPto[i].m_NbStarMax);
        }
      }
    }


    // The total star count and avatar appear only once the star texture has been loaded by the
    // loop above, which needs at least one dragon.
    if (m_TexEtoile != null)
    {
      Rect r = new Rect(Screen.width * 5 / 6, Screen.height - 70 * GUIUtil.AdaptScreenHeightFactor(), 200, 100);
      
      int globalNbStar = PlPlayerMgr.m_CurrentPlayer.CountResult();
      string nbstarText = globalNbStar.ToString();
      Vector2 size = GUIUtil.MeasureString(nbstarText);
      // Shifting left by the text width makes the number end at five sixths of the screen width,
      // with the star and avatar following it.
      r.x -= size.x;

      GUI.Label(r, nbstarText);

      Rect rbis = r;
      rbis.x += size.x + 10 * GUIUtil.AdaptScreenWidthFactor();
      rbis.width = m_TexEtoile.width * m_EtoileResize * GUIUtil.AdaptScreenWidthFactor();
      rbis.height = m_TexEtoile.height * m_EtoileResize * GUIUtil.AdaptScreenHeightFactor();
      rbis.y += size.y / 2 - rbis.height / 2;
      GUI.DrawTexture(rbis, m_TexEtoile);

      Texture2D avatarTex = PlPlayerMgr.GetCurrentAvatarTex();
      if (avatarTex != null)
      {
        rbis.x += rbis.width;
        rbis.width = avatarTex.width * 2 / 3 * GUIUtil.AdaptScreenWidthFactor();
        rbis.height = avatarTex.height * 2 / 3 * GUIUtil.AdaptScreenHeightFactor();
        rbis.y -= rbis.height / 2;

        GUI.DrawTexture(rbis, avatarTex);
      }
    }

    GUI.skin = skinSave;
  }

  public void StartChapter(int which)
  {
    if (which >= MthChapterBk.GetNbChapter())
    {
      LoadLevel("ScMenuChap");
      return;
    }
    SetCurrentIsleCurrentLevelDesign(which);

    MthChapterMgr.StartChapter(GetCurrentIsleCurrentLevelDesign());
    MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
    // Reads the stored island back, so the value after MathUtil.Within is used: island 2 loads
    // ScMenuLevel3.
    LoadLevel("ScMenuLevel" + (GetCurrentIsleCurrentLevelDesign() + 1));
  }

  void AddOneDragon()
  {
    if (Time.time < m_DelayTime)
    {
      return;
    }

    // One dragon is created per 0.1 s, in the first empty slot, so all five appear over about half
    // a second.
    m_DelayTime = Time.time + m_Delay;

    for (int i = 0; i < m_ADragon.Length; i++)
    {
      if (m_ADragon[i] == null)
      {
        GameObject dragon = new GameObject();
        dragon.AddComponent("GUITexture");

        dragon.transform.localPosition = m_AIle[i].transform.localPosition + new Vector3(0, 0, 1);
        dragon.transform.localScale = Vector3.zero;

        GUITexture gui = dragon.guiTexture;

        Texture2D tex = null;
        Color col = new Color();

        ComputeChapterDragon(ref tex, ref col, i);

        gui.texture = tex;
        gui.color = col;

        m_ADragon[i] = dragon;

        break;
      }
    } // for
  }

  void ComputeChapterDragon(ref Texture2D _Tex, ref Color _Col, int _Chapter)
  {
    // If haven't open this chapter
    PlPlayerStatus pl = PlPlayerMgr.m_CurrentPlayer;
    pl.VerifyChapterUnlock(_Chapter);

    PlPlayerStatus.ChapterStatus chSt = pl.GetOrCreateChapterStatus(_Chapter);

    if (chSt.IsLocked())
    {
      _Col.r = _Col.b = _Col.g = 0.2f;
      _Col.a = 0.5f;

      _Tex = (Texture2D)Resources.Load("Images/fond/kadna");

      return;
    }

    // Else, we load the last opened level's image
    _Col = Color.grey;

    int availLvlId = FindLastUnlockedLevelIdxForChapter(pl, _Chapter);

    // For chapter index 2 with level 3 this builds DragonsDemi/L3_03; a missing texture throws.
    string texName = ("DragonsDemi/L" + (_Chapter + 1) + "_0" + availLvlId);
    TextureUtil.LoadFromBytes(ref _Tex, texName);

    if (_Tex == null)
    {
      throw new Exception("Resource '" + texName + "' not found");
    }
  }

  int FindLastUnlockedLevelIdxForChapter(PlPlayerStatus Player, int ChapterId)
  {
    // Level 1 is the default when no unlocked level is found; a fully open level design uses 8.
    int levelIdToUse = 1;
    if (Player.IsLevelDesignFullyOpen())
    {
      levelIdToUse = 8;
    }
    else
    {
      PlPlayerStatus.LevelStatus lastOpenedLvlStatus = Player.FindLastUnlockedLevelForChapter(ChapterId);
      if (lastOpenedLvlStatus != null)
      {
        levelIdToUse = MthLevelBk.GetLevel(lastOpenedLvlStatus.m_NumLevel) + 1;
      }
    }

    return levelIdToUse;
  }

  void OnDestroy()
  {
  }
}
