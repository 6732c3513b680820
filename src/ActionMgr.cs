using System;
using System.Collections.Generic;
using UnityEngine;
using MapEditor;

// ==========================================================
//      ActionMgr : sequencer for actions
// ==========================================================
public class ActionMgr
{
    private List<ActionBase>    m_LAction = new List<ActionBase>();

    public ActionMgr()
    {
    }
  public virtual void Start()
  {
  }

    private int GetNbAction()
    {
        return m_LAction. Count;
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
    public void Add(ActionBase _Action)
    {
        // The action starts as soon as it is added, so its start time is the time of this call.
        m_LAction.Add(_Action);
        _Action.StartAction();
    }
    public void Remove(ActionBase _Action)
    {
        m_LAction.Remove(_Action);
    }
    public void Remove(System.Type _ActionType)
    {
      // Removes every action of exactly this type; instances of subclasses stay.
      m_LAction.RemoveAll(ab=>ab.GetType()==_ActionType );
    }
    //  ==========================================================
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  ==========================================================
    public void FixedUpdate()
    {
        // Indices are collected first and removed afterwards, so the list never shifts while it is
        // being walked.
        List<int>   _ListToKill = new List<int>();

        for (int i = 0; i < m_LAction.Count; i++)
        {
            if (m_LAction[i].DoAction() == false)
                _ListToKill.Add(i);
            // Runs once after each action's step, and not at all while the list is empty.
            MthLevelInst.m_Instance.ComputeParentHood();
        }

        // Removes from the highest index down, so earlier removals don't move the indices still
        // waiting to be removed.
        for (int i = _ListToKill.Count - 1; i >= 0; i--)
            m_LAction.RemoveAt(_ListToKill[i]);
    }
    //  ==========================================================
    //  Main    Main    Main    Main    Main    Main    Main    Main
    //  ==========================================================
    public void OnGUI()
    {
        // The results are ignored here; only DoAction in FixedUpdate takes actions off the list.
        for (int i = 0; i < m_LAction.Count; i++)
        {
            m_LAction[i].OnGUI();
        }
    }
}
