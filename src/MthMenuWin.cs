/*
 * Drives the level-won screen. The constructor finds the scene's appreciation, three star and
 * play-button GUITextures by name, rescales their insets to the screen, and keeps the star insets
 * as landing spots. Open hides them all and stamps the start time that OnGUI and HasFinished
 * measure from. After one tempo, OnGUI draws three result labels with tick or cross icons, two
 * dotted separators and the play-next button, then drops in as many stars as the level result
 * holds, one per tempo, each with a sound. SetAppreciation separately shows a grade image chosen
 * from the same result.
 */
using UnityEngine;

public class MthMenuWin
{
    private GameObject m_Appreciation;
    private Rect m_AppreciationRect;
    
    private GameObject m_Etoile1;
    private GameObject m_Etoile2;
    private GameObject m_Etoile3;
    private GameObject m_ButPlay;
    
    /// <summary>
    /// Final on-screen insets for the stars. They are kept apart because MoveStar rewrites
    /// pixelInset on every frame of the fly-in and needs the target each time.
    /// </summary>
    private Rect m_REtoile1;
    private Rect m_REtoile2;
    private Rect m_REtoile3;

    private AudioClip m_AudioVlan;
    private AudioClip m_AudioVlan3;
    private bool m_LastVlan;
        
    private float m_StartTime;
    /// <summary>
    /// Seconds per animation step: the messages appear after one tempo, star k starts after k
    /// tempos, and each flight lasts one tempo.
    /// </summary>
    private float tempo = 0.2f;

    private Texture2D m_PointilleTex;

    private Texture2D m_TickTex;
    private Texture2D m_CrossTex;

    private int m_SizeFontForMessage;

    public MthMenuWin()
    {
        m_PointilleTex = Resources.Load("Images/Fx/pointill") as Texture2D;
        
        m_TickTex = Resources.Load("Images/Fx/Tick64") as Texture2D;
        m_CrossTex = Resources.Load("Images/Fx/Cross64") as Texture2D;

        m_Appreciation = GameObject.Find("Appreciation");
        
        m_Appreciation.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Appreciation.guiTexture.pixelInset);
        m_AppreciationRect = m_Appreciation.guiTexture.pixelInset;

