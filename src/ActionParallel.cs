/*
 * Runs a group of child actions side by side. Each DoAction or OnGUI call steps every child that
 * has not finished, and marks a child done the first time it returns false. The group reports
 * finished once the number of done children reaches the number added.
 */
using System.Collections.Generic;
using UnityEngine;
using MapEditor;

public class ActionParallel : ActionBase
{
  private int NbAction;
  private int NbFinishedAction;
  private List<ActionBase> AAction = new List<ActionBase>(16);
  /// <summary>
  /// FinishedAction[i] belongs to AAction[i], and AddAction keeps both lists the same length.
  /// </summary>
  private List<bool> FinishedAction = new List<bool>(16);
  public ActionParallel()
  {
  }
  public override void StartAction()
  {
    for (int i = 0; i < NbAction; i++)
      AAction[i].StartAction();
  }
  public void AddAction(ActionBase AB)
  {
    AAction.Add(AB);
        FinishedAction.Add(false);
    NbAction++;
  }
    public override bool DoAction()
    {
        for (int i = 0; i < NbAction; i++)
        {
            // A finished child is skipped, so neither method calls it again.
            if (FinishedAction[i] == false)
            {
                if (AAction[i].DoAction() == false)
                {
                    FinishedAction[i] = true;
                    NbFinishedAction++;
                }
            }
        }

        // With no children, 0 >= 0 holds and the group ends on its first call.
        if (NbFinishedAction >= NbAction)
            return false;

        return true;
    }
    public override bool OnGUI()
    {
        for (int i = 0; i < NbAction; i++)
        {
            if (FinishedAction[i] == false)
            {
                if (AAction[i].OnGUI() == false)
                {
                    FinishedAction[i] = true;
                    NbFinishedAction++;
                }
            }
        }

        if (NbFinishedAction >= NbAction)
            return false;
        return true;
    }
}
