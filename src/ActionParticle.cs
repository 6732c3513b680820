/*
 * Turns a particle emitter on at a screen point for a set time, then turns it off.
 */
using UnityEngine;
using MapEditor;

public class ActionParticle : ActionBase
{
    
    private GameObject  m_Emitter;
    private float       m_HowLong;
    private float       m_StartTime;
    private Vector3     m_Center;
  
    public ActionParticle(GameObject _Emitter, float _HowLong, Vector2 _Center)
    {
        m_Emitter = _Emitter;
        m_HowLong = _HowLong;
        // Maps a point on a 1024x768 reference screen to local units. The centre (512,384) becomes
        // (0,0), y is flipped, and x is scaled by the aspect ratio; for example, (1024,384) on a
        // 1024x768 screen gives x = 512*11.4/1024*1.333 ≈ 7.6.
        m_Center.x = (_Center.x - 512)*11.4f/1024*Screen.width/Screen.height;
        m_Center.y = -(_Center.y - 384)*11.4f/768;
        m_Center.z = 0;
    }
    
    public override void StartAction()
    {
        m_StartTime = Time.time;
        m_Emitter.transform.localPosition = m_Center;
        m_Emitter.particleEmitter.emit = true;
    }

    public override bool DoAction()
    {
        // The emitter is switched off before the action reports itself finished.
        if (Time.time > m_StartTime + m_HowLong)
        {
            EndAction();
            return false;
        }

        return true;
    }
    //  ==========================================================
    //  Wrap it up
    //  ==========================================================
    public override void EndAction()
    {
        m_Emitter.particleEmitter.emit = false;
    }
}
