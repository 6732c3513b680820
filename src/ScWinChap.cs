/*
 * Two victory-screen scripts: ScWin1 is shown after finishing a chapter and ScWinAll after
 * finishing the whole game. Start records the player's progress, loads the dragon textures
 * (falling back to the half-size set), fits the rate and share buttons to the screen, and stores
 * the animation start time. Update drives the dragons with a damped oscillation and routes taps to
 * the rate dialog, the share dialog or the next scene, and OnGUI draws localized text and button
 * labels. ScWinAll reuses ScWin1's static button handlers, and both OnDestroy methods free the
 * dragon textures they loaded.
 */
using UnityEngine;

/// <summary>
/// Script linked to the game object when winning a chapter
/// </summary>
public class ScWin1 : ScBase
{
#region "Variables"

    /// <summary>
    /// Chapter number, starting at 1. It is decremented for GetOrCreateChapterStatus and, in
    /// HandleFBButton, to index the five-entry share text arrays, so that index only exists for
    /// values 1 to 5.
    /// </summary>
    public int m_NumChapter = 1;

    public Color m_TextColor = new Color(1.0f,0.75f,0.0f);

    private GameObject m_Dragon;
    private GameObject m_Background;

    private GUISkin m_TextSkin;

    private float m_StartTime;

    /// <summary>
    /// A 2×2 inset around the anchor, applied in Start so the dragon begins tiny until Update sets
    /// its animated size.
    /// </summary>
    private Rect m_DragonRect = new Rect(-1.0f,-1.0f,2.0f,2.0f);
    /// <summary>
    /// Target size and position, centered on the anchor. Update scales this rect by the shock
    /// factor each frame.
    /// </summary>
    private Rect m_DragonRectFinal = new Rect();

    public GameObject m_ButRate;
    public GameObject m_ButFB;

    private Rect m_RectRate;
    private Rect m_RectFB;

    #endregion
    #region "Static / Const Variables"

    /// <summary>
    /// Indexed by chapter - 1 and paired entry by entry with FBCaptions.
    /// </summary>
    private static string[] FBNames = {
        "Playing a game...",
        "But... But...",
        "Why didn't anyone told me",
        "Algebra is easy!",
        "I rule Algebra!"
        };

    private static string[] FBCaptions = {
        "... and learning at the same time",
        "this was Maths!",
        "that Maths is just like a game ?",
        "I wish more games like this!",
        "I am done with my Algebra homework. And you?"
    };

    #endregion

    private void Start ()
    {
        m_TextSkin = FontMgr.GetFontTitle(3);

        // Progress is marked as won and saved before any texture loading.
        PlPlayerStatus.ChapterStatus _PlayerChapter = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus( m_NumChapter - 1 );
        _PlayerChapter.m_LastLevelWon = true;
        PlPlayerMgr.m_CurrentPlayer.VerifyChapterUnlock( m_NumChapter );

        PlPlayerMgr.SaveCurrentPlayer();

        ScMenuChap.SetCurrentIsleCurrentLevelDesign(m_NumChapter);
        
        m_Dragon = GameObject.Find("Dragon");
        // The folder and file name are built from the screen size and chapter; for example,
        // chapter 2 on a small screen loads "DragonsDemi/L2_08".
        string _Rep = "Dragons";
        if ( PrefMgr.m_Screen == PrefMgr.Screen.Small )
            _Rep += "Demi";

        Texture2D _OriginTex = null;
        TextureUtil.LoadFromBytes(ref _OriginTex,_Rep + "/L" + m_NumChapter + "_08");
        m_Dragon.guiTexture.texture = _OriginTex;
        float _Factor = 1.0f;
        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            // Half-size textures are drawn at twice their pixel size, so a 256 px wide texture
            // covers 512 px.
            _Factor = 2.0f;
        }

        // On a screen that is not small, if the full-size texture did not load, the half-size set
        // is tried and doubled.
        if ( m_Dragon.guiTexture.texture == null && PrefMgr.m_Screen != PrefMgr.Screen.Small)
        {
            _Rep += "Demi";

            TextureUtil.LoadFromBytes(ref _OriginTex,_Rep + "/L" + m_NumChapter + "_08");
            m_Dragon.guiTexture.texture = _OriginTex;
            _Factor = 2.0f;
        }

