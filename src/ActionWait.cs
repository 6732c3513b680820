/*
 * Finishes once m_WaitLength seconds of fixed time have passed since StartAction, and DoAction and
 * OnGUI apply the same test.
 */
using UnityEngine;
using MapEditor;

public class ActionWait : ActionBase
{
  public float m_StartTime;
  public float m_WaitLength;
  public ActionWait()
   : base()
  {
  }
  public ActionWait(float _Length)
    : base()
  {
    m_WaitLength = _Length;
  }
  public override void StartAction()
  {
    m_StartTime = Time.fixedTime;
  }
  public override bool DoAction()
  {
    // The test is a strict >, so even a zero wait lasts until fixedTime moves past the start.
    if (Time.fixedTime > m_StartTime + m_WaitLength)
      return false;
    return true;
  }
  public override bool OnGUI()
  {
    if (Time.fixedTime > m_StartTime + m_WaitLength)
      return false;
    return true;
  }
}
