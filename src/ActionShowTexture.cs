using System.Collections.Generic;
using UnityEngine;
using MapEditor;

//  New Class ActionShowTexture
/// <summary>
/// Draws m_Tex scaled by m_Zoom at a position and alpha blended between PosTarget keys.
/// </summary>
public class ActionShowTexture : ActionBase
{
    public Texture2D m_Tex;
    public Vector2   m_Pos;
    public Vector2   m_Zoom;
    public Color     m_TextColor;
    public float m_Alpha;
    public float m_HowLong;
    public float m_StartTime;
    


    public List<PosTarget> m_LPosTarget = new List<PosTarget>();
    public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, Texture2D _Tex, float _HowLong)
    {
      Create(_Pos, _Zoom, _Tex, _HowLong, Color.clear);
    }
    public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, Texture2D _Tex, float _HowLong, Color _TextColor)
    {
      Create(_Pos, _Zoom, _Tex, _HowLong, _TextColor);
    }
    public ActionShowTexture(Rect _Where, Texture2D _Tex, float _HowLong, Color _TextColor)
    {
        Vector2 _Pos = new Vector2(_Where.x, _Where.y);
        // Zoom makes the texture fill the rect: a 200x100 rect over a 100x50 texture gives zoom
        // (2, 2).
        Vector2 _Zoom = new Vector2(_Where.width / _Tex.width, _Where.height / _Tex.height);

        Create(_Pos, _Zoom, _Tex, _HowLong, _TextColor);
    }
    public ActionShowTexture(Vector2 _StartPos, Vector2 _EndPos, Vector2 _Zoom, Texture2D _Tex, float _HowLong)
    {
      Create(_StartPos, _Zoom, _Tex, _HowLong, Color.clear);
      // Replaces the end key, so the picture moves from start to end over _HowLong.
      m_LPosTarget[1] = new PosTarget(_EndPos, _HowLong, 1);
    }
    public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, float _StartAlpha, float _EndAlpha, Texture2D _Tex, float _HowLong)
    {
      Create(_Pos, _Zoom, _Tex, _HowLong, Color.clear);
      // m_Alpha is set as well, so a draw before the first DoAction already uses the start alpha.
      m_LPosTarget[0].m_Alpha = _StartAlpha;
      m_Alpha = _StartAlpha;
      m_LPosTarget[1].m_Alpha = _EndAlpha;
    }
    protected void Create(Vector2 _Pos, Vector2 _Zoom, Texture2D _Tex, float _HowLong, Color _TextColor)
    {
        m_Pos = _Pos;
        m_Zoom = _Zoom;
        m_Alpha = 1;
        m_Tex = _Tex;
        m_HowLong = _HowLong;
        m_TextColor = _TextColor;
        
        // There are always two keys, at time 0 and at _HowLong, both at _Pos, so a plain picture
        // stays still.
        m_LPosTarget.Clear();
        m_LPosTarget.Add(new PosTarget(_Pos, 0, 1));
        m_LPosTarget.Add(new PosTarget(_Pos, _HowLong, 1));
    }
    //  Mth For MoveMent
    public void SetStartingPos(Vector2 _P)
    {
      // Only the first key and the current position change; later keys keep their values.
      m_LPosTarget[0] = new PosTarget(_P, 0, 1);
      m_Pos = _P;
    }

    public void ComputeInter(ref int _iSeg, ref float _InterT, float _T)
    {
      // Picks the last key before the elapsed time, never the final one, so _iSeg + 1 always
      // exists. With keys at 0, 1 and 3 s and 2 s elapsed, this gives segment 1 and a raw fraction
      // of 0.5 before MathUtil.AsPercent.
      float      Interm=(_T - m_StartTime);
      _iSeg = 0;
      for (int iP = 1; iP < m_LPosTarget.Count - 1; iP++)
      {
        if( m_LPosTarget[iP].m_Time<Interm)
          _iSeg = iP    ;
      }
      _InterT = ((Interm - m_LPosTarget[_iSeg].m_Time)/
                 (m_LPosTarget[_iSeg + 1].m_Time - m_LPosTarget[_iSeg].m_Time));
      _InterT = MathUtil.AsPercent(_InterT);
    }
    public void ComputePos(float _T)
    {
      int       iSeg = 0;
      float     InterT = 0;

      ComputeInter(ref iSeg, ref InterT,  _T);
      // Linear blend of position and alpha between the two keys of the segment.
      m_Pos = m_LPosTarget[iSeg].m_P*(1 - InterT)  + m_LPosTarget[iSeg + 1].m_P * (InterT);
      m_Alpha = m_LPosTarget[iSeg].m_Alpha * (1 - InterT) + m_LPosTarget[iSeg + 1].m_Alpha * (InterT);
    }
    public override void StartAction()
    {
        // Timing uses Time.time, while waits and sounds use Time.fixedTime.
        m_StartTime = Time.time;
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
      
        // Position and alpha are updated only here; OnGUI draws the latest values.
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

        pos.x = m_Pos.x;
        pos.y = m_Pos.y;
        // Size is texture pixels times zoom in layout units; AdaptToScreenR converts it to the
        // screen.
        pos.width = m_Tex.width * m_Zoom.x;
        pos.height = m_Tex.height * m_Zoom.y;
        Color PrevColor = GUI.color;
        Color NewColor = GUI.color;
        // Color.clear means keep the current GUI color.
        if (m_TextColor != Color.clear)
            NewColor = m_TextColor;
        // The blended alpha replaces the alpha of any explicit color.
        NewColor.a = m_Alpha;
        GUI.color = NewColor;
        GUI.DrawTexture(GUIUtil.AdaptToScreenR(pos), m_Tex);
        GUI.color = PrevColor;

        return true;
    }


    //  ==========================================
    //      Class ActionShowTextureFuzzy
    //  ==========================================
    
}
/// <summary>
/// Draws the picture through a blend material with a mask texture and an elliptical clear spot.
/// </summary>
public class ActionShowTextureFuzzy : ActionShowTexture
{
    public Texture2D m_TexFuzzy;