        if ( m_Dragon != null )
        {
            m_DragonRectFinal.width = m_Dragon.guiTexture.texture.width * _Factor;
            m_DragonRectFinal.height = m_Dragon.guiTexture.texture.height * _Factor;

            // Negative half width and half height center the rect on the GUITexture's anchor.
            m_DragonRectFinal.x  = - m_DragonRectFinal.width/2.0f;
            m_DragonRectFinal.y  = - m_DragonRectFinal.height/2.0f;

            m_DragonRectFinal = GUIUtil.AdaptToScreenR(m_DragonRectFinal);

            m_Dragon.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_DragonRect);
        }

        m_ButRate = GameObject.Find("ButRate");
        m_ButRate.active = RateApp.CanShowRateApp();
        m_ButRate.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButRate.guiTexture.pixelInset);
        // The hit rect comes from the button's screen rect after scaling, expanded at the bottom
        // by GUIUtil.ExpandRectAtBottom.
        m_RectRate = GUIUtil.ExpandRectAtBottom(m_ButRate.guiTexture.GetScreenRect());

        m_ButFB = GameObject.Find("ButFacebook");
        m_ButFB.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButFB.guiTexture.pixelInset);
        m_RectFB = GUIUtil.ExpandRectAtBottom(m_ButFB.guiTexture.GetScreenRect());

        m_Background = FindAndAdaptToScreenR("Background");

        // This is the time origin for the shock animation and for the 0.1 s input delay.
        m_StartTime = Time.time;

        AudioClip _WinSound = (AudioClip)Resources.Load("Sons/win_chapter_alt");
        GOMusicMgr.PlayClip2D(_WinSound);
    }

    private void Update ()
    {
        if ( LeavingScene() )
            return;

        float _Time = Time.time - m_StartTime;

        // Shocks wave
        const float _R1 = 1.0f; const float _T2 = 0.6f;
        // The factor starts at 1, shrinks, overshoots, then settles at 1. At t ≈ 0.26 s, sin(6t) ≈
        // 1 and exp(-0.44) ≈ 0.65, so the factor is ≈ 0.35. At t ≈ 0.79 s, sin(6t) ≈ -1 and
        // exp(-1.31) ≈ 0.27, so it is ≈ 1.27.
        float _Fact = 1.0f - _R1 * Mathf.Exp(-_Time/_T2) * Mathf.Sin(_Time*6.0f);

        // Show dragon
        Rect _DragonRect = new Rect();
        // Scaling x and y by the same factor as the size keeps the dragon centered while it
        // pulses.
        _DragonRect.x = m_DragonRectFinal.x *_Fact;
        _DragonRect.y = m_DragonRectFinal.y *_Fact;
        _DragonRect.width = m_DragonRectFinal.width * _Fact;
        _DragonRect.height = m_DragonRectFinal.height * _Fact;

        m_Dragon.guiTexture.pixelInset = _DragonRect;
        m_Dragon.guiTexture.enabled = true;

        // Taps are ignored for the first 0.1 s. The else-if chain gives the rate button priority,
        // then share, and only otherwise does a Fire1 press leave to the chapter menu, so a button
        // tap does not also change scene.
        if ( _Time > 0.1f )
        {
            if ( RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_RectRate) )
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound");
                HandleRateButton();
            }
            else if ( MouseFinger.TestButtonDown(m_RectFB) )
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound");
                HandleFBButton(m_NumChapter);
            }
            else if ( Input.GetButtonDown("Fire1") )
            {
                LoadLevel("ScMenuChap");
            }
        }
    }

    public static void HandleRateButton()
    {
        // Card textures and unused assets are released before the external rate dialog opens.
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();
        RateApp.OpenRateDialog();
    }

    public static void HandleFBButton(int _Chapter)
    {
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();
	   string _linkToShare = "http://share-site.example/img/DB_Screenshot_Chapter"+_Chapter+".png";
	   // The chapter indexes the text arrays from 1, so only chapters 1 to 5 have an entry.
	   // ScWinAll always passes 5.
	   string _name = FBNames[_Chapter-1];
	   string _caption = FBCaptions[_Chapter-1];
	   string _desc = "I completed TalreLin Chapter "+_Chapter+"!";
	   Facebook.OpenFacebookShare(
		   "YOUR_FACEBOOK_APP_ID", 
		   "http://share-site.example/", 
		   _linkToShare, 
		   _name, 
		   _caption, 
		   _desc,
		   "http://www.share-site.example/fbresponse.php");
    }

    private void OnGUI()
    {
        if (LeavingScene ())
            return;

        // The previous skin and color are restored at the end, so other GUI code keeps its own
        // look.
        GUISkin _OldSkin = GUI.skin;
        Color _OldColor = GUI.color;

        GUI.skin = m_TextSkin;
        GUI.color = m_TextColor;

        float _OffsetY = 10.0f;
        // The y of the returned vector is the bottom of the title, so _HigChap is the title's
        // height. For example, with an offset of 10 and a bottom of 60, the height is 50;
        // "Finished" is drawn at 72.5 and "Congrats" at Screen.height - 62.5.
        float _YmaxChap = GUIUtil.DrawTextXCentered(_OffsetY,TextMgr.GetLocalisedWord("ChapterWin.ChapterX") + " " + m_NumChapter).y;
        float _HigChap = _YmaxChap - _OffsetY;

        GUIUtil.DrawTextXCentered(_YmaxChap + _HigChap/4.0f,TextMgr.GetLocalisedWord("ChapterWin.Finished"));

        GUIUtil.DrawTextXCentered(Screen.height - _HigChap*5.0f/4.0f,TextMgr.GetLocalisedWord("ChapterWin.Congrats"));

        // The color is reset before the bottom-right prompt and button labels, so they use the
        // previous GUI color.
        GUI.color = _OldColor;

        GUIUtil.DrawTextBottomRight(TextMgr.GetLocalisedWord("ChapterWin.PlayNext")); // drawn after, so that it's above the Dragon

        if ( RateApp.CanShowRateApp() )
            ActionFirstPage.DrawButtonText(m_ButRate,"RateApp");

        ActionFirstPage.DrawButtonText(m_ButFB,"Share");

        GUI.skin = _OldSkin;
    }

    private void OnDestroy ()
    {
        // The texture is detached from the GUITexture before DestroyTex frees it.
        if ( m_Dragon.guiTexture.texture != null )
        {
            Texture2D _Tex = (Texture2D)m_Dragon.guiTexture.texture;
            m_Dragon.guiTexture.texture = null;
            TextureUtil.DestroyTex(ref _Tex);
        }
    }
}

