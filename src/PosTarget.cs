/*
 * One key on a path: a point, the alpha there, and its time in seconds from the action's start.
 */
using UnityEngine;
using MapEditor;

// ==========================================
//      PosTarget
// ==========================================
public class PosTarget
{
    public Vector2 m_P;
    public float m_Alpha;
    public float m_Time;
    public PosTarget(Vector2 _P, float _Time, float _Alpha = 1)
    {
        m_P = _P;
    m_Time = _Time;
    m_Alpha = _Alpha;
  }


}