        m_Etoile1 = GameObject.Find("Etoile1");
        m_Etoile1.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Etoile1.guiTexture.pixelInset);
        m_REtoile1 = m_Etoile1.guiTexture.pixelInset;

        m_Etoile2 = GameObject.Find("Etoile2");
        m_Etoile2.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Etoile2.guiTexture.pixelInset);
        m_REtoile2 = m_Etoile2.guiTexture.pixelInset;

        m_Etoile3 = GameObject.Find("Etoile3");
        m_Etoile3.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Etoile3.guiTexture.pixelInset);
        m_REtoile3 = m_Etoile3.guiTexture.pixelInset;

        m_ButPlay = GameObject.Find("ButPlay");
        m_ButPlay.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_ButPlay.guiTexture.pixelInset);


        m_AudioVlan = Resources.Load("Sons/SndEff_A_SnapDetected_star_sound") as AudioClip;
        m_AudioVlan3 = Resources.Load("Sons/SndEff_A_3rd_star_sound") as AudioClip;

        // -1 marks the message font size as not yet measured. OnGUI measures it on its first draw,
        // and the value is then kept for the life of this instance, across Open calls.
        m_SizeFontForMessage = -1;
    }

    public void Open()
    {
        m_LastVlan = false;

        // Hiding the stars here lets OnGUI enable them and play their sounds again, since it only
        // triggers a star whose texture is disabled.
        HideMenuWinTextures();        
        
        m_StartTime = Time.time;
        
    }

    public void Close()
    {
        if (m_Etoile1 == null)
        {
            return; // something went wrong
        }
        HideMenuWinTextures();
    }



    private void HideMenuWinTextures()
    {
        m_Appreciation.guiTexture.enabled = false;
        m_Etoile1.guiTexture.enabled = false;
        m_Etoile2.guiTexture.enabled = false;
        m_Etoile3.guiTexture.enabled = false;
        m_ButPlay.guiTexture.enabled = false;
    }
        
    
    
    public bool HasFinished()
    {
        float T = Time.time - m_StartTime;
        // True once more than one tempo has passed since Open, the same moment OnGUI starts
        // drawing the messages.
        return T > tempo;
    }



    public void SetAppreciation()
    {
        // An appreciation that is already visible is left as is, so repeated calls load the
        // texture only once per opening.
        if (m_Appreciation.guiTexture.enabled)
        {
            return;    
        }
        
        MthLevelResult theRes = MainScript.m_Instance.m_LevelResult;
        // Normally the image index is stars plus one, so 2 stars loads M03. When the move count
        // equals m_MaxPntPerLine, the index switches to the passable or pave enum value instead,
        // depending on whether all 3 stars were earned.
        int starLevel = theRes.m_NbStar + 1; // 4 mains ending ares // 5 and 6 other ending cases
        if (theRes.m_NbPntMove == theRes.m_MaxPntPerLine)
        {
            if (theRes.m_NbStar < 3)
            {
                starLevel = (int) enuWinAppreciation.passable;
            }
            else
            {
                starLevel = (int) enuWinAppreciation.pave;
            }
        }
        
        Texture2D textapp = Resources.Load("images/APRECIATIONS/M0" + starLevel) as Texture2D;
        m_Appreciation.guiTexture.texture = textapp;
        m_Appreciation.guiTexture.enabled = true;
    }



    public void MoveStar(float DT2,GUITexture theguitexture,Rect finalRect)
    {
        // DT2 is flight progress from 0 to 1; at 1 or more the star snaps to its final rect.
        if (DT2 >= 1)
        {
            theguitexture.pixelInset = finalRect;
            return;
        }

        Rect R = theguitexture.pixelInset;

        // The star starts offset by +200 in x and -600 in y from its target and closes in
        // linearly; DT2 = 0.5 gives offsets of +100 and -300.
        R.x = finalRect.x + (1 - DT2) * 200;
        R.y = finalRect.y - (1 - DT2) * 600;

        theguitexture.pixelInset = R;
    }

    private Rect TickOrCrossTextureRect(Rect _RMessage)
    {
        // Places the icon just right of the label rect, at the same top, sized by the tick texture
        // scaled to the screen; the cross reuses this size.
        return new Rect(_RMessage.x + _RMessage.width , 
                        _RMessage.y , 
                        m_TickTex.width * GUIUtil.AdaptScreenWidthFactor(), 
                        m_TickTex.height * GUIUtil.AdaptScreenHeightFactor());
    }
    
    
    private float MeasureThreeMessages()
    {
        // Width of the widest of the three localized labels under the current GUI.skin, so the
        // result depends on the skin set before the call.
        float MaxWidth = GUIUtil.MeasureString(TextMgr.Get("LevelComplete")).x;
        MaxWidth = Mathf.Max (MaxWidth, GUIUtil.MeasureString(TextMgr.Get("UselessMoves")).x);
        MaxWidth = Mathf.Max (MaxWidth, GUIUtil.MeasureString(TextMgr.Get("UselessCards")).x);
        
        return MaxWidth;
    }
    
    private int FindGoodSkinForMessage(Rect RMessage)
    {
        int size = 3; // font size
        GUI.skin = FontMgr.GetFontTitle(size);
        // Steps down from size 3 until all three labels fit RMessage's width, and stops at 0 even
        // if they still do not fit. GUI.skin is left at the returned size, which OnGUI restores
        // afterwards.
        while (size > 0 && MeasureThreeMessages() > RMessage.width)
        {
            --size;
            GUI.skin = FontMgr.GetFontTitle(size);
        }
        return size;
    }
    
    
    
    
     public void OnGUI()
     {
        float DT = Time.time - m_StartTime;

        MthLevelResult theRes = MainScript.m_Instance.m_LevelResult;

        // message
         if (DT > tempo)
         {
             // The first label sits at a third of the screen height minus 30, and each later label
             // 100 scaled pixels lower; widths and heights scale with the screen.
             Rect RMessage = new Rect(50 * GUIUtil.AdaptScreenWidthFactor(), 
                                      Screen.height / 3 - 30, 
                                      380 * GUIUtil.AdaptScreenWidthFactor(),
                                      200 * GUIUtil.AdaptScreenHeightFactor());

             GUISkin oldSkin = GUI.skin;
             
             if (m_SizeFontForMessage == -1)
             {
                m_SizeFontForMessage = FindGoodSkinForMessage(RMessage);
             }
             GUI.skin = FontMgr.GetFontTitle(m_SizeFontForMessage);
             
             GUI.Label(RMessage, TextMgr.Get("LevelComplete"));

             // Copies of the first and second rows' rects feed the dotted separators, drawn 80
             // scaled pixels below each of them, between the rows.
             Rect RMessageBis = RMessage;
             GUI.DrawTexture(TickOrCrossTextureRect(RMessage), TickOrCrossTexture(true));
             
             // Label other messages
             RMessage.y += 100 * GUIUtil.AdaptScreenHeightFactor();
             Rect RMessageReward = RMessage;
             GUI.Label(RMessage, TextMgr.Get("UselessMoves"));
             GUI.DrawTexture(TickOrCrossTextureRect(RMessage), TickOrCrossTexture(
                                theRes.HadNoUselessMoves()));
             
             RMessage.y += 100 * GUIUtil.AdaptScreenHeightFactor();
             GUI.Label(RMessage, TextMgr.Get("UselessCards"));
             
             GUI.DrawTexture(TickOrCrossTextureRect(RMessage), TickOrCrossTexture(
                                    theRes.WasFullySimplified()));

             // Label reward 1
             RMessageBis.y += 80 * GUIUtil.AdaptScreenHeightFactor();
             RMessageBis.width = m_PointilleTex.width * GUIUtil.AdaptScreenWidthFactor();
             RMessageBis.height = m_PointilleTex.height * GUIUtil.AdaptScreenHeightFactor();
             GUI.DrawTexture(RMessageBis, m_PointilleTex);
                 
             // Label reward 2
             RMessageReward.y += 80 * GUIUtil.AdaptScreenHeightFactor();
             RMessageReward.width = m_PointilleTex.width * GUIUtil.AdaptScreenWidthFactor();
             RMessageReward.height = m_PointilleTex.height * GUIUtil.AdaptScreenHeightFactor();
             GUI.DrawTexture(RMessageReward, m_PointilleTex);

             // Button play next
             m_ButPlay.guiTexture.enabled = true;
             ActionFirstPage.DrawButtonText(m_ButPlay, "Win.PlayNext", ActionFirstPage.TextAlignment.Centered);

             GUI.skin = oldSkin; // reset it to old font size
         }

         if (m_Etoile1 == null)
         {
             return; // something went wrong
         }

         // Star 1 appears after one tempo, and only if at least one star was earned. Checking that
         // the texture is still disabled makes the sound play once per opening.
         if (DT > tempo && !m_Etoile1.guiTexture.enabled && theRes.m_NbStar >= 1)
         {
             m_Etoile1.guiTexture.enabled = true;
             GOMusicMgr.PlayClip2D(m_AudioVlan , 1.0f);
         }
         
         if (m_Etoile1.guiTexture.enabled)
         {
             // Progress is (DT - tempo) / tempo; with tempo 0.2 and DT 0.3 that is 0.5, and the
             // star lands at DT 0.4.
             MoveStar((DT - tempo) / tempo, m_Etoile1.guiTexture, m_REtoile1);
         }
         if (DT > tempo * 2 && !m_Etoile2.guiTexture.enabled && theRes.m_NbStar >= 2)
         {
             m_Etoile2.guiTexture.enabled = true;
             GOMusicMgr.PlayClip2D(m_AudioVlan , 1.0f);
         }
         
         if (m_Etoile2.guiTexture.enabled)
         {
             MoveStar((DT - tempo * 2) / tempo, m_Etoile2.guiTexture, m_REtoile2);
         }
         // The third star plays its own clip instead of the shared one.
         if (DT > tempo * 3 && !m_Etoile3.guiTexture.enabled && theRes.m_NbStar >= 3)
         {
             m_Etoile3.guiTexture.enabled = true;
             GOMusicMgr.PlayClip2D(m_AudioVlan3 , 1.0f);
         }
         
         if (m_Etoile3.guiTexture.enabled)
         {
             MoveStar((DT - tempo * 3) / tempo, m_Etoile3.guiTexture, m_REtoile3);
         }
    }

    private Texture2D TickOrCrossTexture(bool success)
    {
        if (success)
        {
            return m_TickTex;
        }
        else
        {
            return m_CrossTex;
        }
    } 
}