/// <summary>
/// Script linked to the game object when winning the whole game
/// </summary>
public class ScWinAll : ScBase
{
#region "Variables"

    public Color m_TextColor = new Color(1.0f,0.75f,0.0f);

    /// <summary>
    /// One entry per chapter dragon, found in Start as scene objects Dragon1 to Dragon5.
    /// </summary>
    private GameObject[] m_Dragon = new GameObject[5];

    private float m_StartTime;
    
    private GUISkin m_TextSkin;

    /// <summary>
    /// Doubles drawn size when the half-size texture set is used.
    /// </summary>
    private float factScreenSmall;

    public GameObject m_ButRate;
    public GameObject m_ButFB;

    private Rect m_RectRate;
    private Rect m_RectFB;

    #endregion

    private void Start ()
    {
        m_TextSkin = FontMgr.GetFontTitle(3);

        factScreenSmall = 1;
        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            factScreenSmall = 2;
        }

        string _Rep = "Dragons";
        if ( PrefMgr.m_Screen == PrefMgr.Screen.Small )
            _Rep += "Demi";

        for(int _Num=0;_Num<5;_Num++)
        {
            m_Dragon[_Num] = GameObject.Find("Dragon" + (_Num+1));
            GUITexture _Gui = m_Dragon[_Num].guiTexture;
            if ( _Gui != null )
            {
                Texture2D _OriginTex = null;
                // Loads L1_08 to L5_08, the same dragon image each chapter screen shows.
                TextureUtil.LoadFromBytes(ref _OriginTex,_Rep + "/L" + (_Num+1) + "_08");
                _Gui.texture = _OriginTex;

                if ( _Gui.texture == null && PrefMgr.m_Screen != PrefMgr.Screen.Small )
                {
                    _Rep += "Demi";

                    TextureUtil.LoadFromBytes(ref _OriginTex,_Rep + "/L" + (_Num+1) + "_08");
                    _Gui.texture = _OriginTex;
                    factScreenSmall = 2;
                }

                _Gui.pixelInset = GUIUtil.AdaptToScreenR(_Gui.pixelInset);
            }
        }//end for
        
