/*
 * Repeats the inherited series behaviour and counts one pass each time the series reports it has
 * finished.
 */
using UnityEngine;
using MapEditor;

public class ActionLoop : ActionSerie
{
    public int m_CurrentLoop;
    public int m_NbLoop=1;
    public ActionLoop(int _NbLoop)
    {
        m_NbLoop = _NbLoop;
    }
 /// <summary>
 /// Resetting the pass count here lets the same loop be started again.
 /// </summary>
 public override void StartAction()
 {
   
     base.StartAction();
     m_CurrentLoop = 0;
 }
  //  ==========================================================
  //  Main    Main    Main    Main    Main    Main    Main    Main
  //  ==========================================================
  public override bool OnGUI()
  {
      bool bRes=base.OnGUI();

      if (bRes == true)
          return true;
      // The series returned false, so one pass is done; with m_NbLoop of 1, the first finish ends
      // the loop.
      m_CurrentLoop++;
      if (m_CurrentLoop == m_NbLoop)
          return false;
      return true;
  }
    public override bool DoAction()
  {
      bool bRes = base.DoAction();

      if (bRes == true)
          return true;
      // DoAction and OnGUI both advance m_CurrentLoop.
      m_CurrentLoop++;
      if (m_CurrentLoop == m_NbLoop)
          return false;
      return true;
  }
}
