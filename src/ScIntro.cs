/*
 * Runs the title scene: Awake saves prefs and may send the player to the expired-game scene or,
 * when the intro is turned off, start chapter 0 and jump to the play scene. Start sets the looping
 * music, starts the card banks and widens a cover plane on wide screens. Each frame Update drives
 * the ActionFirstPage object, while OnGUI shows the version, polls the page's buttons, handles a
 * full-screen tap in the Intro2 state and then lets the page draw itself.
 */
using System;
using UnityEngine;

public class ScIntro : ScBase
{

  public static ScIntro m_Inst;
  //========================================================
  public enum State
  {
    Intro,
    Intro2,
  }

  public float m_TimeStartIntro2;

  public State m_State;

  ActionFirstPage m_ActionFirstPage;

  public MouseUtil m_MouseUtil = new MouseUtil();
  public bool MouseWasUp = true;


  public void Awake()
  {
    ErrorReporter.GetInstance(); // Preload or we would lose game result popup in our advise popup
    
    m_Inst = this;
    // just in case
    PrefMgr.SavePrefs();

    // should do it before we start implementing
    GamingStatsMgr.GetInstance();

    if (!PrefMgr.GameCanRunNow())
    {
      LoadLevel("ScGameExpired");
    }

    PlPlayerMgr.Start();
    m_ActionFirstPage = new ActionFirstPage();
    
    if (!PrefMgr.m_ShowIntro)
    {
      MthChapterBk.Start();
      MthChapterMgr.StartChapter(0);

      LoadLevel("MathPlay");
    }
  }

  void Start()
  {
    AudioClip music = (AudioClip)Resources.Load("Sons/SndLoop_Game_WhilePlaying");
    
    GOMusicMgr.PlayMusic(music, 1);
      
    MthCardBk.Start();
    MthCardCardBank.Start();

    // Planes sized for 4:3 are widened by the aspect ratio over 1.33; on 1920x1080 the ratio is
    // about 1.78, so x and z grow by about 1.34.
    float ratio = (float)Screen.width / Screen.height;
    
    if (ratio > 1.33f)
    {
      GameObject planeCache = GameObject.Find("PlaneCacheY");
      Vector3 ls = planeCache.transform.localScale;
      ls.x *= ratio / 1.33f;
      ls.z *= ratio / 1.33f;
      planeCache.transform.localScale = ls;

    }
  }

  void Update()
  {
    if (LeavingScene())
      return;

    m_ActionFirstPage.Update();
  }


  void HandleClicks()
  {
    // Website
    if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButWeb.guiTexture) == true)
    {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
      LoadLevel("ScAbout");
    }
    if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButPlay.guiTexture) == true)
    {
      // Play toggles the level-design pref before going on to the chapter menu path.
      PrefMgr.TogglePlayLevelDesign();
      OnClickLoadChapterMenu();
    }
    // The quit button is optional and is only tested while its texture is shown.
    if (m_ActionFirstPage.m_ButQuit != null && m_ActionFirstPage.m_ButQuit.guiTexture.enabled == true)
    {
      if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButQuit.guiTexture) == true)
      {
        GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
        // The quit message then records the stats and ends the page action, once.
        Application.Quit();
      }
    }

    if (m_ActionFirstPage.m_ButProfile != null)
    {
      if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButProfile.guiTexture) == true)
      {
        GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
        LoadLevel("ScProfileSelect");
      }
    }
    
    if (m_ActionFirstPage.m_ButHallOfFame != null)
    {
      if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButHallOfFame.guiTexture) == true)
      {
        GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
        LoadLevel("ScHallOfFame");
      }
    }
    
    if (m_ActionFirstPage.m_ButOption != null)
    {
      if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButOption.guiTexture) == true)
      {
        GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
        LoadLevel("ScOption");
      }
    }
  }
  
  void OnGUI()
  {
    if (LeavingScene())
      return;

    if (PrefMgr.m_ShowVersion)
    {
      GUI.Label(new Rect(10, 10, 200, 100), "Version " + PrefMgr.GetFullVersionNumber());
    }

    HandleClicks();
    
    switch (m_State)
    {
      case State.Intro:
        break;

      case State.Intro2:
        // Taps are ignored until 0.2 s after m_TimeStartIntro2; after that a press anywhere on
        // screen loads the current avatar's player and opens the profile menu.
        if (Time.time - m_TimeStartIntro2 > 0.2f)
        {
          if (MouseFinger.TestButtonDown(new Rect(0, 0, Screen.width, Screen.height)))
          {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
            PlPlayerMgr.LoadPlayer(PlPlayerMgr.m_CurrentPlayerAvatar);
            LoadLevel("ScMenuProfile2");
          }
        }
          break;
    } // switch

    m_ActionFirstPage.OnGUI();
  }

  public static void OpenUrl(string _url, string _title, bool _forceNewPage)
  {
    if (_forceNewPage && Application.isWebPlayer)
    {
      // In the web player the URL opens in a named window through JavaScript, with a slash
      // appended; both strings go through EscapeJs because they sit inside single quotes.
      Application.ExternalEval("window.open('" + EscapeJs(_url) + "/','" + EscapeJs(_title) + "')");
    }
    else
    {
      Application.OpenURL(_url);
    }
  }

  private static string EscapeJs(string _value)
  {
    if (_value == null)
      return _value;
    // Backslashes are doubled before quotes are escaped, so the backslash added for a quote is not
    // doubled again: a'b becomes a\'b.
    return _value.Replace("\\", "\\\\").Replace("'", "\\'");
  }

  private void OnClickLoadChapterMenu()
  {
    // Records the play with the stats manager and ends the page action before the scene changes.
    GamingStatsMgr.GetInstance().NotifyGamePlay();
    m_ActionFirstPage.EndAction();
    GOMusicMgr.PlayClip2D("Sons/click_sound", 1);

    LoadLevel("ScProfile2");
  }

  private void OnApplicationQuit()
  {
    GamingStatsMgr.GetInstance().NotifyGameQuit();
    m_ActionFirstPage.EndAction();
    Application.Quit();
  }
}