    private Material m_MaterialFuzzy;
    /// <summary>
    /// Default clear spot, passed to the material as _CenterX, _CenterY, _RadiusX and _RadiusY.
    /// </summary>
    float m_CenterX =0.3f;
    float m_CenterY =0.7f;
    float m_RadiusX = 0.25f;
    float m_RadiusY = 0.35f;
    public ActionShowTextureFuzzy(Rect _Where, Texture2D _Tex, Texture2D _TexFuzzy , float _HowLong, Color _TextColor)
    : base(_Where, _Tex, _HowLong, _TextColor)
    {
        SetTextureFuzzy(_TexFuzzy);
    }
    public void SetTextureFuzzy(Texture2D _TexFuzzy)
    {
        m_MaterialFuzzy = (Material)Resources.Load("Anims/TutoGoal/MatFuzzyBlend");
        m_TexFuzzy = _TexFuzzy;
    }
    public void SetClearSpot(float _CenterX,  float _CenterY , float _RadiusX , float _RadiusY )
    {
        m_CenterX = _CenterX;
        m_CenterY = _CenterY;
        m_RadiusX = _RadiusX;
        m_RadiusY = _RadiusY;
    }
    // ==========================================================
    public override bool OnGUI()
    {
        //  Test Finished
        if (Time.time - m_StartTime >= m_HowLong)
            return false;
        // Without a mask, this falls back to the plain texture drawing.
        if (m_TexFuzzy == null)
            return base.OnGUI();


        // Material values are set before every draw, so each draw uses this instance's textures
        // and spot.
        m_MaterialFuzzy.SetTexture("_MainTex", m_Tex);
        m_MaterialFuzzy.SetTexture("_MaskTex", m_TexFuzzy);
        m_MaterialFuzzy.SetFloat("_CenterX", m_CenterX);
        m_MaterialFuzzy.SetFloat("_CenterY", m_CenterY);
        m_MaterialFuzzy.SetFloat("_RadiusX", m_RadiusX);
        m_MaterialFuzzy.SetFloat("_RadiusY", m_RadiusY);

        Rect Pos = new Rect();      

        Pos.x = m_Pos.x;
        Pos.y = m_Pos.y;
        Pos.width = m_Tex.width * m_Zoom.x;
        Pos.height = m_Tex.height * m_Zoom.y;
        Color PrevColor = GUI.color;
        Color NewColor = GUI.color;
        if (m_TextColor != Color.clear)
            NewColor = m_TextColor;
        NewColor.a = m_Alpha;
        GUI.color = NewColor;
        // A draw through a material leaves out GUI.color, so the material takes the tint and fade.
        m_MaterialFuzzy.color = NewColor;
        Graphics.DrawTexture(GUIUtil.AdaptToScreenR(Pos), m_Tex, m_MaterialFuzzy);
        GUI.color = PrevColor;

        return true;
    }
}
