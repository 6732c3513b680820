/*
 * Draws a localised or raw string that moves and fades between PosTarget keys over m_HowLong
 * seconds, and can type itself out letter by letter. StartAction sets m_StartTime, and every later
 * time test and interpolation is measured from it. DoAction updates m_Pos and m_Alpha from the
 * keys, and OnGUI draws with those values. Every constructor builds two keys, the start at time 0
 * and the end at m_HowLong; some constructors then overwrite the end point or the alphas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MapEditor;

public class ActionShowText : ActionBase
{
    public string m_Text;
    public Vector2 m_Pos;
    public FontMgr.Type m_SkinType;
    public int m_SkinSize;
    public Color m_TextColor;
    public float m_Alpha;
    public float m_HowLong;
    public float m_StartTime;
    /// <summary>
    /// Used as the rotation angle in degrees around the label's top-left corner when drawn.
    /// </summary>
    public float m_TexteAlpha;
    public bool m_UseTextMgr = true;
    public bool m_LetterByLetter = true;
    /// <summary>
    /// At 30 letters per second, 0.5 s after the start shows the first 15 letters.
    /// </summary>
    public float m_NbLetterPerSec = 30;

    public List<PosTarget> m_LPosTarget = new List<PosTarget>();
    public ActionShowText(Vector2 _Pos, FontMgr.Type _SkinType, int _SkinSize, string _Text, float _HowLong)
    {
        // Color.clear means the current GUI.color tint is kept, and only its alpha is replaced.
        Create(_Pos, _SkinType, _SkinSize, _Text, _HowLong, Color.clear);
    }
    public ActionShowText(Vector2 _Pos, FontMgr.Type _SkinType, int _SkinSize, string _Text, float _HowLong, Color _TextColor)
    {
        Create(_Pos, _SkinType, _SkinSize, _Text, _HowLong, _TextColor);
    }
    public ActionShowText(Vector2 _StartPos, Vector2 _EndPos, FontMgr.Type _SkinType, int _SkinSize, string _Text,
                          float _HowLong)
    {
        Create(_StartPos, _SkinType, _SkinSize, _Text, _HowLong, Color.clear);
        // Replacing the end key makes the text slide from _StartPos to _EndPos over _HowLong.
        m_LPosTarget[1] = new PosTarget(_EndPos, _HowLong, 1);
    }
    public ActionShowText(Vector2 _Pos, FontMgr.Type _SkinType, int _SkinSize, float _StartAlpha, float _EndAlpha,
                          string _Text, float _HowLong)
    {
        Create(_Pos, _SkinType, _SkinSize, _Text, _HowLong, Color.clear);
        m_LPosTarget[0].m_Alpha = _StartAlpha;
        // m_Alpha is set as well, so a draw before the first DoAction already uses the start
        // alpha.
        m_Alpha = _StartAlpha;
        m_LPosTarget[1].m_Alpha = _EndAlpha;
    }
    void Create(Vector2 _Pos, FontMgr.Type _SkinType, int _SkinSize, string _Text, float _HowLong, Color _TextColor)
    {
        m_Pos = _Pos;
        m_SkinSize = _SkinSize;
        m_SkinType = _SkinType;
        m_Alpha = 1;
        m_Text = _Text;
        m_HowLong = _HowLong   ;
        m_TextColor = _TextColor;


        // Clearing first lets Create rebuild the keys, both holding _Pos with alpha 1.
        m_LPosTarget.Clear();
        m_LPosTarget.Add(new PosTarget(_Pos, 0, 1));
        m_LPosTarget.Add(new PosTarget(_Pos, _HowLong, 1));
    }

    //  Mth For MoveMent
    public void SetStartingPos(Vector2 _P)
    {
        // The new key has alpha 1, so any start alpha set earlier is replaced.
        m_LPosTarget[0] = new PosTarget(_P, 0, 1);
            m_Pos = _P;
    }
    /// <summary>
    /// Picks the last key, except the final one, whose time is before the elapsed time, so _iSeg +
    /// 1 is always a valid index. It then gives the fraction through that segment and passes it to
    /// MathUtil.AsPercent. With keys at 0, 1 and 3 s and 2 s elapsed, _iSeg is 1 and _InterT is
    /// (2-1)/(3-1) = 0.5.
    /// </summary>
    public void ComputeInter(ref int _iSeg, ref float _InterT, float _T)
    {
        float Interm = (_T - m_StartTime);
        _iSeg = 0;
        for (int iP = 1; iP < m_LPosTarget.Count - 1; iP++)
        {
            if (m_LPosTarget[iP].m_Time < Interm)
                _iSeg = iP;
        }
        _InterT = ((Interm - m_LPosTarget[_iSeg].m_Time)/
                   (m_LPosTarget[_iSeg + 1].m_Time - m_LPosTarget[_iSeg].m_Time));
        _InterT = MathUtil.AsPercent(_InterT);
    }
    public void ComputePos(float _T)
    {
        int      iSeg =0;
        float InterT=0;
        
        ComputeInter(ref iSeg, ref InterT, _T);
        // Position and alpha are both blended linearly between the segment's two keys.
        m_Pos = m_LPosTarget[iSeg].m_P * (1 - InterT) + m_LPosTarget[iSeg + 1].m_P * (InterT);
        m_Alpha= m_LPosTarget[iSeg].m_Alpha * (1 - InterT) + m_LPosTarget[iSeg + 1].m_Alpha * (InterT);
    }
    public override void StartAction()
    {
        // Movement, fading and the letter count are all measured from this time.
        m_StartTime = Time.time;
        if (m_LetterByLetter)
        {
            AudioClip Clip = (AudioClip)Resources.Load("Sons/tutorial_scribble");
            GOMusicMgr.PlayClip2D(Clip, 1);
        }
    }
    // ==========================================================
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  Main    Main    Main    Main    Main    Main    Main    Main
    // ==========================================================
    // ==========================================================
    public override bool DoAction()
    {
        //  Test Finished
        if (Time.time - m_StartTime >= m_HowLong)
            return false;

        // Only this call moves and fades the text; OnGUI reads the values it leaves.
        ComputePos(Time.time);
        
        return true;
    }
    // ==========================================================
    // ==========================================================
    // ==========================================================
    public override bool OnGUI()
    {
      //  Test Finished
        if (Time.time - m_StartTime >= m_HowLong)
            return false;
        
        Rect pos;
        pos = new Rect();

        pos.x = m_Pos.x  ;
        pos.y = m_Pos.y  ;
        // The 500x300 box is passed through GUIUtil.AdaptToScreenR before drawing.
        pos.width = 500 ;
        pos.height = 300;
        // GUI.color and GUI.skin are global, so both are saved here and restored after the label.
        Color PrevColor = GUI.color;
        Color NewColor = GUI.color;
        if (m_TextColor != Color.clear)
            NewColor = m_TextColor;

        GUISkin PreviousSkin = GUI.skin;

        // Alpha always comes from m_Alpha, even when a custom colour is set.
        NewColor.a = m_Alpha;
        GUI.color = NewColor;
        GUI.skin = FontMgr.GetFont(m_SkinType, m_SkinSize);

        string DisplayedText;
        if (m_UseTextMgr == true)
          DisplayedText= TextMgr.GetLocalisedWord(m_Text);
        else
          DisplayedText = m_Text;

        int       NborLetters=0;
        if (m_LetterByLetter == true)
        {
            // The letter count grows with elapsed time; at 30 per second, 0.2 s shows 6 letters,
            // and once the count reaches the text length the full text is shown.
            NborLetters = (int)((m_NbLetterPerSec)*(Time.time - m_StartTime));
            if ((NborLetters >= 0) && (NborLetters < DisplayedText.Length))
                DisplayedText = DisplayedText.Substring(0, NborLetters);
        }
        Rect pos2= GUIUtil.AdaptToScreenR(pos);
        Vector2 Center = new Vector2(pos2.x, pos2.y);
        // The rotation is undone right after the label so that later GUI draws are not turned.
        GUIUtility.RotateAroundPivot(m_TexteAlpha, Center);
        GUI.Label(pos2, DisplayedText);
        GUIUtility.RotateAroundPivot(-m_TexteAlpha, Center);

        GUI.color = PrevColor;
        GUI.skin = PreviousSkin;

        return true;
    }

}
