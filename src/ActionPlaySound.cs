/*
 * Waits m_WaitLength seconds of fixed time, then loads the named clip from Resources and plays it
 * through GOMusicMgr, finishing in that same step. The AudioSource returned is kept so that
 * EndAction can stop the sound.
 */
using UnityEngine;
using MapEditor;

public class ActionPlaySound : ActionBase
{
    private float m_StartTime;
    public readonly float m_WaitLength;

    public readonly string m_SoundName;
    public readonly float m_Volume;
    //  Sound Var
    public AudioSource m_SoundSource;

    //  ==========================================
    //  Constructor    Constructor    Constructor
    //  ==========================================
    public ActionPlaySound(string _SoundName, float _Volume, float _WaitLength)
    {
        m_SoundName = _SoundName;
        m_WaitLength = _WaitLength;
        m_Volume = _Volume;
    }
    //  ==========================================
    //  Constructor    Constructor    Constructor
    //  ==========================================
    static public ActionPlaySound CreatePlaySoundDefault(string _SoundName)
    {
        // Full volume and no delay, so the clip plays on the first DoAction step whose fixedTime
        // has moved past the start.
        return new ActionPlaySound(_SoundName, 1, 0);
    }
    
    public override void StartAction()
    {
        // Fixed time is used, which matches ActionMgr calling DoAction from FixedUpdate.
        m_StartTime = Time.fixedTime;
    }
  

    public override bool DoAction()
    {
        // If the action starts at 2.0 with a wait of 0.5, the clip plays on the first step after
        // 2.5.
        if (Time.fixedTime > m_StartTime + m_WaitLength)
        {
            AudioClip Clip = (AudioClip)Resources.Load(m_SoundName);
            m_SoundSource = GOMusicMgr.PlayClip2D(Clip, m_Volume);
            return false;
        }

        return true;
    }
    //  ==========================================================
    //  Wrap it up
    //  ==========================================================
    public override void EndAction()
    {
        // m_SoundSource is only set once the clip has played, so ending early stops nothing.
        if (m_SoundSource != null)
        {
            m_SoundSource.Stop();
        }
    }
}