        m_ButRate = GameObject.Find("ButRate");
        m_ButRate.active = RateApp.CanShowRateApp();
        m_ButRate.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButRate.guiTexture.pixelInset);
        m_RectRate = GUIUtil.ExpandRectAtBottom(m_ButRate.guiTexture.GetScreenRect());

        m_ButFB = GameObject.Find("ButFacebook");
        m_ButFB.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButFB.guiTexture.pixelInset);
        m_RectFB = GUIUtil.ExpandRectAtBottom(m_ButFB.guiTexture.GetScreenRect());

        FindAndAdaptToScreenR("Background");

        m_StartTime = Time.time;

        AudioClip _WinSound = (AudioClip)Resources.Load("Sons/win_game_clap");
        GOMusicMgr.PlayClip2D(_WinSound);

        //Unlock the practice
        PlPlayerMgr.m_CurrentPlayer.m_UnlockedPractice = true;
        PlPlayerMgr.SaveCurrentPlayer();
        PrefMgr.m_PracticeIsOpen = true;
        PrefMgr.SavePrefs();
    }

    private void Update ()
    {
        if ( LeavingScene() )
            return;

        float _Time = Time.time - m_StartTime;
        // Shocks wave
        const float _R1 = 1.0f; const float _T2 = 0.6f;
        // This is the same damped shock factor as the chapter screen, applied here to both size
        // and orbit radius.
        float _Fact = 1.0f - _R1 * Mathf.Exp(-_Time/_T2) * Mathf.Sin(_Time*6.0f);

        Rect _DragonRect = new Rect();
        for(int _Num=0;_Num<5;_Num++)
        {
            // Textures are drawn at half their pixel width, doubled again for the half-size set.
            // For example, a 300 px texture gives 150 × factor, or 300 × factor with the half-size
            // set.
            _DragonRect.width = m_Dragon[_Num].guiTexture.texture.width / 2 *_Fact * factScreenSmall;
            _DragonRect.height = m_Dragon[_Num].guiTexture.texture.height /2 * _Fact * factScreenSmall;

            const float _Rot = 2.0f;
            const float _Circle = 2.0f;
            // Start angles space the five dragons 72° apart. The target adds a full 2π turn, and
            // _AlphaRot eases from 0 to 1 with a 0.6 s time constant, so each dragon makes one
            // turn and returns to its slot. At t = 0.6 s, about 63% of the turn is done.
            float _Ang1 = _Num*Mathf.PI*_Circle/5.0f;
            float _Ang2 = _Num*Mathf.PI*_Circle/5.0f + Mathf.PI*_Rot;
            const float _T1 = 0.6f;
            float _AlphaRot = 1.0f - Mathf.Exp(-_Time/_T1);
            float _Ang = _Ang1 * (1.0f-_AlphaRot) + _Ang2 * _AlphaRot;

            const float _R = 250.0f;
            // The 250-unit radius pulses with the shock factor, so the ring bursts out and settles
            // back.
            float _Radius = _R*_Fact;

            // Subtracting half the size centers each dragon on its point on the circle.
            _DragonRect.x = Mathf.Cos(_Ang) * _Radius - _DragonRect.width/2.0f;
            _DragonRect.y = Mathf.Sin(_Ang) * _Radius - _DragonRect.height/2.0f;

            m_Dragon[_Num].guiTexture.pixelInset = GUIUtil.AdaptToScreenR(_DragonRect);
            m_Dragon[_Num].guiTexture.enabled = true;
        }


        if ( _Time > 0.1f )
        {
            if ( RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_RectRate) )
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound");
                HandleRateButton();
            }
            else if ( MouseFinger.TestButtonDown(m_RectFB) )
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound");
                HandleFBButton();
            }
            else if ( Input.GetButtonDown("Fire1") )
            {
                // After the whole game, a tap returns to the Intro scene rather than the chapter
                // menu.
                LoadLevel("Intro");
            }
        }
    }

    private void HandleRateButton()
    {
        ScWin1.HandleRateButton();
    }

    private void HandleFBButton()
    {
        // Chapter 5 selects the last share title, caption and screenshot.
        ScWin1.HandleFBButton(5);
    }

    private void OnGUI()
    {
        if (LeavingScene ())
            return;

        DrawText();
    }

    private void DrawText()
    {
        GUISkin _OldSkin = GUI.skin;
        Color _OldColor = GUI.color;

        GUI.skin = m_TextSkin;
        GUI.color = m_TextColor;

        // "Congrats" is drawn near the top and "Mastered" in the screen center.
        GUIUtil.DrawTextXCentered(10, TextMgr.GetLocalisedWord("Win.Congrats"));
        GUIUtil.DrawTextCentered(TextMgr.GetLocalisedWord("Win.Mastered"));

        GUI.color = _OldColor;
        GUIUtil.DrawTextBottomRight(TextMgr.GetLocalisedWord("Win.End")); // drawn after, so that it's above the Dragon

        if ( RateApp.CanShowRateApp() )
            ActionFirstPage.DrawButtonText(m_ButRate,"RateApp");

        ActionFirstPage.DrawButtonText(m_ButFB,"Share");
        
        GUI.skin = _OldSkin;
    }

    private void OnDestroy ()
    {
        for(int _Num=0;_Num<5;_Num++)
        {
            // Each dragon is found again by name before its texture is detached and destroyed.
            m_Dragon[_Num] = GameObject.Find("Dragon" + (_Num+1));
            if ( m_Dragon[_Num].guiTexture != null && m_Dragon[_Num].guiTexture.texture != null )
            {
                Texture2D _Tex = (Texture2D)m_Dragon[_Num].guiTexture.texture;
                m_Dragon[_Num].guiTexture.texture = null;
                TextureUtil.DestroyTex(ref _Tex);
            }
        }//end for num
    }
}
