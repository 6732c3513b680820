using System.Collections.Generic;
using UnityEngine;
using MapEditor;

/// <summary>
/// Runs added actions one at a time; each starts only when the previous one reports false.
/// </summary>
public class ActionSerie : ActionBase
{
  private int NbAction;
  private List<ActionBase> AAction = new List<ActionBase>(16);
  /// <summary>
  /// -1 means not started or already finished; both update paths then return false.
  /// </summary>
  private int CurrentAction = -1;
  public ActionSerie()
  {
  }

  public void AddAction(ActionBase AB)
  {
    AAction.Add(AB);
    NbAction++;
  }
  public override void StartAction()
  {
    if (NbAction > 0)
    {
      CurrentAction = 0;
      AAction[0].StartAction();
    }
  }
  //  ==========================================================
  //  Main    Main    Main    Main    Main    Main    Main    Main
  //  ==========================================================
  public override bool OnGUI()
  {
    if (CurrentAction == -1)
      return false;
    
    if (AAction[CurrentAction].OnGUI())
      return true;

    CurrentAction++;
    if (CurrentAction >= NbAction)
    {
      RemoveAllAction();
      return false;
    }
    // DoAction and OnGUI can each move to the next action, whichever sees the current one end
    // first.
    AAction[CurrentAction].StartAction();
    
    return true;
  }
  //  ==========================================================
  //  Main    Main    Main    Main    Main    Main    Main    Main
  //  ==========================================================
  public void RemoveAllAction()
  {
    AAction.Clear();
    NbAction = 0;
    CurrentAction = -1;
  }
  /// <summary>
  /// Takes the last action out of the count and the list. If the current index falls outside the
  /// new count, the serie stops.
  /// </summary>
  public void RemoveLastAction()
  {
    if( NbAction > 0 )
      AAction.RemoveAt(--NbAction);
    if( CurrentAction >= NbAction )
      CurrentAction = -1;
  }
  public override bool DoAction()
  {
      if (CurrentAction == -1)
          return false;

      if (AAction[CurrentAction].DoAction())
          return true;

      // Once the end is passed the list is cleared, so replaying a finished serie needs its
      // actions added again.
      CurrentAction++;
      if (CurrentAction >= NbAction)
      {
          RemoveAllAction();
          return false;
      }
      AAction[CurrentAction].StartAction();

      return true;

  }
}
